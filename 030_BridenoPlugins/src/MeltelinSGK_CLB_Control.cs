/*
 * A WinForms user control offering a start button and a gain group with an auto checkbox, a 0 to
 * 255 numeric value starting at 1, and a set button. The buttons, numeric box and checkbox are
 * public fields, so hosting code can read them and attach handlers.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class MeltelinSGK_CLB_Control : UserControl
    {
        public MeltelinSGK_CLB_Control()
        {
            InitializeComponent();
        }

        private void SetGain_button_Click(object sender, EventArgs e)
        {

        }

        private void AutoGain_checkBox_CheckedChanged(object sender, EventArgs e)
        {
           // Manual gain entry is usable only while auto gain is unchecked.
           Gain_numericUpDown.Enabled = !AutoGain_checkBox.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // The null check skips disposal when no component container exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Компонент

        private void InitializeComponent()
        {
            this.StartCLB_button = new System.Windows.Forms.Button();
            this.Gain_groupBox = new System.Windows.Forms.GroupBox();
            this.SetGain_button = new System.Windows.Forms.Button();
            this.Gain_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.AutoGain_checkBox = new System.Windows.Forms.CheckBox();
            this.Gain_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Gain_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // StartCLB_button
            // 
            this.StartCLB_button.Location = new System.Drawing.Point(3, 3);
            this.StartCLB_button.Name = "StartCLB_button";
            this.StartCLB_button.Size = new System.Drawing.Size(104, 23);
            this.StartCLB_button.TabIndex = 0;
            this.StartCLB_button.Text = "Запуск КЛБ";
            this.StartCLB_button.UseVisualStyleBackColor = true;
            // 
            // Gain_groupBox
            // 
            this.Gain_groupBox.Controls.Add(this.SetGain_button);
            this.Gain_groupBox.Controls.Add(this.Gain_numericUpDown);
            this.Gain_groupBox.Controls.Add(this.AutoGain_checkBox);
            this.Gain_groupBox.Location = new System.Drawing.Point(3, 32);
            this.Gain_groupBox.Name = "Gain_groupBox";
            this.Gain_groupBox.Size = new System.Drawing.Size(104, 107);
            this.Gain_groupBox.TabIndex = 8;
            this.Gain_groupBox.TabStop = false;
            this.Gain_groupBox.Text = "Усиление";
            // 
            // SetGain_button
            // 
            this.SetGain_button.Location = new System.Drawing.Point(12, 68);
            this.SetGain_button.Name = "SetGain_button";
            this.SetGain_button.Size = new System.Drawing.Size(75, 23);
            this.SetGain_button.TabIndex = 8;
            this.SetGain_button.Text = "Установить";
            this.SetGain_button.UseVisualStyleBackColor = true;
            this.SetGain_button.Click += new System.EventHandler(this.SetGain_button_Click);
            // 
            // Gain_numericUpDown
            // 
            this.Gain_numericUpDown.Location = new System.Drawing.Point(12, 42);
            this.Gain_numericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.Gain_numericUpDown.Name = "Gain_numericUpDown";
            this.Gain_numericUpDown.Size = new System.Drawing.Size(69, 20);
            this.Gain_numericUpDown.TabIndex = 7;
            this.Gain_numericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // AutoGain_checkBox
            // 
            this.AutoGain_checkBox.AutoSize = true;
            this.AutoGain_checkBox.Location = new System.Drawing.Point(12, 19);
            this.AutoGain_checkBox.Name = "AutoGain_checkBox";
            this.AutoGain_checkBox.Size = new System.Drawing.Size(50, 17);
            this.AutoGain_checkBox.TabIndex = 6;
            this.AutoGain_checkBox.Text = "Авто";
            this.AutoGain_checkBox.UseVisualStyleBackColor = true;
            this.AutoGain_checkBox.CheckedChanged += new System.EventHandler(this.AutoGain_checkBox_CheckedChanged);
            // 
            // MeltelinSGK_CLB_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Gain_groupBox);
            this.Controls.Add(this.StartCLB_button);
            this.Name = "MeltelinSGK_CLB_Control";
            this.Size = new System.Drawing.Size(110, 142);
            this.Gain_groupBox.ResumeLayout(false);
            this.Gain_groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Gain_numericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        public Button StartCLB_button;
        private GroupBox Gain_groupBox;
        public Button SetGain_button;
        public NumericUpDown Gain_numericUpDown;
        public CheckBox AutoGain_checkBox;

        #endregion
    }
}
