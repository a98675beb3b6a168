namespace Brideno.Plugins
{
    partial class ZazTSH42_NoiseGain_Control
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelGain = new System.Windows.Forms.GroupBox();
            this.tbGainA = new System.Windows.Forms.TrackBar();
            this.tbGain = new System.Windows.Forms.TextBox();
            this.panelGain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbGainA)).BeginInit();
            this.SuspendLayout();
            // 
            // panelGain
            // 
            this.panelGain.Controls.Add(this.tbGain);
            this.panelGain.Controls.Add(this.tbGainA);
            this.panelGain.Location = new System.Drawing.Point(6, 12);
            this.panelGain.Name = "panelGain";
            this.panelGain.Size = new System.Drawing.Size(267, 78);
            this.panelGain.TabIndex = 0;
            this.panelGain.TabStop = false;
            this.panelGain.Text = "Gain";
            // 
            // tbGainA
            // 
            this.tbGainA.Location = new System.Drawing.Point(6, 19);
            this.tbGainA.Maximum = 1000;
            this.tbGainA.Name = "tbGainA";
            this.tbGainA.Size = new System.Drawing.Size(258, 45);
            this.tbGainA.TabIndex = 0;
            this.tbGainA.TickFrequency = 100;
            this.tbGainA.ValueChanged += new System.EventHandler(this.tbGainA_ValueChanged);
            // 
            // tbGain
            // 
            this.tbGain.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbGain.Location = new System.Drawing.Point(6, 52);
            this.tbGain.Name = "tbGain";
            this.tbGain.ReadOnly = true;
            this.tbGain.Size = new System.Drawing.Size(47, 20);
            this.tbGain.TabIndex = 2;
            // 
            // ZazTSH42_NoiseGain_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelGain);
            this.Name = "ZazTSH42_NoiseGain_Control";
            this.Size = new System.Drawing.Size(278, 94);
            this.panelGain.ResumeLayout(false);
            this.panelGain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbGainA)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox panelGain;
        private System.Windows.Forms.TrackBar tbGainA;
        private System.Windows.Forms.TextBox tbGain;
    }
}
