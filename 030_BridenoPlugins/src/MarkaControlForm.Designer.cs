namespace Brideno.Plugins
{
	partial class MarkaControlForm
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.GroupBox INGKSGroupBox;
		private System.Windows.Forms.Label LabelINGKSGain;
		private System.Windows.Forms.NumericUpDown NumericINGKSGain;
		private System.Windows.Forms.Button ButtonINGKSGain;
		private System.Windows.Forms.GroupBox EGASGroupBox;
		private System.Windows.Forms.Label LabelGKSGain;
		private System.Windows.Forms.NumericUpDown NumericGKSGain;
		private System.Windows.Forms.Button ButtonGKSGain;
		private System.Windows.Forms.GroupBox INGKS20GroupBox;
		private System.Windows.Forms.Label LabelINGKSGain2;
		private System.Windows.Forms.Label LabelINGKSGain1;
		private System.Windows.Forms.NumericUpDown NumericINGKSGain2;
		private System.Windows.Forms.NumericUpDown NumericINGKSGain1;
		private System.Windows.Forms.Button ButtonINGKS20Gain;
		private System.Windows.Forms.GroupBox INGKS2GroupBox;
		private System.Windows.Forms.Button INGKS2Button2;
		private System.Windows.Forms.Button INGKS2Button1;

		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkaControlForm));
			this.INGKSGroupBox = new System.Windows.Forms.GroupBox();
			this.LabelINGKSGain = new System.Windows.Forms.Label();
			this.NumericINGKSGain = new System.Windows.Forms.NumericUpDown();
			this.ButtonINGKSGain = new System.Windows.Forms.Button();
			this.EGASGroupBox = new System.Windows.Forms.GroupBox();
			this.LabelGKSGain = new System.Windows.Forms.Label();
			this.NumericGKSGain = new System.Windows.Forms.NumericUpDown();
			this.ButtonGKSGain = new System.Windows.Forms.Button();
			this.INGKS20GroupBox = new System.Windows.Forms.GroupBox();
			this.LabelINGKSGain2 = new System.Windows.Forms.Label();
			this.LabelINGKSGain1 = new System.Windows.Forms.Label();
			this.NumericINGKSGain2 = new System.Windows.Forms.NumericUpDown();
			this.NumericINGKSGain1 = new System.Windows.Forms.NumericUpDown();
			this.ButtonINGKS20Gain = new System.Windows.Forms.Button();
			this.INGKS2GroupBox = new System.Windows.Forms.GroupBox();
			this.INGKS2Button2 = new System.Windows.Forms.Button();
			this.INGKS2Button1 = new System.Windows.Forms.Button();
			this.INGKSGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.NumericINGKSGain)).BeginInit();
			this.EGASGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.NumericGKSGain)).BeginInit();
			this.INGKS20GroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.NumericINGKSGain2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NumericINGKSGain1)).BeginInit();
			this.INGKS2GroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// INGKSGroupBox
			// 
			this.INGKSGroupBox.Controls.Add(this.LabelINGKSGain);
			this.INGKSGroupBox.Controls.Add(this.NumericINGKSGain);
			this.INGKSGroupBox.Controls.Add(this.ButtonINGKSGain);
			this.INGKSGroupBox.Location = new System.Drawing.Point(12, 12);
			this.INGKSGroupBox.Name = "INGKSGroupBox";
			this.INGKSGroupBox.Size = new System.Drawing.Size(99, 105);
			this.INGKSGroupBox.TabIndex = 0;
			this.INGKSGroupBox.TabStop = false;
			this.INGKSGroupBox.Text = "";
			// 
			// LabelINGKSGain
			// 
			this.LabelINGKSGain.AutoSize = true;
			this.LabelINGKSGain.Location = new System.Drawing.Point(6, 24);
			this.LabelINGKSGain.Name = "LabelINGKSGain";
			this.LabelINGKSGain.Size = new System.Drawing.Size(78, 13);
			this.LabelINGKSGain.TabIndex = 2;
			this.LabelINGKSGain.Text = "";
			// 
			// NumericINGKSGain
			// 
			this.NumericINGKSGain.DecimalPlaces = 2;
			this.NumericINGKSGain.Increment = new decimal(new int[] {5, 0, 0, 65536});
			this.NumericINGKSGain.Location = new System.Drawing.Point(9, 42);
			this.NumericINGKSGain.Maximum = new decimal(new int[] {1200, 0, 0, 0});
			this.NumericINGKSGain.Name = "NumericINGKSGain";
			this.NumericINGKSGain.Size = new System.Drawing.Size(78, 20);
			this.NumericINGKSGain.TabIndex = 1;
			this.NumericINGKSGain.Value = new decimal(new int[] {1, 0, 0, 0});
			// 
			// ButtonINGKSGain
			// 
			this.ButtonINGKSGain.Location = new System.Drawing.Point(12, 68);
			this.ButtonINGKSGain.Name = "ButtonINGKSGain";
			this.ButtonINGKSGain.Size = new System.Drawing.Size(75, 23);
			this.ButtonINGKSGain.TabIndex = 0;
			this.ButtonINGKSGain.Text = "";
			this.ButtonINGKSGain.UseVisualStyleBackColor = true;
			this.ButtonINGKSGain.Click += new System.EventHandler(this.ButtonINGKSGain_Click);
			// 
			// EGASGroupBox
			// 
			this.EGASGroupBox.Controls.Add(this.LabelGKSGain);
			this.EGASGroupBox.Controls.Add(this.NumericGKSGain);
			this.EGASGroupBox.Controls.Add(this.ButtonGKSGain);
			this.EGASGroupBox.Location = new System.Drawing.Point(133, 12);
			this.EGASGroupBox.Name = "EGASGroupBox";
			this.EGASGroupBox.Size = new System.Drawing.Size(99, 105);
			this.EGASGroupBox.TabIndex = 0;
			this.EGASGroupBox.TabStop = false;
			this.EGASGroupBox.Text = "";
			// 
			// LabelGKSGain
			// 
			this.LabelGKSGain.AutoSize = true;
			this.LabelGKSGain.Location = new System.Drawing.Point(6, 24);
			this.LabelGKSGain.Name = "LabelGKSGain";
			this.LabelGKSGain.Size = new System.Drawing.Size(36, 13);
			this.LabelGKSGain.TabIndex = 2;
			this.LabelGKSGain.Text = "";
			// 
			// NumericGKSGain
			// 
			this.NumericGKSGain.DecimalPlaces = 2;
			this.NumericGKSGain.Increment = new decimal(new int[] {5, 0, 0, 65536});
			this.NumericGKSGain.Location = new System.Drawing.Point(9, 42);
			this.NumericGKSGain.Maximum = new decimal(new int[] {1200, 0, 0, 0});
			this.NumericGKSGain.Name = "NumericGKSGain";
			this.NumericGKSGain.Size = new System.Drawing.Size(78, 20);
			this.NumericGKSGain.TabIndex = 1;
			this.NumericGKSGain.Value = new decimal(new int[] {1, 0, 0, 0});
			// 
			// ButtonGKSGain
			// 
			this.ButtonGKSGain.Location = new System.Drawing.Point(12, 68);
			this.ButtonGKSGain.Name = "ButtonGKSGain";
			this.ButtonGKSGain.Size = new System.Drawing.Size(75, 23);
			this.ButtonGKSGain.TabIndex = 0;
			this.ButtonGKSGain.Text = "";
			this.ButtonGKSGain.UseVisualStyleBackColor = true;
			this.ButtonGKSGain.Click += new System.EventHandler(this.ButtonGKSGain_Click);
			// 
			// INGKS20GroupBox
			// 
			this.INGKS20GroupBox.Controls.Add(this.LabelINGKSGain2);
			this.INGKS20GroupBox.Controls.Add(this.LabelINGKSGain1);
			this.INGKS20GroupBox.Controls.Add(this.NumericINGKSGain2);
			this.INGKS20GroupBox.Controls.Add(this.NumericINGKSGain1);
			this.INGKS20GroupBox.Controls.Add(this.ButtonINGKS20Gain);
			this.INGKS20GroupBox.Location = new System.Drawing.Point(12, 132);
			this.INGKS20GroupBox.Name = "INGKS20GroupBox";
			this.INGKS20GroupBox.Size = new System.Drawing.Size(99, 155);
			this.INGKS20GroupBox.TabIndex = 0;
			this.INGKS20GroupBox.TabStop = false;
			this.INGKS20GroupBox.Text = "";
			// 
			// LabelINGKSGain2
			// 
			this.LabelINGKSGain2.AutoSize = true;
			this.LabelINGKSGain2.Location = new System.Drawing.Point(6, 70);
			this.LabelINGKSGain2.Name = "LabelINGKSGain2";
			this.LabelINGKSGain2.Size = new System.Drawing.Size(78, 13);
			this.LabelINGKSGain2.TabIndex = 2;
			this.LabelINGKSGain2.Text = "INGKS Gain 2";
			// 
			// LabelINGKSGain1
			// 
			this.LabelINGKSGain1.AutoSize = true;
			this.LabelINGKSGain1.Location = new System.Drawing.Point(6, 24);
			this.LabelINGKSGain1.Name = "LabelINGKSGain1";
			this.LabelINGKSGain1.Size = new System.Drawing.Size(78, 13);
			this.LabelINGKSGain1.TabIndex = 2;
			this.LabelINGKSGain1.Text = "";
			// 
			// NumericINGKSGain2
			// 
			this.NumericINGKSGain2.DecimalPlaces = 2;
			this.NumericINGKSGain2.Increment = new decimal(new int[] {5, 0, 0, 65536});
			this.NumericINGKSGain2.Location = new System.Drawing.Point(9, 88);
			this.NumericINGKSGain2.Maximum = new decimal(new int[] {1200, 0, 0, 0});
			this.NumericINGKSGain2.Name = "NumericINGKSGain2";
			this.NumericINGKSGain2.Size = new System.Drawing.Size(78, 20);
			this.NumericINGKSGain2.TabIndex = 1;
			this.NumericINGKSGain2.Value = new decimal(new int[] {1, 0, 0, 0});
			// 
			// NumericINGKSGain1
			// 
			this.NumericINGKSGain1.DecimalPlaces = 2;
			this.NumericINGKSGain1.Increment = new decimal(new int[] {5, 0, 0, 65536});
			this.NumericINGKSGain1.Location = new System.Drawing.Point(9, 42);
			this.NumericINGKSGain1.Maximum = new decimal(new int[] {1200, 0, 0, 0});
			this.NumericINGKSGain1.Name = "NumericINGKSGain1";
			this.NumericINGKSGain1.Size = new System.Drawing.Size(78, 20);
			this.NumericINGKSGain1.TabIndex = 1;
			this.NumericINGKSGain1.Value = new decimal(new int[] {1, 0, 0, 0});
			// 
			// ButtonINGKS20Gain
			// 
			this.ButtonINGKS20Gain.Location = new System.Drawing.Point(12, 126);
			this.ButtonINGKS20Gain.Name = "ButtonINGKS20Gain";
			this.ButtonINGKS20Gain.Size = new System.Drawing.Size(75, 23);
			this.ButtonINGKS20Gain.TabIndex = 0;
			this.ButtonINGKS20Gain.Text = "";
			this.ButtonINGKS20Gain.UseVisualStyleBackColor = true;
			this.ButtonINGKS20Gain.Click += new System.EventHandler(this.ButtonINGKS20Gain_Click);
			// 
			// INGKS2GroupBox
			// 
			this.INGKS2GroupBox.Controls.Add(this.INGKS2Button2);
			this.INGKS2GroupBox.Controls.Add(this.INGKS2Button1);
			this.INGKS2GroupBox.Location = new System.Drawing.Point(133, 132);
			this.INGKS2GroupBox.Name = "INGKS2GroupBox";
			this.INGKS2GroupBox.Size = new System.Drawing.Size(99, 155);
			this.INGKS2GroupBox.TabIndex = 1;
			this.INGKS2GroupBox.TabStop = false;
			this.INGKS2GroupBox.Text = "";
			// 
			// INGKS2Button2
			// 
			this.INGKS2Button2.Location = new System.Drawing.Point(12, 88);
			this.INGKS2Button2.Name = "INGKS2Button2";
			this.INGKS2Button2.Size = new System.Drawing.Size(75, 23);
			this.INGKS2Button2.TabIndex = 1;
			this.INGKS2Button2.Text = "";
			this.INGKS2Button2.UseVisualStyleBackColor = true;
			this.INGKS2Button2.Click += new System.EventHandler(this.INGKS2Button2_Click);
			// 
			// INGKS2Button1
			// 
			this.INGKS2Button1.Location = new System.Drawing.Point(12, 39);
			this.INGKS2Button1.Name = "INGKS2Button1";
			this.INGKS2Button1.Size = new System.Drawing.Size(75, 23);
			this.INGKS2Button1.TabIndex = 0;
			this.INGKS2Button1.Text = "";
			this.INGKS2Button1.UseVisualStyleBackColor = true;
			this.INGKS2Button1.Click += new System.EventHandler(this.INGKS2Button1_Click);
			// 
			// MarkaControlForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(244, 299);
			this.Controls.Add(this.INGKS2GroupBox);
			this.Controls.Add(this.EGASGroupBox);
			this.Controls.Add(this.INGKS20GroupBox);
			this.Controls.Add(this.INGKSGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "MarkaControlForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "";
			this.Load += new System.EventHandler(this.MarkaControlForm_Load);
			this.INGKSGroupBox.ResumeLayout(false);
			this.INGKSGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.NumericINGKSGain)).EndInit();
			this.EGASGroupBox.ResumeLayout(false);
			this.EGASGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.NumericGKSGain)).EndInit();
			this.INGKS20GroupBox.ResumeLayout(false);
			this.INGKS20GroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.NumericINGKSGain2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NumericINGKSGain1)).EndInit();
			this.INGKS2GroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
