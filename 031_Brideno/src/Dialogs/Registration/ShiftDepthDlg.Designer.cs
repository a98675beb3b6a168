namespace Brideno.Dialogs.Registration
{
    partial class ShiftDepthDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShiftDepthDlg));
            this.Depth_textBox = new System.Windows.Forms.TextBox();
            this.Exit_button = new System.Windows.Forms.Button();
            this.Depth_label = new System.Windows.Forms.Label();
            this.OK_button = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Wing_label = new System.Windows.Forms.Label();
            this.Down_radioButton = new System.Windows.Forms.RadioButton();
            this.Up_radioButton = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Depth_textBox
            // 
            resources.ApplyResources(this.Depth_textBox, "Depth_textBox");
            this.Depth_textBox.Name = "Depth_textBox";
            // 
            // Exit_button
            // 
            resources.ApplyResources(this.Exit_button, "Exit_button");
            this.Exit_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Exit_button.Name = "Exit_button";
            this.Exit_button.TabStop = false;
            this.Exit_button.UseVisualStyleBackColor = true;
            // 
            // Depth_label
            // 
            resources.ApplyResources(this.Depth_label, "Depth_label");
            this.Depth_label.Name = "Depth_label";
            // 
            // OK_button
            // 
            resources.ApplyResources(this.OK_button, "OK_button");
            this.OK_button.Name = "OK_button";
            this.OK_button.TabStop = false;
            this.OK_button.UseVisualStyleBackColor = true;
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.Wing_label);
            this.groupBox1.Controls.Add(this.Down_radioButton);
            this.groupBox1.Controls.Add(this.Up_radioButton);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // Wing_label
            // 
            resources.ApplyResources(this.Wing_label, "Wing_label");
            this.Wing_label.ForeColor = System.Drawing.Color.DarkGreen;
            this.Wing_label.Name = "Wing_label";
            // 
            // Down_radioButton
            // 
            resources.ApplyResources(this.Down_radioButton, "Down_radioButton");
            this.Down_radioButton.Name = "Down_radioButton";
            this.Down_radioButton.TabStop = true;
            this.Down_radioButton.UseVisualStyleBackColor = true;
            this.Down_radioButton.CheckedChanged += new System.EventHandler(this.Down_radioButton_CheckedChanged);
            // 
            // Up_radioButton
            // 
            resources.ApplyResources(this.Up_radioButton, "Up_radioButton");
            this.Up_radioButton.Checked = true;
            this.Up_radioButton.Name = "Up_radioButton";
            this.Up_radioButton.TabStop = true;
            this.Up_radioButton.UseVisualStyleBackColor = true;
            this.Up_radioButton.CheckedChanged += new System.EventHandler(this.Up_radioButton_CheckedChanged);
            // 
            // ShiftDepthDlg
            // 
            this.AcceptButton = this.OK_button;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Exit_button;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Depth_textBox);
            this.Controls.Add(this.Exit_button);
            this.Controls.Add(this.Depth_label);
            this.Controls.Add(this.OK_button);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShiftDepthDlg";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox Depth_textBox;
        private System.Windows.Forms.Button Exit_button;
        private System.Windows.Forms.Label Depth_label;
        private System.Windows.Forms.Button OK_button;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton Down_radioButton;
        private System.Windows.Forms.RadioButton Up_radioButton;
        private System.Windows.Forms.Label Wing_label;
    }
}
