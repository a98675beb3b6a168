using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Controls;
using Brideno.Registration;

namespace Brideno.Dialogs
{
    public partial class PF_90_60_Calibration : Form
    {

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.R2_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.R1_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Temp_comboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Start_button = new System.Windows.Forms.Button();
            this.Save_button = new System.Windows.Forms.Button();
            this.Rad_comboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.Results_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Main_panel = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.NowCalibrating_label = new System.Windows.Forms.Label();
            this.Curves_1_30_label = new System.Windows.Forms.Label();
            this.Curves_31_60_label = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.R2_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.R1_numericUpDown)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.Main_panel.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.R2_numericUpDown);
            this.groupBox1.Controls.Add(this.R1_numericUpDown);
            this.groupBox1.Location = new System.Drawing.Point(15, 16);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(183, 108);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Параметры калибровки";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "R2, мм";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "R1, мм";
            // 
            // R2_numericUpDown
            // 
            this.R2_numericUpDown.Location = new System.Drawing.Point(16, 73);
            this.R2_numericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.R2_numericUpDown.Name = "R2_numericUpDown";
            this.R2_numericUpDown.Size = new System.Drawing.Size(77, 20);
            this.R2_numericUpDown.TabIndex = 0;
            this.R2_numericUpDown.Value = new decimal(new int[] {
            280,
            0,
            0,
            0});
            // 
            // R1_numericUpDown
            // 
            this.R1_numericUpDown.Location = new System.Drawing.Point(16, 33);
            this.R1_numericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.R1_numericUpDown.Name = "R1_numericUpDown";
            this.R1_numericUpDown.Size = new System.Drawing.Size(77, 20);
            this.R1_numericUpDown.TabIndex = 0;
            this.R1_numericUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // Temp_comboBox
            // 
            this.Temp_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Temp_comboBox.FormattingEnabled = true;
            this.Temp_comboBox.Items.AddRange(new object[] {
            "20 С",
            "120 С "});
            this.Temp_comboBox.Location = new System.Drawing.Point(16, 34);
            this.Temp_comboBox.Name = "Temp_comboBox";
            this.Temp_comboBox.Size = new System.Drawing.Size(83, 21);
            this.Temp_comboBox.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 18);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Температура";
            // 
            // Start_button
            // 
            this.Start_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Start_button.Location = new System.Drawing.Point(27, 502);
            this.Start_button.Name = "Start_button";
            this.Start_button.Size = new System.Drawing.Size(132, 41);
            this.Start_button.TabIndex = 3;
            this.Start_button.Text = "Старт";
            this.Start_button.UseVisualStyleBackColor = true;
            this.Start_button.Click += new System.EventHandler(this.Start_button_Click);
            // 
            // Save_button
            // 
            this.Save_button.Enabled = false;
            this.Save_button.Location = new System.Drawing.Point(15, 418);
            this.Save_button.Name = "Save_button";
            this.Save_button.Size = new System.Drawing.Size(132, 32);
            this.Save_button.TabIndex = 4;
            this.Save_button.Text = "Сохранить результаты";
            this.Save_button.UseVisualStyleBackColor = true;
            this.Save_button.Click += new System.EventHandler(this.Save_button_Click);
            // 
            // Rad_comboBox
            // 
            this.Rad_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Rad_comboBox.FormattingEnabled = true;
            this.Rad_comboBox.Items.AddRange(new object[] {
            "R1",
            "R2"});
            this.Rad_comboBox.Location = new System.Drawing.Point(16, 84);
            this.Rad_comboBox.Name = "Rad_comboBox";
            this.Rad_comboBox.Size = new System.Drawing.Size(83, 21);
            this.Rad_comboBox.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 68);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Радиус";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.Results_tableLayoutPanel);
            this.groupBox2.Location = new System.Drawing.Point(15, 254);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(183, 158);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Результаты";
            // 
            // Results_tableLayoutPanel
            // 
            this.Results_tableLayoutPanel.ColumnCount = 1;
            this.Results_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Results_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Results_tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Results_tableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            this.Results_tableLayoutPanel.Name = "Results_tableLayoutPanel";
            this.Results_tableLayoutPanel.RowCount = 1;
            this.Results_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Results_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Results_tableLayoutPanel.Size = new System.Drawing.Size(177, 139);
            this.Results_tableLayoutPanel.TabIndex = 0;
            // 
            // Main_panel
            // 
            this.Main_panel.Controls.Add(this.groupBox3);
            this.Main_panel.Controls.Add(this.Save_button);
            this.Main_panel.Controls.Add(this.groupBox1);
            this.Main_panel.Controls.Add(this.groupBox2);
            this.Main_panel.Location = new System.Drawing.Point(12, 11);
            this.Main_panel.Name = "Main_panel";
            this.Main_panel.Size = new System.Drawing.Size(237, 470);
            this.Main_panel.TabIndex = 8;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.Temp_comboBox);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.Rad_comboBox);
            this.groupBox3.Location = new System.Drawing.Point(15, 130);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(183, 118);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Режим";
            // 
            // NowCalibrating_label
            // 
            this.NowCalibrating_label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.NowCalibrating_label.AutoSize = true;
            this.NowCalibrating_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.NowCalibrating_label.ForeColor = System.Drawing.Color.Red;
            this.NowCalibrating_label.Location = new System.Drawing.Point(7, 583);
            this.NowCalibrating_label.Name = "NowCalibrating_label";
            this.NowCalibrating_label.Size = new System.Drawing.Size(184, 25);
            this.NowCalibrating_label.TabIndex = 9;
            this.NowCalibrating_label.Text = "Идёт калибровка";
            this.NowCalibrating_label.Visible = false;
            this.NowCalibrating_label.Click += new System.EventHandler(this.NowCalibrating_label_Click);
            // 
            // Curves_1_30_label
            // 
            this.Curves_1_30_label.AutoSize = true;
            this.Curves_1_30_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Curves_1_30_label.Location = new System.Drawing.Point(278, 11);
            this.Curves_1_30_label.Name = "Curves_1_30_label";
            this.Curves_1_30_label.Size = new System.Drawing.Size(145, 20);
            this.Curves_1_30_label.TabIndex = 10;
            this.Curves_1_30_label.Text = "Curves_1_30_label";
            // 
            // Curves_31_60_label
            // 
            this.Curves_31_60_label.AutoSize = true;
            this.Curves_31_60_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Curves_31_60_label.Location = new System.Drawing.Point(440, 11);
            this.Curves_31_60_label.Name = "Curves_31_60_label";
            this.Curves_31_60_label.Size = new System.Drawing.Size(154, 20);
            this.Curves_31_60_label.TabIndex = 10;
            this.Curves_31_60_label.Text = "Curves_31_60_label";
            // 
            // PF_90_60_Calibration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(625, 617);
            this.Controls.Add(this.Curves_31_60_label);
            this.Controls.Add(this.Curves_1_30_label);
            this.Controls.Add(this.NowCalibrating_label);
            this.Controls.Add(this.Main_panel);
            this.Controls.Add(this.Start_button);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PF_90_60_Calibration";
            this.Text = "Калибровка ПФ-90-60";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PF_90_60_Calibration_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.R2_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.R1_numericUpDown)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.Main_panel.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown R2_numericUpDown;
        private System.Windows.Forms.NumericUpDown R1_numericUpDown;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox Temp_comboBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button Start_button;
        private System.Windows.Forms.Button Save_button;
        private System.Windows.Forms.ComboBox Rad_comboBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TableLayoutPanel Results_tableLayoutPanel;
        private System.Windows.Forms.Panel Main_panel;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label NowCalibrating_label;
        private System.Windows.Forms.Label Curves_1_30_label;
        private System.Windows.Forms.Label Curves_31_60_label;
    }
}
