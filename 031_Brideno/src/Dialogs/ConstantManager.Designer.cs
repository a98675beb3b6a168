using System;

namespace Brideno.Dialogs
{
    partial class ConstantManager
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl modules_tabControl;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button Save_button;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConstantManager));
            this.modules_tabControl = new System.Windows.Forms.TabControl();
            this.label1 = new System.Windows.Forms.Label();
            this.Save_button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // modules_tabControl
            // 
            resources.ApplyResources(this.modules_tabControl, "modules_tabControl");
            this.modules_tabControl.Name = "modules_tabControl";
            this.modules_tabControl.SelectedIndex = 0;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Save_button
            // 
            resources.ApplyResources(this.Save_button, "Save_button");
            this.Save_button.Name = "Save_button";
            this.Save_button.UseVisualStyleBackColor = true;
            this.Save_button.Click += new System.EventHandler(this.Save_button_Click);
            // 
            // ConstantManager
            // 
            this.AcceptButton = this.Save_button;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Save_button);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.modules_tabControl);
            this.Name = "ConstantManager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConstantManager_FormClosing);
            this.Load += new System.EventHandler(this.ConstantManager_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
