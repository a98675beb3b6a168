namespace Brideno.Plugins
{
    partial class AKC_MAK_MP_WAVE_SELECTOR_Control
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.cbFreqKind = new System.Windows.Forms.ComboBox();
            this.cbReceiver = new System.Windows.Forms.ComboBox();
            this.gbTsMavWave = new System.Windows.Forms.GroupBox();
            this.lblReceiver = new System.Windows.Forms.Label();
            this.lblFreqKind = new System.Windows.Forms.Label();
            this.gbTsMavWave.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbFreqKind
            // 
            this.cbFreqKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFreqKind.FormattingEnabled = true;
            this.cbFreqKind.Location = new System.Drawing.Point(18, 35);
            this.cbFreqKind.Name = "oWeeQ9ItLN";
            this.cbFreqKind.Size = new System.Drawing.Size(114, 21);
            this.cbFreqKind.TabIndex = 0;
            // 
            // cbReceiver
            // 
            this.cbReceiver.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbReceiver.FormattingEnabled = true;
            this.cbReceiver.Items.AddRange(new object[] {
            "Any",
            "QNSaW1",
            "QNSaW2",
            "Digital Voice",
            "AES-256",
            "SecureTalker AES-256",
            "SecureTalker 3DES",
            "Plain"});
            this.cbReceiver.Location = new System.Drawing.Point(138, 35);
            this.cbReceiver.Name = "pTLKg9bT1h";
            this.cbReceiver.Size = new System.Drawing.Size(59, 21);
            this.cbReceiver.TabIndex = 0;
            // 
            // gbTsMavWave
            // 
            this.gbTsMavWave.Controls.Add(this.lblReceiver);
            this.gbTsMavWave.Controls.Add(this.lblFreqKind);
            this.gbTsMavWave.Controls.Add(this.cbFreqKind);
            this.gbTsMavWave.Controls.Add(this.cbReceiver);
            this.gbTsMavWave.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbTsMavWave.Location = new System.Drawing.Point(0, 0);
            this.gbTsMavWave.Name = "xtTQ2adlD3";
            this.gbTsMavWave.Size = new System.Drawing.Size(219, 63);
            this.gbTsMavWave.TabIndex = 1;
            this.gbTsMavWave.TabStop = false;
            this.gbTsMavWave.Text = "TS_REDEfـMAV_WAVE:";
            // 
            // lblReceiver
            // 
            this.lblReceiver.AutoSize = true;
            this.lblReceiver.Location = new System.Drawing.Point(135, 16);
            this.lblReceiver.Name = "label1";
            this.lblReceiver.Size = new System.Drawing.Size(59, 13);
            this.lblReceiver.TabIndex = 2;
            this.lblReceiver.Text = "qNSaW1: جهت";
            // 
            // lblFreqKind
            // 
            this.lblFreqKind.AutoSize = true;
            this.lblFreqKind.Location = new System.Drawing.Point(15, 19);
            this.lblFreqKind.Name = "label2";
            this.lblFreqKind.Size = new System.Drawing.Size(66, 13);
            this.lblFreqKind.TabIndex = 1;
            this.lblFreqKind.Text = "فرکانس_TS:";
            // 
            // AKC_MAK_MP_WAVE_SELECTOR_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbTsMavWave);
            this.Name = "x95czr6LvN8HYon854";
            this.Size = new System.Drawing.Size(219, 63);
            this.gbTsMavWave.ResumeLayout(false);
            this.gbTsMavWave.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cbFreqKind;
        private System.Windows.Forms.ComboBox cbReceiver;
        private System.Windows.Forms.GroupBox gbTsMavWave;
        private System.Windows.Forms.Label lblReceiver;
        private System.Windows.Forms.Label lblFreqKind;
    }
}
