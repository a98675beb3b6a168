/*
 * Shows a fixed-size, always-on-top warning window without caption buttons, with a red label and
 * one button; clicking that button, or pressing Escape because it is the CancelButton, raises
 * OFFPressed for subscribers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Brideno.Plugins
{
    public class CSPWarningForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblWarning;
        private Button btnOFF;

        public event EventHandler<EventArgs> OFFPressed;

        public CSPWarningForm()
        {
            InitializeComponent();
        }

        private void BtnOFF_Click(object sender, EventArgs e)
        {
            // With no subscribers, the null-conditional call does nothing.
            OFFPressed?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblWarning = new Label();
            btnOFF = new Button();
            SuspendLayout();

            lblWarning.AutoSize = true;
            lblWarning.Font = new Font("", 20.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
            lblWarning.ForeColor = Color.Red;
            lblWarning.Location = new Point(12, 9);
            lblWarning.Name = "lblWarning";
            lblWarning.Size = new Size(190, 93);
            lblWarning.TabIndex = 1;
            lblWarning.Text = "";
            lblWarning.TextAlign = ContentAlignment.MiddleCenter;

            btnOFF.DialogResult = DialogResult.Cancel;
            btnOFF.Font = new Font("", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
            btnOFF.ForeColor = Color.FromArgb(0, 0, 192);
            btnOFF.Location = new Point(233, 34);
            btnOFF.Name = "btnOFF";
            btnOFF.Size = new Size(75, 50);
            btnOFF.TabIndex = 2;
            btnOFF.Text = "";
            btnOFF.UseVisualStyleBackColor = true;
            btnOFF.Click += new EventHandler(BtnOFF_Click);

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnOFF;
            ClientSize = new Size(333, 118);
            ControlBox = false;
            Controls.Add(btnOFF);
            Controls.Add(lblWarning);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CSPWarningForm";
            ShowInTaskbar = false;
            Text = "";
            TopMost = true;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
