namespace Brideno.Plugins.KaskadDlls
{
	partial class MeltelinStiForKaskadControl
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
			this.STI_OFF_button = new System.Windows.Forms.Button();
			this.STI_ON_button = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// STI_OFF_button
			// 
			this.STI_OFF_button.Location = new System.Drawing.Point(3, 34);
			this.STI_OFF_button.Name = "STI_OFF_button";
			this.STI_OFF_button.Size = new System.Drawing.Size(99, 23);
			this.STI_OFF_button.TabIndex = 1;
			this.STI_OFF_button.Text = "Отключить СТИ";
			this.STI_OFF_button.UseVisualStyleBackColor = true;
			this.STI_OFF_button.Click += new System.EventHandler(this.STI_OFF_button_Click);
			// 
			// STI_ON_button
			// 
			this.STI_ON_button.Location = new System.Drawing.Point(3, 5);
			this.STI_ON_button.Name = "STI_ON_button";
			this.STI_ON_button.Size = new System.Drawing.Size(99, 23);
			this.STI_ON_button.TabIndex = 0;
			this.STI_ON_button.Text = "Включить  СТИ";
			this.STI_ON_button.UseVisualStyleBackColor = true;
			this.STI_ON_button.Click += new System.EventHandler(this.STI_ON_button_Click);
			// 
			// MeltelinStiForKaskadControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.STI_OFF_button);
			this.Controls.Add(this.STI_ON_button);
			this.Name = "MeltelinStiForKaskadControl";
			this.Size = new System.Drawing.Size(106, 61);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Button STI_OFF_button;
		private System.Windows.Forms.Button STI_ON_button;
	}
}
