#pragma warning disable
using System;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class CSPWarningForm : System.Windows.Forms.Form
    {
        public event System.EventHandler<System.EventArgs> OFFPressed;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;

        public CSPWarningForm()
        {
            InitializeComponent();
        }

        void button1_Click(object sender, EventArgs e)
        {
            if (OFFPressed != null)
                OFFPressed(this, new EventArgs());
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            button1 = new System.Windows.Forms.Button();
            SuspendLayout();
            label1.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            label1.Location = new System.Drawing.Point(0, 0);
            label1.Name="label1";
            label1.Size = new System.Drawing.Size(480, 363);
            label1.TabIndex = 0;
            button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            button1.Location = new System.Drawing.Point(598, 380);
            button1.Name="button1";
            button1.Size = new System.Drawing.Size(214, 119);
            button1.TabIndex = 0;
            button1.Click += new EventHandler(button1_Click);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(816, 499);
            ControlBox = false;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Controls.Add(label1);
            Controls.Add(button1);
            ResumeLayout(false);
        }
    }
}
#pragma warning restore
