/*
 * Plugin whose side panel is a 300×515 user control with two fixed-position buttons.
 * InitializeComponent attaches a click handler to each button.
 */
using System;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;

namespace Brideno.Plugins
{
    public class KaskadMsSgdt : BasePlugin
    {
        public override object GetSidePanelControl()
        {
            // Each call builds a new control; none is cached or reused.
            return new KaskadMsSgdtControl();
        }


    }
    public class KaskadMsSgdtControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Button timeSyncButton;
        public KaskadMsSgdtControl()
        {
            InitializeComponent();
        }

        private void timeSyncButton_Click(object sender, EventArgs e)
        {
        }
        private void clearButton_Click(object sender, EventArgs e)
        {
        }
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and only the base
            // disposal runs.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.clearButton = new System.Windows.Forms.Button();
            this.timeSyncButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.clearButton.Location = new System.Drawing.Point(53, 69);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(189, 67);
            this.clearButton.TabIndex = 1;
            this.clearButton.Text = "Очистить";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            this.timeSyncButton.Location = new System.Drawing.Point(53, 318);
            this.timeSyncButton.Name = "timeSyncButton";
            this.timeSyncButton.Size = new System.Drawing.Size(189, 67);
            this.timeSyncButton.TabIndex = 2;
            this.timeSyncButton.Text = "Синхронизация времени";
            this.timeSyncButton.UseVisualStyleBackColor = true;
            this.timeSyncButton.Click += new System.EventHandler(this.timeSyncButton_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.timeSyncButton);
            this.Controls.Add(this.clearButton);
            this.Name = "KaskadSGDTControl";
            this.Size = new System.Drawing.Size(300, 515);
            this.ResumeLayout(false);
        }
    }
}
