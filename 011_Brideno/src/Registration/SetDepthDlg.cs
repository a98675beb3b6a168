/*
 * A WinForms dialog that takes a depth as text. It closes with DialogResult.OK when Go or Enter
 * accepts a number, or as soon as the Depth by Mag-Marks box is toggled. The caller then reads
 * SelectedDepth, DepthByMM and GoToDepth, which reflect the text box and the two check boxes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Brideno.Registration
{
    public class SetDepthDlg : Form
    {
        private Button goButton, cancelButton;
        private Label depthLabel;
        private TextBox depthTextBox;

        public CheckBox MM_checkBox;
        public CheckBox GoToDepth_checkBox;

        private string saveValueContext;
        private System.ComponentModel.IContainer components;
        public SetDepthDlg()
        {
            InitializeComponent();
        }
        public string SaveValueContext
        {
            get { return saveValueContext; }
            set { saveValueContext = value; }
        }
        /// <summary>
        /// The getter parses the text again and scales it. "2.5" gives 2500 with Meters checked and
        /// 25000 with it cleared, and non-numeric text makes Convert.ToDecimal throw. The setter
        /// writes the value unscaled, so setting 3 and reading with Meters cleared returns 30000.
        /// </summary>
        public decimal SelectedDepth {
            get {
                if (MM_checkBox.Checked)
                    return Convert.ToDecimal(depthTextBox.Text) * (decimal)1000;
                else
                    return Convert.ToDecimal(depthTextBox.Text) * (decimal)10000;
            }
            set { depthTextBox.Text = value.ToString(); }
        }

        public bool DepthByMM {
            get
            {
                return !MM_checkBox.Checked;
            }
        }

        public bool GoToDepth {
            get
            {
                return GoToDepth_checkBox.Checked;
            }
        }
        private void InitializeComponent()
        {
            goButton = new System.Windows.Forms.Button();
            depthLabel = new System.Windows.Forms.Label();
            depthTextBox = new System.Windows.Forms.TextBox();
            MM_checkBox = new System.Windows.Forms.CheckBox();
            GoToDepth_checkBox = new System.Windows.Forms.CheckBox();
            cancelButton = new System.Windows.Forms.Button();
            base.SuspendLayout();
            goButton.Location = new System.Drawing.Point(487, 126);
            goButton.Name = "RevolveButton";
            goButton.Size = new System.Drawing.Size(51, 23);
            goButton.TabIndex = 2;
            goButton.Text = "Go";
            goButton.UseVisualStyleBackColor = true;
            goButton.Click += new System.EventHandler(GoButton_Click);
            depthLabel.AutoSize = true;
            depthLabel.Location = new System.Drawing.Point(99, 77);
            depthLabel.Name = "label1";
            depthLabel.Size = new System.Drawing.Size(41, 13);
            depthLabel.TabIndex = 3;
            depthLabel.Text = "Depth :";
            depthTextBox.Location = new System.Drawing.Point(170, 74);
            depthTextBox.Name = "DepthTextBox";
            depthTextBox.Size = new System.Drawing.Size(368, 20);
            depthTextBox.TabIndex = 4;
            depthTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(DepthTextBox_KeyDown);
            MM_checkBox.AutoSize = true;
            MM_checkBox.Location = new System.Drawing.Point(567, 76);
            MM_checkBox.Name = "MM_checkBox";
            MM_checkBox.Size = new System.Drawing.Size(56, 17);
            MM_checkBox.TabIndex = 6;
            MM_checkBox.Text = "Meters";
            MM_checkBox.UseVisualStyleBackColor = true;
            GoToDepth_checkBox.AutoSize = true;
            GoToDepth_checkBox.Location = new System.Drawing.Point(170, 104);
            GoToDepth_checkBox.Name = "GoToDepth_checkBox";
            GoToDepth_checkBox.Size = new System.Drawing.Size(120, 17);
            GoToDepth_checkBox.TabIndex = 7;
            GoToDepth_checkBox.Text = "Depth by Mag-Marks";
            GoToDepth_checkBox.UseVisualStyleBackColor = true;
            GoToDepth_checkBox.CheckedChanged += new System.EventHandler(GoToDepthCheckBox_CheckedChanged);
            cancelButton.Location = new System.Drawing.Point(428, 127);
            cancelButton.Name = "CancelButton";
            cancelButton.Size = new System.Drawing.Size(53, 22);
            cancelButton.TabIndex = 5;
            cancelButton.Text = "Cancel";
            cancelButton.Visible = false;
            cancelButton.Click += new System.EventHandler(CancelButton_Click);
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(671, 169);
            base.Controls.Add(GoToDepth_checkBox);
            base.Controls.Add(MM_checkBox);
            base.Controls.Add(cancelButton);
            base.Controls.Add(depthTextBox);
            base.Controls.Add(depthLabel);
            base.Controls.Add(goButton);
            base.MinimizeBox = false;
            base.Name = "SetDepthDlg";
            base.ShowIcon = false;
            base.Text = "SetDepthDlg";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
        /// <summary>
        /// If the text does not parse as a decimal, the dialog stays open and focus returns to the
        /// text box, so this path sets OK only for numeric input.
        /// </summary>
        private void GoButton_Click(object sender, EventArgs e)
        {
            decimal dep;
            if (!decimal.TryParse(depthTextBox.Text, out dep))
            {
                depthTextBox.Focus();
                return;
            }
            if (MM_checkBox.Checked)
            {
                dep *= (decimal)1000;
            }
            else
            {
                dep *= (decimal)10000;
            }
            base.DialogResult = DialogResult.OK;
        }
        private void DepthTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Enter runs the same check as the Go button.
                GoButton_Click(null, new EventArgs());
            }
        }
        /// <summary>
        /// Checking or clearing this box closes the dialog with OK, and the depth text is not
        /// checked first.
        /// </summary>
        private void GoToDepthCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.OK;
        }
        private void CancelButton_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
