namespace Brideno.Controls.Registration
{
    partial class SidePanelKBControl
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
            this.AfterProc_checkBox = new System.Windows.Forms.CheckBox();
            this.kbkaListControl1 = new KBKAListControl();
            this.SuspendLayout();
            // 
            // AfterProc_checkBox
            // 
            this.AfterProc_checkBox.AutoSize = true;
            this.AfterProc_checkBox.Location = new System.Drawing.Point(3, 3);
            this.AfterProc_checkBox.Name = "AfterProc_checkBox";
            this.AfterProc_checkBox.Size = new System.Drawing.Size(114, 17);
            this.AfterProc_checkBox.TabIndex = 1;
            this.AfterProc_checkBox.Text = "После обработки";
            this.AfterProc_checkBox.UseVisualStyleBackColor = true;
            // 
            // kbkaListControl1
            // 
            this.kbkaListControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kbkaListControl1.Cfg = null;
            this.kbkaListControl1.ChannelsName = "kb";
            this.kbkaListControl1.Data = new ushort[0];
            this.kbkaListControl1.Location = new System.Drawing.Point(0, 26);
            this.kbkaListControl1.Margin = new System.Windows.Forms.Padding(4);
            this.kbkaListControl1.Name = "kbkaListControl1";
            this.kbkaListControl1.Size = new System.Drawing.Size(324, 238);
            this.kbkaListControl1.TabIndex = 0;
            // 
            // SidePanelKBControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.AfterProc_checkBox);
            this.Controls.Add(this.kbkaListControl1);
            this.MinimumSize = new System.Drawing.Size(225, 244);
            this.Name = "SidePanelKBControl";
            this.Size = new System.Drawing.Size(324, 264);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private KBKAListControl kbkaListControl1;
        private System.Windows.Forms.CheckBox AfterProc_checkBox;
    }
}
