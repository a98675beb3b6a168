using Brideno.WinForms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    // TPL67ChItemControl.cs - המחלקה המלאה
    public class TPL67ChItemControl : UserControl
    {
        private TPLChSettingsItem item;
        private System.ComponentModel.IContainer components = null;
        private FlowLayoutPanel MinimalPanel;
        private Label labelCenterFreq;
        private Label labelName;
        private Label labelInBandPower;
        private Label labelsatNum;
        private Label labelSpace;
        private Label labelTotalPower;
        private Button buttonTune;

        public TPL67ChItemControl()
        {
            InitializeComponent();
        }

        public TPL67ChItemControl(TPLChSettingsItem item)
        {
            InitializeComponent();
            this.item = item;
            UpdateDisplayelements(); // עדכון המידע
        }

        private void UpdateDisplayelements()
        {
            labelName.Text = item.Name;
            string text = "";
            if (item.Negative)
            {
                text = "Negative";
            }

            // With Negative off and U 5 this gives "   5"; with Negative on, "Negative5" is
            // already longer than 4, so it gets no padding.
            labelsatNum.Text = FormatField(text + item.U.ToString(), 4) + "  ";
            labelTotalPower.Text = FormatField(item.I.ToString(), 3) + " Kbps";
        }

        private string FormatField(string value, int width)
        {
            // Builds a format such as "{0,4}", which right-aligns the value but never cuts a
            // longer one.
            return string.Format("{0," + width.ToString() + "}", value);
        }

        private void Button_Click(object sender, EventArgs e)
        {
            TPL76.Active.TuneIU(item.Num);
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
            this.MinimalPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.labelCenterFreq = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.labelInBandPower = new System.Windows.Forms.Label();
            this.labelsatNum = new System.Windows.Forms.Label();
            this.labelSpace = new System.Windows.Forms.Label();
            this.labelTotalPower = new System.Windows.Forms.Label();
            this.buttonTune = new System.Windows.Forms.Button();
            this.MinimalPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MinimalPanel
            // 
            this.MinimalPanel.AutoSize = true;
            this.MinimalPanel.Controls.Add(this.labelCenterFreq);
            this.MinimalPanel.Controls.Add(this.labelName);
            this.MinimalPanel.Controls.Add(this.labelInBandPower);
            this.MinimalPanel.Controls.Add(this.labelsatNum);
            this.MinimalPanel.Controls.Add(this.labelSpace);
            this.MinimalPanel.Controls.Add(this.labelTotalPower);
            this.MinimalPanel.Controls.Add(this.buttonTune);
            this.MinimalPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MinimalPanel.Location = new System.Drawing.Point(0, 0);
            this.MinimalPanel.Name = "MinimalPanel";
            this.MinimalPanel.Size = new System.Drawing.Size(274, 30);
            this.MinimalPanel.TabIndex = 0;
            this.MinimalPanel.WrapContents = false;
            // 
            // labelCenterFreq
            // 
            this.labelCenterFreq.AutoSize = true;
            this.labelCenterFreq.Location = new System.Drawing.Point(3, 6);
            this.labelCenterFreq.Margin = new System.Windows.Forms.Padding(3, 6, 1, 0);
            this.labelCenterFreq.Name = "labelCenterFreq";
            this.labelCenterFreq.Size = new System.Drawing.Size(38, 13);
            this.labelCenterFreq.TabIndex = 0;
            this.labelCenterFreq.Text = "Freq:";
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelName.Location = new System.Drawing.Point(45, 6);
            this.labelName.Margin = new System.Windows.Forms.Padding(3, 6, 6, 0);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(15, 13);
            this.labelName.TabIndex = 1;
            this.labelName.Text = "0";
            // 
            // labelInBandPower
            // 
            this.labelInBandPower.AutoSize = true;
            this.labelInBandPower.Location = new System.Drawing.Point(69, 6);
            this.labelInBandPower.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
            this.labelInBandPower.Name = "labelInBandPower";
            this.labelInBandPower.Size = new System.Drawing.Size(24, 13);
            this.labelInBandPower.TabIndex = 2;
            this.labelInBandPower.Text = "U:";
            // 
            // labelsatNum
            // 
            this.labelsatNum.AutoSize = true;
            this.labelsatNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelsatNum.Location = new System.Drawing.Point(93, 6);
            this.labelsatNum.Margin = new System.Windows.Forms.Padding(0, 6, 6, 0);
            this.labelsatNum.Name = "labelsatNum";
            this.labelsatNum.Size = new System.Drawing.Size(15, 13);
            this.labelsatNum.TabIndex = 3;
            this.labelsatNum.Text = "0";
            // 
            // labelSpace
            // 
            this.labelSpace.AutoSize = true;
            this.labelSpace.Location = new System.Drawing.Point(117, 6);
            this.labelSpace.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
            this.labelSpace.Name = "labelSpace";
            this.labelSpace.Size = new System.Drawing.Size(19, 13);
            this.labelSpace.TabIndex = 4;
            this.labelSpace.Text = "Neg1";
            // 
            // labelTotalPower
            // 
            this.labelTotalPower.AutoSize = true;
            this.labelTotalPower.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTotalPower.Location = new System.Drawing.Point(136, 6);
            this.labelTotalPower.Margin = new System.Windows.Forms.Padding(0, 6, 6, 0);
            this.labelTotalPower.Name = "labelTotalPower";
            this.labelTotalPower.Size = new System.Drawing.Size(15, 13);
            this.labelTotalPower.TabIndex = 5;
            this.labelTotalPower.Text = "0";
            // 
            // buttonTune
            // 
            this.buttonTune.Location = new System.Drawing.Point(160, 3);
            this.buttonTune.Name = "buttonTune";
            this.buttonTune.Size = new System.Drawing.Size(75, 23);
            this.buttonTune.TabIndex = 6;
            this.buttonTune.Text = "Tune";
            this.buttonTune.UseVisualStyleBackColor = true;
            this.buttonTune.Click += new System.EventHandler(this.Button_Click);
            // 
            // TPL67ChItemControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.MinimalPanel);
            this.Name = "TPL67ChItemControl";
            this.Size = new System.Drawing.Size(274, 30);
            this.MinimalPanel.ResumeLayout(false);
            this.MinimalPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }     
    }
}
