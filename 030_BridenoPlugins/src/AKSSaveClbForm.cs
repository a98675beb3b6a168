/*
 * Shows a given text read-only in a dialog whose one button sets the OK result and closes it. The
 * form copies nothing itself, so the caller must act when the dialog returns OK.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class AKSSaveClbForm : Form
	{
		private System.ComponentModel.IContainer components;

		private RichTextBox richTextBox1;

		private Button btnOk;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AKSSaveClbForm(string txt)
		{
			InitializeComponent();
			// Set after InitializeComponent because the text box is only created there.
			richTextBox1.Text = txt;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void btnOk_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.OK;
			Close();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AKSSaveClbForm));
			richTextBox1 = new System.Windows.Forms.RichTextBox();
			btnOk = new System.Windows.Forms.Button();
			SuspendLayout();
			richTextBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			richTextBox1.Location = new System.Drawing.Point(12, 12);
			richTextBox1.Name = "richTextBox1";
			richTextBox1.ReadOnly = true;
			richTextBox1.Size = new System.Drawing.Size(531, 511);
			richTextBox1.TabIndex = 6;
			richTextBox1.Text = "";
			btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			btnOk.Location = new System.Drawing.Point(12, 529);
			btnOk.Name = "btnOk";
			btnOk.Size = new System.Drawing.Size(145, 23);
			btnOk.TabIndex = 7;
			btnOk.Text = "Экспорт в буфер";
			btnOk.UseVisualStyleBackColor = true;
			btnOk.Click += new System.EventHandler(btnOk_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(555, 564);
			base.Controls.Add(btnOk);
			base.Controls.Add(richTextBox1);
			base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "AKSSaveClbForm";
			Text = "Данные калибровки";
			ResumeLayout(false);
		}
	}
}
