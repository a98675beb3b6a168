/*
 * WinForms user control that stacks two buttons, Load above Read, and exposes them as public
 * fields so a containing form can reach them.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class NPFClbLoaderControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        public Button LoadClb_button;
        public Button ReadClb_button;

        public NPFClbLoaderControl()
        {
            InitializeComponent();
        }

        private void LoadClb_button_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Designer-created components are released only on explicit disposal, and the base class
        /// then disposes the child buttons.
        /// </summary>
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
            this.LoadClb_button = new Button();
            this.ReadClb_button = new Button();
            this.SuspendLayout();
            // 
            // LoadClb_button
            // 
            this.LoadClb_button.Location = new System.Drawing.Point(3, 0);
            this.LoadClb_button.Name = "LoadClb_button";
            this.LoadClb_button.Size = new System.Drawing.Size(75, 48);
            this.LoadClb_button.TabIndex = 0;
            this.LoadClb_button.Text = "Load";
            this.LoadClb_button.UseVisualStyleBackColor = true;
            this.LoadClb_button.Click += new EventHandler(this.LoadClb_button_Click);
            // 
            // ReadClb_button
            // 
            this.ReadClb_button.Location = new System.Drawing.Point(3, 54);
            this.ReadClb_button.Name = "ReadClb_button";
            this.ReadClb_button.Size = new System.Drawing.Size(75, 42);
            this.ReadClb_button.TabIndex = 1;
            this.ReadClb_button.Text = "Read";
            this.ReadClb_button.UseVisualStyleBackColor = true;
            // 
            // NPFClbLoaderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ReadClb_button);
            this.Controls.Add(this.LoadClb_button);
            this.Name = "NPFClbLoaderControl";
            this.Size = new System.Drawing.Size(83, 101);
            this.ResumeLayout(false);
        }
    }
}
