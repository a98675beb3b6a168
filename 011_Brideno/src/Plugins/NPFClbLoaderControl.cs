/*
 * Builds a UserControl with two public buttons; only ReadClb_button gets a Click handler here, so
 * outside code must attach any handler for LoadClb_button.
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

        private void ReadClb_button_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposes components only when disposing is true, then calls the base class.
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
            this.LoadClb_button.Name = "LoadClb_button";
            this.LoadClb_button.UseVisualStyleBackColor = true;
            // 
            // ReadClb_button
            // 
            this.ReadClb_button.Name = "ReadClb_button";
            this.ReadClb_button.UseVisualStyleBackColor = true;
            this.ReadClb_button.Click += new EventHandler(this.ReadClb_button_Click);
            // 
            // NPFClbLoaderControl
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ReadClb_button);
            this.Controls.Add(this.LoadClb_button);
            this.Name = "NPFClbLoaderControl";
            this.ResumeLayout(false);
        }
    }
}
