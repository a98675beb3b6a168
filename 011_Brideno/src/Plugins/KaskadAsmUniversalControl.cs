/*
 * WinForms user control that holds a KaskadAsmUniversal reference and shows one "Настройка"
 * button. A click on that button goes through ButtonSetup_Click to Setup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class KaskadAsmUniversalControl : UserControl
    {
        public KaskadAsmUniversal KaskadAsmUniversal;

        private IContainer components = null;
        private Button buttonSetup;

        public KaskadAsmUniversalControl(KaskadAsmUniversal kaskadAsmUniversal)
        {
            KaskadAsmUniversal = kaskadAsmUniversal;
            InitializeComponent();
            // The handler is attached only after InitializeComponent, because buttonSetup is
            // created there.
            buttonSetup.Click += ButtonSetup_Click;
        }

        private void ButtonSetup_Click(object sender, EventArgs e)
        {
            Setup();
        }

        private void Setup()
        {
        }

        private void button_Click(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never creates components, so it stays null and only the base
            // disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonSetup = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonSetup
            // 
            this.buttonSetup.Location = new System.Drawing.Point(3, 3);
            this.buttonSetup.Name = "buttonSetup";
            this.buttonSetup.Size = new System.Drawing.Size(75, 23);
            this.buttonSetup.TabIndex = 0;
            this.buttonSetup.Text = "Настройка";
            this.buttonSetup.UseVisualStyleBackColor = true;
            // 
            // KaskadAsmUniversalControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonSetup);
            this.Name = "KaskadAsmUniversalControl";
            this.Size = new System.Drawing.Size(300, 150);
            this.ResumeLayout(false);
        }
    }
}
