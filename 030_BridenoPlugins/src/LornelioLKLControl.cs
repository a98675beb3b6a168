/*
 * A WinForms panel that forwards its buttons to Lornelio_LK_L.Current (open, close, stop, save
 * ROM, and applying two numeric settings). It also persists the two settings through UIUtils: they
 * are loaded when the control is built and saved after each apply. Ticking the auto checkbox
 * resets the status label and disables the settings group.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class LornelioLKLControl : UserControl
	{
		private System.ComponentModel.IContainer components;
		public CheckBox Auto_checkBox;
		public Label AutoStabStatus_label;
		private GroupBox GroupBox1;
		private Button ANEdur;
		private Button ANEkit;
		private Button ANEget;
		private Button SaveROM;
		private GroupBox FEUkosul;
		private Button FEUAyarAt;
		private NumericUpDown FEUgrab;
		private Label Label2;
		private NumericUpDown TBUgrab;
		private Label Label1;

		public LornelioLKLControl()
		{
			InitializeComponent();
			// This runs after InitializeComponent, so the stored values replace the designer
			// default of 1400 (allowed range 900–1800).
			Brideno.UIUtils.LoadValue((NumericUpDown)TBUgrab, "TBUgrab");
			Brideno.UIUtils.LoadValue((NumericUpDown)FEUgrab, "FEUgrab");
		}

		private void Auto_checkBox_CheckedChanged(object sender, EventArgs e)
		{
			AutoStabStatus_label.Text = "00";
			// While auto is ticked, the settings group is disabled, so SetFEU cannot be triggered
			// by hand.
			FEUkosul.Enabled = !Auto_checkBox.Checked;
		}

		private void AneGET_Click(object sender, EventArgs e)
		{
			Lornelio_LK_L.Current.OpenZ();
		}

		private void AneKIT_Click(object sender, EventArgs e)
		{
			Lornelio_LK_L.Current.CloseZ();
		}

		private void AneDUR_Click(object sender, EventArgs e)
		{
			Lornelio_LK_L.Current.StopZ();
		}

		private void ROMYaz_butonu_Click(object sender, EventArgs e)
		{
			Lornelio_LK_L.Current.SaveROM();
		}

		private void FEUAyarAt_Click(object sender, EventArgs e)
		{
			// The values are saved only after SetFEU returns, so if it throws, the stored values
			// stay unchanged.
			Lornelio_LK_L.Current.SetFEU((double)TBUgrab.Value, (double)FEUgrab.Value);
			Brideno.UIUtils.SaveValue((NumericUpDown)TBUgrab, "TBUgrab");
			Brideno.UIUtils.SaveValue((NumericUpDown)FEUgrab, "FEUgrab");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			Auto_checkBox = new CheckBox();
			AutoStabStatus_label = new Label();
			GroupBox1 = new GroupBox();
			ANEdur = new Button();
			ANEkit = new Button();
			ANEget = new Button();
			SaveROM = new Button();
			FEUkosul = new GroupBox();
			Label1 = new Label();
			TBUgrab = new NumericUpDown();
			Label2 = new Label();
			FEUgrab = new NumericUpDown();
			FEUAyarAt = new Button();
			GroupBox1.SuspendLayout();
			FEUkosul.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)TBUgrab).BeginInit();
			((System.ComponentModel.ISupportInitialize)FEUgrab).BeginInit();
			SuspendLayout();
			
			// Auto_checkBox
			Auto_checkBox.AutoSize = true;
			Auto_checkBox.Location = new Point(3, 3);
			Auto_checkBox.Name = "Auto_checkBox";
			Auto_checkBox.Size = new Size(109, 17);
			Auto_checkBox.TabIndex = 0;
			Auto_checkBox.Text = "Ýzlemeyi aç/kapat";
			Auto_checkBox.UseVisualStyleBackColor = true;
			Auto_checkBox.CheckedChanged += new EventHandler(Auto_checkBox_CheckedChanged);

			// AutoStabStatus_label
			AutoStabStatus_label.AutoSize = true;
			AutoStabStatus_label.Location = new Point(3, 37);
			AutoStabStatus_label.Name = "AutoStabStatus_label";
			AutoStabStatus_label.Size = new Size(13, 13);
			AutoStabStatus_label.TabIndex = 1;
			AutoStabStatus_label.Text = "00";

			// GroupBox1
			GroupBox1.Controls.Add(ANEdur);
			GroupBox1.Controls.Add(ANEkit);
			GroupBox1.Controls.Add(ANEget);
			GroupBox1.Location = new Point(3, 319);
			GroupBox1.Name = "GroupBox1";
			GroupBox1.Size = new Size(106, 122);
			GroupBox1.TabIndex = 2;
			GroupBox1.TabStop = false;
			GroupBox1.Text = "Anten Driver";

			// ANEget
			ANEget.Location = new Point(6, 30);
			ANEget.Name = "ANEget";
			ANEget.Size = new Size(94, 23);
			ANEget.TabIndex = 0;
			ANEget.Text = "Anten Aç";
			ANEget.UseVisualStyleBackColor = true;
			ANEget.Click += new EventHandler(AneGET_Click);

			// ANEdur
			ANEdur.Location = new Point(6, 88);
			ANEdur.Name = "ANEdur";
			ANEdur.Size = new Size(94, 23);
			ANEdur.TabIndex = 0;
			ANEdur.Text = "Kitle Stop";
			ANEdur.UseVisualStyleBackColor = true;
			ANEdur.Click += new EventHandler(AneDUR_Click);

			// ANEkit
			ANEkit.Location = new Point(6, 59);
			ANEkit.Name = "ANEkit";
			ANEkit.Size = new Size(94, 23);
			ANEkit.TabIndex = 0;
			ANEkit.Text = "Anten Kapat";
			ANEkit.UseVisualStyleBackColor = true;
			ANEkit.Click += new EventHandler(AneKIT_Click);

			// SaveROM
			SaveROM.Location = new Point(9, 85);
			SaveROM.Name = "SaveROM";
			SaveROM.Size = new Size(100, 37);
			SaveROM.TabIndex = 3;
			SaveROM.Text = "ROM Yaz";
			SaveROM.UseVisualStyleBackColor = true;
			SaveROM.Click += new EventHandler(ROMYaz_butonu_Click);

			// FEUkosul
			FEUkosul.Controls.Add(FEUAyarAt);
			FEUkosul.Controls.Add(FEUgrab);
			FEUkosul.Controls.Add(Label2);
			FEUkosul.Controls.Add(TBUgrab);
			FEUkosul.Controls.Add(Label1);
			FEUkosul.Location = new Point(9, 139);
			FEUkosul.Name = "FEUkosul";
			FEUkosul.Size = new Size(100, 155);
			FEUkosul.TabIndex = 4;
			FEUkosul.TabStop = false;

			// TBUgrab
			TBUgrab.Location = new Point(9, 32);
			TBUgrab.Maximum = new decimal(new int[]{1800, 0, 0, 0});
			TBUgrab.Minimum = new decimal(new int[]{900, 0, 0, 0});
			TBUgrab.Name = "TBUgrab";
			TBUgrab.Size = new Size(71, 20);
			TBUgrab.TabIndex = 1;
			TBUgrab.Value = new decimal(new int[]{1400, 0, 0, 0});

			// Label1
			Label1.AutoSize = true;
			Label1.Location = new Point(6, 16);
			Label1.Name = "Label1";
			Label1.Size = new Size(42, 13);
			Label1.TabIndex = 0;
			Label1.Text = "f Alt (dB)";

			// FEUgrab
			FEUgrab.Location = new Point(9, 80);
			FEUgrab.Maximum = new decimal(new int[]{1800, 0, 0, 0});
			FEUgrab.Minimum = new decimal(new int[]{900, 0, 0, 0});
			FEUgrab.Name = "FEUgrab";
			FEUgrab.Size = new Size(71, 20);
			FEUgrab.TabIndex = 1;
			FEUgrab.Value = new decimal(new int[]{1400, 0, 0, 0});

			// Label2
			Label2.AutoSize = true;
			Label2.Location = new Point(6, 64);
			Label2.Name = "Label2";
			Label2.Size = new Size(42, 13);
			Label2.TabIndex = 0;
			Label2.Text = "f Üst (dB)";

			// FEUAyarAt
			FEUAyarAt.Location = new Point(9, 115);
			FEUAyarAt.Name = "FEUAyarAt";
			FEUAyarAt.Size = new Size(75, 23);
			FEUAyarAt.TabIndex = 2;
			FEUAyarAt.Text = "Onay";
			FEUAyarAt.UseVisualStyleBackColor = true;
			FEUAyarAt.Click += new EventHandler(FEUAyarAt_Click);

			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(FEUkosul);
			Controls.Add(SaveROM);
			Controls.Add(GroupBox1);
			Controls.Add(AutoStabStatus_label);
			Controls.Add(Auto_checkBox);
			Name = "LornelioLKLControl";
			Size = new Size(118, 444);
			
			GroupBox1.ResumeLayout(false);
			FEUkosul.ResumeLayout(false);
			FEUkosul.PerformLayout();
			((System.ComponentModel.ISupportInitialize)TBUgrab).EndInit();
			((System.ComponentModel.ISupportInitialize)FEUgrab).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
