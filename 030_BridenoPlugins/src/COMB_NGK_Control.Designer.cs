using Brideno;

namespace Brideno.Plugins {
    partial class COMB_NGK_Control {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора (не модифицируйте 
        /// содержимое этого метода с помощью редактора кода).
        /// </summary>
        private void InitializeComponent()
        {
            this.volumeINP = new System.Windows.Forms.NumericUpDown();
            this.volumeLabel = new System.Windows.Forms.Label();
            this.gainINP = new System.Windows.Forms.NumericUpDown();
            this.gainLabel = new System.Windows.Forms.Label();
            this.LoadDeviceSettings = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.volumeINP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gainINP)).BeginInit();
            this.SuspendLayout();
            // 
            // volumeINP
            // 
            this.volumeINP.Location = new System.Drawing.Point(6, 16);
            this.volumeINP.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.volumeINP.Name = "volumeINP";
            this.volumeINP.Size = new System.Drawing.Size(78, 20);
            this.volumeINP.TabIndex = 5;
            this.volumeINP.Tag = $"20|6150";
            // 
            // volumeLabel
            // 
            this.volumeLabel.AutoSize = true;
            this.volumeLabel.Location = new System.Drawing.Point(3, 0);
            this.volumeLabel.Name = "volumeLabel";
            this.volumeLabel.Size = new System.Drawing.Size(106, 13);
            this.volumeLabel.TabIndex = 4;
            this.volumeLabel.Text = $"Requested Volume:";
            // 
            // gainINP
            // 
            this.gainINP.Location = new System.Drawing.Point(6, 61);
            this.gainINP.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.gainINP.Name = "gainINP";
            this.gainINP.Size = new System.Drawing.Size(78, 20);
            this.gainINP.TabIndex = 7;
            this.gainINP.Tag = $"21|6150";
            // 
            // gainLabel
            // 
            this.gainLabel.AutoSize = true;
            this.gainLabel.Location = new System.Drawing.Point(3, 45);
            this.gainLabel.Name = "gainLabel";
            this.gainLabel.Size = new System.Drawing.Size(98, 13);
            this.gainLabel.TabIndex = 6;
            this.gainLabel.Text = "Requested Gain:";
            // 
            // LoadDeviceSettings
            // 
            this.LoadDeviceSettings.Location = new System.Drawing.Point(6, 97);
            this.LoadDeviceSettings.Name = "LoadDeviceSettings";
            this.LoadDeviceSettings.Size = new System.Drawing.Size(75, 23);
            this.LoadDeviceSettings.TabIndex = 11;
            this.LoadDeviceSettings.Text = "Load...";
            this.LoadDeviceSettings.UseVisualStyleBackColor = true;
            this.LoadDeviceSettings.Click += new System.EventHandler(this.LoadDeviceSettings_Click);
            // 
            // COMB_NGK_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.LoadDeviceSettings);
            this.Controls.Add(this.gainINP);
            this.Controls.Add(this.gainLabel);
            this.Controls.Add(this.volumeINP);
            this.Controls.Add(this.volumeLabel);
            this.Name = "COMB_NGK_Control";
            this.Size = new System.Drawing.Size(112, 139);
            ((System.ComponentModel.ISupportInitialize)(this.volumeINP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gainINP)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NumericUpDown volumeINP;
        private System.Windows.Forms.Label volumeLabel;
        private System.Windows.Forms.NumericUpDown gainINP;
        private System.Windows.Forms.Label gainLabel;
        private System.Windows.Forms.Button LoadDeviceSettings;
    }
}
