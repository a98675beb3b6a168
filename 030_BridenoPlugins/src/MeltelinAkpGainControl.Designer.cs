using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class MeltelinAkpGainControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private GroupBox Ac_groupBox;
        private Label KU2_label;
        private Label label2;
        private Label label1;
        private NumericUpDown AcGain2_numericUpDown;
        private NumericUpDown AcGain_numericUpDown;
        private Button SetGain_button;

        public MeltelinAkpGainControl()
        {
            InitializeComponent();
        }

        private void SetGain_button_Click(object sender, EventArgs e)
        {
            int gain = (int)AcGain_numericUpDown.Value;
            if (KaskadAsmUniversal.ActivePlugin != null)
            {
                KaskadAsmUniversal.ActivePlugin.SetAcGain(gain);
            }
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
            this.Ac_groupBox = new GroupBox();
            this.KU2_label = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.AcGain2_numericUpDown = new NumericUpDown();
            this.AcGain_numericUpDown = new NumericUpDown();
            this.SetGain_button = new Button();
            this.Ac_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AcGain2_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AcGain_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // Ac_groupBox
            // 
            this.Ac_groupBox.Controls.Add(this.KU2_label);
            this.Ac_groupBox.Controls.Add(this.label2);
            this.Ac_groupBox.Controls.Add(this.label1);
            this.Ac_groupBox.Controls.Add(this.AcGain2_numericUpDown);
            this.Ac_groupBox.Controls.Add(this.AcGain_numericUpDown);
            this.Ac_groupBox.Controls.Add(this.SetGain_button);
            this.Ac_groupBox.Location = new Point(3, 3);
            this.Ac_groupBox.Name = "Ac_groupBox";
            this.Ac_groupBox.Size = new Size(251, 49);
            this.Ac_groupBox.TabIndex = 4;
            this.Ac_groupBox.TabStop = false;
            this.Ac_groupBox.Text = "Усиление АКП";
            // 
            // KU2_label
            // 
            this.KU2_label.AutoSize = true;
            this.KU2_label.Location = new Point(78, 19);
            this.KU2_label.Name = "KU2_label";
            this.KU2_label.Size = new Size(21, 13);
            this.KU2_label.TabIndex = 4;
            this.KU2_label.Text = "И2";
            this.KU2_label.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(7, 19);
            this.label2.Name = "label2";
            this.label2.Size = new Size(21, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "И1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(7, 28);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0, 13);
            this.label1.TabIndex = 3;
            // 
            // AcGain2_numericUpDown
            // 
            this.AcGain2_numericUpDown.Location = new Point(105, 17);
            this.AcGain2_numericUpDown.Maximum = new decimal(new int[] { 7, 0, 0, 0 });
            this.AcGain2_numericUpDown.Name = "AcGain2_numericUpDown";
            this.AcGain2_numericUpDown.Size = new Size(38, 20);
            this.AcGain2_numericUpDown.TabIndex = 2;
            this.AcGain2_numericUpDown.Visible = false;
            // 
            // AcGain_numericUpDown
            // 
            this.AcGain_numericUpDown.Location = new Point(34, 17);
            this.AcGain_numericUpDown.Maximum = new decimal(new int[] { 7, 0, 0, 0 });
            this.AcGain_numericUpDown.Name = "AcGain_numericUpDown";
            this.AcGain_numericUpDown.Size = new Size(38, 20);
            this.AcGain_numericUpDown.TabIndex = 2;
            // 
            // SetGain_button
            // 
            this.SetGain_button.Location = new Point(163, 14);
            this.SetGain_button.Name = "SetGain_button";
            this.SetGain_button.Size = new Size(82, 23);
            this.SetGain_button.TabIndex = 1;
            this.SetGain_button.Text = "Установить";
            this.SetGain_button.UseVisualStyleBackColor = true;
            this.SetGain_button.Click += new EventHandler(this.SetGain_button_Click);
            // 
            // MeltelinAkpGainControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.Ac_groupBox);
            this.Name = "MeltelinAkpGainControl";
            this.Size = new Size(258, 55);
            this.Ac_groupBox.ResumeLayout(false);
            this.Ac_groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AcGain2_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AcGain_numericUpDown)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
