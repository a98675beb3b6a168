namespace Brideno.Dialogs.Registration
{
	partial class CalcPVR_Control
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.Val_numericUpDown = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.Calc_label = new System.Windows.Forms.Label();
			this.IntName_label = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Val_numericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.Val_numericUpDown);
			this.groupBox1.Location = new System.Drawing.Point(7, 20);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(131, 55);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Кровля интервала, м";
			// 
			// Val_numericUpDown
			// 
			this.Val_numericUpDown.DecimalPlaces = 2;
			this.Val_numericUpDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Val_numericUpDown.Location = new System.Drawing.Point(15, 19);
			this.Val_numericUpDown.Maximum = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.Val_numericUpDown.Name = "Val_numericUpDown";
			this.Val_numericUpDown.Size = new System.Drawing.Size(82, 22);
			this.Val_numericUpDown.TabIndex = 0;
			this.Val_numericUpDown.ValueChanged += new System.EventHandler(this.Val_numericUpDown_ValueChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(146, 33);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "РАСЧЕТ:";
			// 
			// Calc_label
			// 
			this.Calc_label.AutoSize = true;
			this.Calc_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Calc_label.Location = new System.Drawing.Point(151, 52);
			this.Calc_label.Name = "Calc_label";
			this.Calc_label.Size = new System.Drawing.Size(16, 16);
			this.Calc_label.TabIndex = 4;
			this.Calc_label.Text = "--";
			// 
			// IntName_label
			// 
			this.IntName_label.AutoSize = true;
			this.IntName_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.IntName_label.Location = new System.Drawing.Point(3, 0);
			this.IntName_label.Name = "IntName_label";
			this.IntName_label.Size = new System.Drawing.Size(123, 20);
			this.IntName_label.TabIndex = 5;
			this.IntName_label.Text = "Интервал №1";
			// 
			// CalcPVR_Control
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.IntName_label);
			this.Controls.Add(this.Calc_label);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.groupBox1);
			this.Name = "CalcPVR_Control";
			this.Size = new System.Drawing.Size(532, 78);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Val_numericUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.NumericUpDown Val_numericUpDown;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label Calc_label;
		private System.Windows.Forms.Label IntName_label;
	}
}
