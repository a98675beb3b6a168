using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace Brideno.Plugins
{
    partial class Vak32PrmForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Vak32PrmForm));
            this.Cancel_button = new System.Windows.Forms.Button();
            this.Ok_button = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.depthStepLabel = new System.Windows.Forms.Label();
            this.depthStepNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.depthStepNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // Cancel_button
            // 
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Text = Devices.GetDLLString(3336);
            this.Cancel_button.TabIndex = 10;
            this.Cancel_button.UseVisualStyleBackColor = true;
            this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
            this.Cancel_button.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_button.Size = new System.Drawing.Size(75, 23);
            this.Cancel_button.Location = new System.Drawing.Point(630, 501);
            this.Cancel_button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            // 
            // Ok_button
            // 
            this.Ok_button.Name = "Ok_button";
            this.Ok_button.Text = Devices.GetDLLString(4640);
            this.Ok_button.TabIndex = 9;
            this.Ok_button.UseVisualStyleBackColor = true;
            this.Ok_button.Click += new System.EventHandler(this.Ok_button_Click);
            this.Ok_button.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Ok_button.Size = new System.Drawing.Size(75, 23);
            this.Ok_button.Location = new System.Drawing.Point(537, 501);
            this.Ok_button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            // 
            // tabControl
            // 
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(693, 412);
            this.tabControl.TabIndex = 11;
            this.tabControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            // 
            // depthStepLabel
            // 
            this.depthStepLabel.Name = "depthStepLabel";
            this.depthStepLabel.Text = Devices.GetDLLString(154718);
            this.depthStepLabel.AutoSize = true;
            this.depthStepLabel.Size = new System.Drawing.Size(131, 13);
            this.depthStepLabel.TabIndex = 12;
            this.depthStepLabel.Location = new System.Drawing.Point(12, 432);
            // 
            // depthStepNumericUpDown
            // 
            this.depthStepNumericUpDown.Name = "depthStepNumericUpDown";
            this.depthStepNumericUpDown.Size = new System.Drawing.Size(61, 20);
            this.depthStepNumericUpDown.TabIndex = 13;
            this.depthStepNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.depthStepNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.depthStepNumericUpDown.Location = new System.Drawing.Point(15, 448);
            // 
            // checkBox1
            // 
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Text = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(136, 17);
            this.checkBox1.TabIndex = 15;
            this.checkBox1.AutoSize = true;
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.Location = new System.Drawing.Point(15, 483);
            // 
            // Vak32PrmForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(717, 536);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.depthStepNumericUpDown);
            this.Controls.Add(this.depthStepLabel);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.Ok_button);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Vak32PrmForm";
            this.Text = Devices.GetDLLString(154802);
            ((System.ComponentModel.ISupportInitialize)(this.depthStepNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        protected Button Cancel_button;
        protected Button Ok_button;
        private TabControl tabControl;
        private Label depthStepLabel;
        private NumericUpDown depthStepNumericUpDown;
        private CheckBox checkBox1;
    }
}
