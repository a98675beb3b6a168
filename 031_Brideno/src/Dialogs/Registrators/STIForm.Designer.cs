namespace Brideno.Dialogs.Registrators
{
    partial class STIForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(STIForm));
            this.ONU_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.ONI_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.OFFU_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.OFFI_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.CurrentI_label = new System.Windows.Forms.Label();
            this.CurrentU_label = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.ON_button = new System.Windows.Forms.Button();
            this.OFF_button = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ONU_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ONI_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OFFU_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OFFI_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // ONU_numericUpDown
            // 
            this.ONU_numericUpDown.Location = new System.Drawing.Point(15, 35);
            this.ONU_numericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.ONU_numericUpDown.Name = "ONU_numericUpDown";
            this.ONU_numericUpDown.Size = new System.Drawing.Size(69, 20);
            this.ONU_numericUpDown.TabIndex = 7;
            // 
            // label10
            // 
            this.label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label10.Location = new System.Drawing.Point(107, 9);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(75, 23);
            this.label10.TabIndex = 9;
            this.label10.Text = "Ток (мА)";
            // 
            // ONI_numericUpDown
            // 
            this.ONI_numericUpDown.Location = new System.Drawing.Point(110, 35);
            this.ONI_numericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.ONI_numericUpDown.Name = "ONI_numericUpDown";
            this.ONI_numericUpDown.Size = new System.Drawing.Size(72, 20);
            this.ONI_numericUpDown.TabIndex = 6;
            this.ONI_numericUpDown.ValueChanged += new System.EventHandler(this.I_numericUpDown_ValueChanged);
            // 
            // label9
            // 
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label9.Location = new System.Drawing.Point(12, 9);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(92, 23);
            this.label9.TabIndex = 8;
            this.label9.Text = "Напряжение (В)";
            // 
            // OFFU_numericUpDown
            // 
            this.OFFU_numericUpDown.Location = new System.Drawing.Point(15, 113);
            this.OFFU_numericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.OFFU_numericUpDown.Name = "OFFU_numericUpDown";
            this.OFFU_numericUpDown.Size = new System.Drawing.Size(69, 20);
            this.OFFU_numericUpDown.TabIndex = 11;
            // 
            // OFFI_numericUpDown
            // 
            this.OFFI_numericUpDown.Location = new System.Drawing.Point(110, 113);
            this.OFFI_numericUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.OFFI_numericUpDown.Name = "OFFI_numericUpDown";
            this.OFFI_numericUpDown.Size = new System.Drawing.Size(72, 20);
            this.OFFI_numericUpDown.TabIndex = 10;
            // 
            // CurrentI_label
            // 
            this.CurrentI_label.AutoSize = true;
            this.CurrentI_label.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CurrentI_label.Location = new System.Drawing.Point(124, 176);
            this.CurrentI_label.Name = "CurrentI_label";
            this.CurrentI_label.Size = new System.Drawing.Size(13, 13);
            this.CurrentI_label.TabIndex = 15;
            this.CurrentI_label.Text = "0";
            // 
            // CurrentU_label
            // 
            this.CurrentU_label.AutoSize = true;
            this.CurrentU_label.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CurrentU_label.Location = new System.Drawing.Point(12, 176);
            this.CurrentU_label.Name = "CurrentU_label";
            this.CurrentU_label.Size = new System.Drawing.Size(13, 13);
            this.CurrentU_label.TabIndex = 16;
            this.CurrentU_label.Text = "0";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(12, 150);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(102, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "Текущие значения";
            // 
            // ON_button
            // 
            this.ON_button.Location = new System.Drawing.Point(199, 35);
            this.ON_button.Name = "ON_button";
            this.ON_button.Size = new System.Drawing.Size(75, 23);
            this.ON_button.TabIndex = 17;
            this.ON_button.Text = "Включить";
            this.ON_button.UseVisualStyleBackColor = true;
            this.ON_button.Click += new System.EventHandler(this.ON_button_Click);
            // 
            // OFF_button
            // 
            this.OFF_button.Location = new System.Drawing.Point(199, 113);
            this.OFF_button.Name = "OFF_button";
            this.OFF_button.Size = new System.Drawing.Size(75, 23);
            this.OFF_button.TabIndex = 17;
            this.OFF_button.Text = "Выключить";
            this.OFF_button.UseVisualStyleBackColor = true;
            this.OFF_button.Click += new System.EventHandler(this.OFF_button_Click);
            // 
            // label1
            // 
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(12, 87);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(92, 23);
            this.label1.TabIndex = 8;
            this.label1.Text = "Напряжение (В)";
            // 
            // label2
            // 
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(107, 87);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(75, 23);
            this.label2.TabIndex = 9;
            this.label2.Text = "Ток (мА)";
            // 
            // STIForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(304, 203);
            this.Controls.Add(this.OFF_button);
            this.Controls.Add(this.ON_button);
            this.Controls.Add(this.CurrentI_label);
            this.Controls.Add(this.CurrentU_label);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.OFFU_numericUpDown);
            this.Controls.Add(this.OFFI_numericUpDown);
            this.Controls.Add(this.ONU_numericUpDown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.ONI_numericUpDown);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label9);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "STIForm";
            this.Text = "STI";
            ((System.ComponentModel.ISupportInitialize)(this.ONU_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ONI_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OFFU_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OFFI_numericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NumericUpDown ONU_numericUpDown;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown ONI_numericUpDown;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown OFFU_numericUpDown;
        private System.Windows.Forms.NumericUpDown OFFI_numericUpDown;
        private System.Windows.Forms.Label CurrentI_label;
        private System.Windows.Forms.Label CurrentU_label;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button ON_button;
        private System.Windows.Forms.Button OFF_button;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
