/*
 * Builds a WinForms control with two alternate views stacked in a top-down flow layout: a modes
 * panel whose buttons open modal selector forms, and a gain group that sends a gain command.
 * SwitchVCMode flips which view is visible, and the gain group starts hidden, so the modes view
 * shows until it is called.
 */
#pragma warning disable
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno;
using Brideno.WinForms;


namespace Brideno.Plugins
{
    public class AKC_AKSH_3VAR_Control : UserControl
    {
        /// <summary>
        /// Records the view last chosen by SwitchVCMode.
        /// </summary>
        private bool _vchMode = false;

        private IContainer components;
        public Button SelectModes_button;
        private Label ModeCaption_label;
        public Label Modes_label;
        public Button SetTransmitMode_button;
        private FlowLayoutPanel Main_flowLayoutPanel;
        private Panel Modes_panel;
        private GroupBox grpGainVCH;
        private Button SetGain_button;
        public NumericUpDown Gain_numericUpDown;

        public AKC_AKSH_3VAR_Control()
        {
            InitializeComponent();
        }



        private void Modes_Control_Load(object sender, EventArgs e)
        {

        }

        private void SelectModes_button_Click(object sender, EventArgs e)
        {
            AKC_AKSH_3VAR_ModeSelector_Form selector_form = new AKC_AKSH_3VAR_ModeSelector_Form();
            // ShowDialog blocks until the selector form is closed.
            selector_form.ShowDialog();
        }

        private void IntervalOTA_numericUpDown_ValueChanged(object sender, EventArgs e)
        {
        }



        private void SetTransmitMode_button_Click(object sender, EventArgs e)
        {
            AKC_AKSH_TransSelector_Form selector_form = new AKC_AKSH_TransSelector_Form();
            selector_form.ShowDialog();
        }
        /// <summary>
        /// Shows exactly one of the two views: true shows the gain group and hides the modes panel,
        /// false does the reverse.
        /// </summary>
        public void SwitchVCMode(bool vch)
        {

            if (vch)
            {
                _vchMode = true;
                Modes_panel.Visible = false;
                grpGainVCH.Visible = true;
            }
            else
            {
                _vchMode = false;
                Modes_panel.Visible = true;
                grpGainVCH.Visible = false;
            }
        }

        private void SetGain_button_Click(object sender, EventArgs e)
        {
            // The up-down allows whole values 0 to 3 (default minimum, Maximum 3), so the cast
            // keeps the value, e.g. 2 stays 2.
            int StdGain = (int)Gain_numericUpDown.Value;
            var cmds = AKC_AKSH_3VAR.Current.GetGainVchCmd(StdGain);
            AksAsm.Current.SendCmd(cmds);
        }

