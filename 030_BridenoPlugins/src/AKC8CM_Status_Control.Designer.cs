using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins;

partial class AKC8CM_Status_Control
{
	private System.ComponentModel.IContainer? components;

	private FlowLayoutPanel FlCurVals;

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.FlCurVals = new System.Windows.Forms.FlowLayoutPanel();
		base.SuspendLayout();
		this.FlCurVals.AutoSize = true;
		this.FlCurVals.Dock = DockStyle.Fill;
		this.FlCurVals.FlowDirection = FlowDirection.TopDown;
		this.FlCurVals.Location = new System.Drawing.Point(0, 0);
		this.FlCurVals.Name = "FlCurVals";
		this.FlCurVals.Size = new System.Drawing.Size(231, 245);
		this.FlCurVals.TabIndex = 0;
		this.FlCurVals.WrapContents = false;
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.AutoSize = true;
		this.Controls.Add(this.FlCurVals);
		this.Name = nameof(AKC8CM_Status_Control);
		this.Size = new System.Drawing.Size(231, 245);
		this.Tag = nameof(AKC8CM_Status_Control);
		base.ResumeLayout(false);
		this.PerformLayout();
	}
}
