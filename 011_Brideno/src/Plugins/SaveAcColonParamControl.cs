/*
 * WinForms panel holding public Save and Cancel buttons and a private message label, all built in
 * InitializeComponent. The owner subscribes to the buttons' Click events and switches them on and
 * off through SetStatus.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace Brideno.Plugins
{
    public class SaveAcColonParamControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.Button Save_button;
        public System.Windows.Forms.Button Cancel_button;
        private System.Windows.Forms.Label messageLabel;

    public SaveAcColonParamControl()
        {
            InitializeComponent();
            Cancel_button.Text = "Отменить";
        }

        private void OnControlEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Enables or disables both buttons together. SetStatus(false) turns both Gray, and
        /// SetStatus(true) gives Save dark slate grey and Cancel light grey, which shows because
        /// the buttons do not use visual-style back colours.
        /// </summary>
        public void SetStatus(bool on)
        {
            Save_button.Enabled = Cancel_button.Enabled = on;
            Save_button.BackColor = on ? Color.DarkSlateGray : Color.Gray;
            Cancel_button.BackColor = on ? Color.LightGray : Color.Gray;
        }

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
            this.Save_button = new System.Windows.Forms.Button();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.messageLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Save_button
            // 
            this.Save_button.Name = "Save_button";
            this.Save_button.TabIndex = 0;
            this.Save_button.UseVisualStyleBackColor = false;
            // 
            // Cancel_button
            // 
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.TabIndex = 1;
            this.Cancel_button.UseVisualStyleBackColor = false;
            // 
            // messageLabel
            // 
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.TabIndex = 2;
            // 
            // SaveAcColonParamControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.Save_button);
            this.Name = "SaveAcColonParamControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