        private void Modes_label_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer components only when called from Dispose, not from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates both mode buttons disabled and the gain group hidden; SwitchVCMode changes only
        /// visibility, not Enabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.SelectModes_button = new System.Windows.Forms.Button();
            this.ModeCaption_label = new System.Windows.Forms.Label();
            this.Modes_label = new System.Windows.Forms.Label();
            this.SetTransmitMode_button = new System.Windows.Forms.Button();
            this.Main_flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.grpGainVCH = new System.Windows.Forms.GroupBox();
            this.SetGain_button = new System.Windows.Forms.Button();
            this.Gain_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Modes_panel = new System.Windows.Forms.Panel();
            this.Main_flowLayoutPanel.SuspendLayout();
            this.grpGainVCH.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Gain_numericUpDown)).BeginInit();
            this.Modes_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // SelectModes_button
            // 
            this.SelectModes_button.Enabled = false;
            this.SelectModes_button.Location = new System.Drawing.Point(3, 32);
            this.SelectModes_button.Name = "SelectModes_button";
            this.SelectModes_button.Size = new System.Drawing.Size(160, 23);
            this.SelectModes_button.TabIndex = 0;
            this.SelectModes_button.Text = "";
            this.SelectModes_button.UseVisualStyleBackColor = true;
            this.SelectModes_button.Click += new System.EventHandler(this.SelectModes_button_Click);
            // 
            // ModeCaption_label
            // 
            this.ModeCaption_label.AutoSize = true;
            this.ModeCaption_label.Location = new System.Drawing.Point(3, 58);
            this.ModeCaption_label.Name = "ModeCaption_label";
            this.ModeCaption_label.Size = new System.Drawing.Size(60, 13);
            this.ModeCaption_label.TabIndex = 1;
            this.ModeCaption_label.Text = "";
            // 
            // Modes_label
            // 
            this.Modes_label.AutoSize = true;
            this.Modes_label.Location = new System.Drawing.Point(3, 71);
            this.Modes_label.Name = "Modes_label";
            this.Modes_label.Size = new System.Drawing.Size(13, 13);
            this.Modes_label.TabIndex = 2;
            this.Modes_label.Text = "";
            // 
            // SetTransmitMode_button
            // 
            this.SetTransmitMode_button.Enabled = false;
            this.SetTransmitMode_button.Location = new System.Drawing.Point(3, 3);
            this.SetTransmitMode_button.Name = "SetTransmitMode_button";
            this.SetTransmitMode_button.Size = new System.Drawing.Size(160, 23);
            this.SetTransmitMode_button.TabIndex = 3;
            this.SetTransmitMode_button.Text = "";
            this.SetTransmitMode_button.UseVisualStyleBackColor = true;
            this.SetTransmitMode_button.Click += new System.EventHandler(this.SetTransmitMode_button_Click);
            // 
            // Main_flowLayoutPanel
            // 
            this.Main_flowLayoutPanel.Controls.Add(this.grpGainVCH);
            this.Main_flowLayoutPanel.Controls.Add(this.Modes_panel);
            this.Main_flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.Main_flowLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this.Main_flowLayoutPanel.Name = "Main_flowLayoutPanel";
            this.Main_flowLayoutPanel.Size = new System.Drawing.Size(220, 217);
            this.Main_flowLayoutPanel.TabIndex = 5;
            this.Main_flowLayoutPanel.WrapContents = false;
            this.Main_flowLayoutPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.Modes_label_Paint);
            // 
            // grpGainVCH
            // 
            this.grpGainVCH.Controls.Add(this.SetGain_button);
            this.grpGainVCH.Controls.Add(this.Gain_numericUpDown);
            this.grpGainVCH.Location = new System.Drawing.Point(3, 3);
            this.grpGainVCH.Name = "grpGainVCH";
            this.grpGainVCH.Size = new System.Drawing.Size(153, 48);
            this.grpGainVCH.TabIndex = 6;
            this.grpGainVCH.TabStop = false;
            this.grpGainVCH.Text = "";
            this.grpGainVCH.Visible = false;
            // 
            // SetGain_button
            // 
            this.SetGain_button.Location = new System.Drawing.Point(72, 16);
            this.SetGain_button.Name = "SetGain_button";
            this.SetGain_button.Size = new System.Drawing.Size(75, 23);
            this.SetGain_button.TabIndex = 1;
            this.SetGain_button.Text = "";
            this.SetGain_button.UseVisualStyleBackColor = true;
            this.SetGain_button.Click += new System.EventHandler(this.SetGain_button_Click);
            // 
            // Gain_numericUpDown
            // 
            this.Gain_numericUpDown.Location = new System.Drawing.Point(6, 19);
            this.Gain_numericUpDown.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
            this.Gain_numericUpDown.Name = "Gain_numericUpDown";
            this.Gain_numericUpDown.Size = new System.Drawing.Size(46, 20);
            this.Gain_numericUpDown.TabIndex = 0;
            // 
            // Modes_panel
            // 
            this.Modes_panel.Controls.Add(this.SetTransmitMode_button);
            this.Modes_panel.Controls.Add(this.Modes_label);
            this.Modes_panel.Controls.Add(this.SelectModes_button);
            this.Modes_panel.Controls.Add(this.ModeCaption_label);
            this.Modes_panel.Location = new System.Drawing.Point(3, 57);
            this.Modes_panel.Name = "Modes_panel";
            this.Modes_panel.Size = new System.Drawing.Size(211, 131);
            this.Modes_panel.TabIndex = 6;
            // 
            // AKC_AKSH_3VAR_Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.Main_flowLayoutPanel);
            this.Name = "AKC_AKSH_3VAR_Control";
            this.Size = new System.Drawing.Size(226, 232);
            this.Tag = "";
            this.Load += new System.EventHandler(this.Modes_Control_Load);
            this.Main_flowLayoutPanel.ResumeLayout(false);
            this.grpGainVCH.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Gain_numericUpDown)).EndInit();
            this.Modes_panel.ResumeLayout(false);
            this.Modes_panel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
#pragma warning restore
