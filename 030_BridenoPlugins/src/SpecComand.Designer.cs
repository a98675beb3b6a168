namespace Brideno.Plugins
{
	partial class SpecComand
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
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.Unit_label = new System.Windows.Forms.Label();
			this.Value_numericUpDown = new System.Windows.Forms.NumericUpDown();
			this.Set_button = new System.Windows.Forms.Button();
			this.groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Value_numericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.Unit_label);
			this.groupBox.Controls.Add(this.Value_numericUpDown);
			this.groupBox.Controls.Add(this.Set_button);
			this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox.Location = new System.Drawing.Point(0, 0);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(197, 42);
			this.groupBox.TabIndex = 22;
			this.groupBox.TabStop = false;
			this.groupBox.Text = "Время накопления";
			// 
			// Unit_label
			// 
			this.Unit_label.AutoSize = true;
			this.Unit_label.Location = new System.Drawing.Point(66, 19);
			this.Unit_label.Name = "Unit_label";
			this.Unit_label.Size = new System.Drawing.Size(25, 13);
			this.Unit_label.TabIndex = 6;
			this.Unit_label.Text = "сек";
			// 
			// Value_numericUpDown
			// 
			this.Value_numericUpDown.Location = new System.Drawing.Point(6, 16);
			this.Value_numericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.Value_numericUpDown.Name = "Value_numericUpDown";
			this.Value_numericUpDown.Size = new System.Drawing.Size(58, 20);
			this.Value_numericUpDown.TabIndex = 3;
			this.Value_numericUpDown.Value = new decimal(new int[] { 2, 0, 0, 0 });
			// 
			// Set_button
			// 
			this.Set_button.Location = new System.Drawing.Point(112, 13);
			this.Set_button.Name = "Set_button";
			this.Set_button.Size = new System.Drawing.Size(75, 23);
			this.Set_button.TabIndex = 4;
			this.Set_button.Text = "Установить";
			this.Set_button.UseVisualStyleBackColor = true;
			this.Set_button.Click += new System.EventHandler(this.Set_button_Click);
			// 
			// SpecComand
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox);
			this.Name = "SpecComand";
			this.Size = new System.Drawing.Size(197, 42);
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.Value_numericUpDown)).EndInit();
			this.ResumeLayout(false);
		}

		protected System.Windows.Forms.GroupBox groupBox;
		protected System.Windows.Forms.Label Unit_label;
		public System.Windows.Forms.NumericUpDown Value_numericUpDown;
		protected System.Windows.Forms.Button Set_button;
	}
}
