/*
 * Shows two read-only integer readings, a status glyph or a red MAX mark, and a "not connected"
 * label, and offers a link that raises SetParams for the owner to handle. The owner pushes values
 * in through SetCaption, SetData, SetIcon and NoCirc. Closing by the user only minimizes the
 * window until the owner sets RealClose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class AVCForm:Form
    {
        private System.Drawing.Graphics IconGrapthics;
        #region Designer
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel Params_linkLabel;
        private System.Windows.Forms.TextBox RegU_textBox;
        private System.Windows.Forms.TextBox PriborU_textBox;
        private System.Windows.Forms.Label NoCirc_label;
        public System.Windows.Forms.GroupBox Main_groupBox;
        private Label Icon_label;
        private Label Max_label;
        #endregion

        private bool _RealClose = false;
        private string caption = "Автоматическое управление питанием для ";
        public AVCForm()
        {
            InitializeComponent();
            // NoCirc reads and writes the label's Visible flag directly, so this hides the label
            // at start without a separate field.
            NoCirc = false;
        }

        public void SetCaption(string priborName)
        {
            this.Text = caption+" "+priborName;
        }

        public event EventHandler<EventArgs> SetParams;

        private void Params_linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The event is raised with null arguments, so handlers must not read e.
            if (SetParams != null) SetParams(this, null);
        }

        public void SetData(int priborU, int regU)
        {
            PriborU_textBox.Text = priborU.ToString();
            RegU_textBox.Text = regU.ToString();
        }

        public bool RealClose { get { return _RealClose; } set { _RealClose = value; } }

        /// <summary>
        /// Closing is cancelled and the window minimized unless RealClose is true, so the owner
        /// must set RealClose before calling Close to really close it.
        /// </summary>
        private void AVCForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!RealClose)
            {
                this.WindowState = FormWindowState.Minimized;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Up and Down put a glyph character into Icon_label, which uses the Wingdings font; Max
        /// clears the glyph and shows the red MAX label instead.
        /// </summary>
        public void SetIcon(IconState state)
        {
            switch (state)
            {
                case IconState.Up: Max_label.Visible = false; Icon_label.Text = "\U0000f0e9"; break;
                case IconState.Down: Max_label.Visible = false; Icon_label.Text = "\U0000f0ea"; break;
                case IconState.None: Max_label.Visible = false; Icon_label.Text = ""; break;
                case IconState.Max: Max_label.Visible = true; Icon_label.Text = ""; break;
            }
        }

        private void AVCForm_Load(object sender, EventArgs e)
        {

        }

        public bool NoCirc { get { return NoCirc_label.Visible; } set { NoCirc_label.Visible = value; } }

        private void Main_groupBox_Enter(object sender, EventArgs e)
        {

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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.Params_linkLabel = new System.Windows.Forms.LinkLabel();
            this.Main_groupBox = new System.Windows.Forms.GroupBox();
            this.NoCirc_label = new System.Windows.Forms.Label();
            this.RegU_textBox = new System.Windows.Forms.TextBox();
            this.PriborU_textBox = new System.Windows.Forms.TextBox();
            this.Icon_label = new System.Windows.Forms.Label();
            this.Max_label = new System.Windows.Forms.Label();
            this.Main_groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "На приборе";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(93, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "На регистраторе";
            // 
            // Params_linkLabel
            // 
            this.Params_linkLabel.AutoSize = true;
            this.Params_linkLabel.Location = new System.Drawing.Point(9, 115);
            this.Params_linkLabel.Name = "Params_linkLabel";
            this.Params_linkLabel.Size = new System.Drawing.Size(66, 13);
            this.Params_linkLabel.TabIndex = 2;
            this.Params_linkLabel.TabStop = true;
            this.Params_linkLabel.Text = "Параметры";
            this.Params_linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Params_linkLabel_LinkClicked);
            // 
            // Main_groupBox
            // 
            this.Main_groupBox.Controls.Add(this.Max_label);
            this.Main_groupBox.Controls.Add(this.Icon_label);
            this.Main_groupBox.Controls.Add(this.NoCirc_label);
            this.Main_groupBox.Controls.Add(this.RegU_textBox);
            this.Main_groupBox.Controls.Add(this.PriborU_textBox);
            this.Main_groupBox.Controls.Add(this.label2);
            this.Main_groupBox.Controls.Add(this.label1);
            this.Main_groupBox.Location = new System.Drawing.Point(12, 12);
            this.Main_groupBox.Name = "Main_groupBox";
            this.Main_groupBox.Size = new System.Drawing.Size(211, 100);
            this.Main_groupBox.TabIndex = 3;
            this.Main_groupBox.TabStop = false;
            this.Main_groupBox.Text = "Текущее напряжение, В";
            this.Main_groupBox.Enter += new System.EventHandler(this.Main_groupBox_Enter);
            // 
            // NoCirc_label
            // 
            this.NoCirc_label.AutoSize = true;
            this.NoCirc_label.Location = new System.Drawing.Point(6, 73);
            this.NoCirc_label.Name = "NoCirc_label";
            this.NoCirc_label.Size = new System.Drawing.Size(79, 13);
            this.NoCirc_label.TabIndex = 5;
            this.NoCirc_label.Text = "Не подключен";
            // 
            // RegU_textBox
            // 
            this.RegU_textBox.Location = new System.Drawing.Point(108, 48);
            this.RegU_textBox.Name = "RegU_textBox";
            this.RegU_textBox.ReadOnly = true;
            this.RegU_textBox.Size = new System.Drawing.Size(44, 20);
            this.RegU_textBox.TabIndex = 3;
            // 
            // PriborU_textBox
            // 
            this.PriborU_textBox.Location = new System.Drawing.Point(108, 19);
            this.PriborU_textBox.Name = "PriborU_textBox";
            this.PriborU_textBox.ReadOnly = true;
            this.PriborU_textBox.Size = new System.Drawing.Size(44, 20);
            this.PriborU_textBox.TabIndex = 2;
            // 
            // Icon_label
            // 
            this.Icon_label.AutoSize = true;
            this.Icon_label.Font = new System.Drawing.Font("Wingdings", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.Icon_label.Location = new System.Drawing.Point(158, 50);
            this.Icon_label.Name = "Icon_label";
            this.Icon_label.Size = new System.Drawing.Size(0, 15);
            this.Icon_label.TabIndex = 6;
            // 
            // Max_label
            // 
            this.Max_label.AutoSize = true;
            this.Max_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Max_label.ForeColor = System.Drawing.Color.Red;
            this.Max_label.Location = new System.Drawing.Point(164, 51);
            this.Max_label.Name = "Max_label";
            this.Max_label.Size = new System.Drawing.Size(33, 13);
            this.Max_label.TabIndex = 4;
            this.Max_label.Text = "MAX";
            this.Max_label.Visible = false;
            // 
            // AVCForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(353, 138);
            this.Controls.Add(this.Main_groupBox);
            this.Controls.Add(this.Params_linkLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AVCForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Автоматическое управление питанием";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AVCForm_FormClosing);
            this.Load += new System.EventHandler(this.AVCForm_Load);
            this.Main_groupBox.ResumeLayout(false);
            this.Main_groupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
