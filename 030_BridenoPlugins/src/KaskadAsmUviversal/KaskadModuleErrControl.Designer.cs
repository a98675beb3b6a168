namespace Brideno.Plugins.KaskadAsmUviversal
{
	partial class KaskadModuleErrControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.Name_label = new System.Windows.Forms.Label();
			this.Status_label = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Name_label
			// 
			this.Name_label.AutoSize = true;
			this.Name_label.Dock = System.Windows.Forms.DockStyle.Left;
			this.Name_label.Location = new System.Drawing.Point(0, 0);
			this.Name_label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.Name_label.Name = "Name_label";
			this.Name_label.Size = new System.Drawing.Size(44, 16);
			this.Name_label.TabIndex = 0;
			this.Name_label.Text = "Name";
			// 
			// Status_label
			// 
			this.Status_label.AutoSize = true;
			this.Status_label.Dock = System.Windows.Forms.DockStyle.Right;
			this.Status_label.Location = new System.Drawing.Point(128, 0);
			this.Status_label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.Status_label.Name = "Status_label";
			this.Status_label.Size = new System.Drawing.Size(15, 16);
			this.Status_label.TabIndex = 1;
			this.Status_label.Text = "--";
			// 
			// KaskadModuleErrControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.Status_label);
			this.Controls.Add(this.Name_label);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "KaskadModuleErrControl";
			this.Size = new System.Drawing.Size(143, 25);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label Name_label;
		private System.Windows.Forms.Label Status_label;
	}
}
