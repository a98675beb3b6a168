/*
 * Displays a device's wave configuration and work modes and lets the user edit them. SetState
 * stores the supplied objects, enables each settings button only when its data is present, and
 * fills the status labels. Each button opens a dialog seeded with the stored data. On OK, the
 * edited data becomes an int array command sent through AksAsm.Current, and the status label then
 * returns to its placeholder text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class AKC_MAK_100CK_Control : UserControl
    {
        /// <summary>
        /// These hold the last values passed to SetState; the click handlers read them and do
        /// nothing while they are null.
        /// </summary>
        AKC_MAK_100CK_WavesCfg _cfg;
        AKC_MAK_100CK_WorkMode[] _modes;

        private IContainer components;
        private GroupBox grpWave;
        private Button btnWaveSettings;
        private GroupBox grpMode;
        private Button btnModeSettings;
        private Label lblWaveStatus;
        private Label lblModeStatus;

        public AKC_MAK_100CK_Control()
        {
            InitializeComponent();
        }

        // חיצוני: מקבלים סטטוס ומעדכנים UI
        public void SetState(AKC_MAK_100CK_WavesCfg cfg, AKC_MAK_100CK_WorkMode[] modes)
        {
            _cfg = cfg;
            _modes = modes;

            btnWaveSettings.Enabled = cfg != null;
            btnModeSettings.Enabled = modes != null;

            if (cfg != null)
            {
                lblWaveStatus.Text = cfg.ToString();
            }
            else
            {
                lblWaveStatus.Text = "לא זמין";
            }

            if (modes != null)
            {
                var s = "";
                // Each mode's formatted text is appended in array order; an empty array leaves the
                // label empty.
                for (int i = 0; i < modes.Length; i++)
                {
                    var m = modes[i];
                    s += string.Format("מצב: {0}", m);
                }
                lblModeStatus.Text = s;
            }
            else
            {
                lblModeStatus.Text = "לא זמין";
            }
        }

        private void BtnWaveSettings_Click(object sender, EventArgs e)
        {
            if (_cfg == null) return;
            var form = new AKC_MAK_100CK_WaveSelector_Form();
            form.SetWavesCfg(_cfg);
            if (form.ShowDialog() != DialogResult.OK) return;

            int[] cmd = form.GetWavesCfg().GetCmd();
            // When AksAsm.Current is null the command is not sent, yet the label is still reset
            // below.
            AksAsm.Current?.SendCmd(cmd);
            // The label is not filled from the edited settings; only a later SetState call refills
            // it.
            lblWaveStatus.Text = "לא זמין";
        }

        private void BtnModeSettings_Click(object sender, EventArgs e)
        {
            if (_modes == null) return;
            var form = new AKC_MAK_100CK_MODE_Form();
            form.SetModes(_modes);
            if (form.ShowDialog() != DialogResult.OK) return;

            var newModes = form.GetModes();
            var cmd = ModesToCmd(newModes);
            AksAsm.Current?.SendCmd(cmd);
            lblModeStatus.Text = "לא זמין";
        }

        private int[] ModesToCmd(AKC_MAK_100CK_WorkMode[] modes)
        {
            // כותרת: 35799, 0, 20 ואחריה בלוק פקודה לכל מצב
            var list = new List<int>();
            list.Add(35799);
            list.Add(0);
            list.Add(20);
            // The result is the three header ints followed by each mode's ToCmd block in order, so
            // two modes with four-int blocks give 3 + 4 + 4 = 11 ints, and an empty array gives
            // only the header.
            foreach (var m in modes)
                list.AddRange(m.ToCmd());
            return list.ToArray();
        }

        private void GrpMode_Enter(object sender, EventArgs e)
        {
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
            grpWave = new GroupBox();
            btnWaveSettings = new Button();
            grpMode = new GroupBox();
            btnModeSettings = new Button();
            lblWaveStatus = new Label();
            lblModeStatus = new Label();
            grpWave.SuspendLayout();
            grpMode.SuspendLayout();
            SuspendLayout();
            // 
            // grpWave
            // 
            grpWave.Controls.Add(lblWaveStatus);
            grpWave.Controls.Add(btnWaveSettings);
            grpWave.Location = new Point(3, 3);
            grpWave.Name = "grpWave";
            grpWave.Size = new Size(285, 139);
            grpWave.TabIndex = 0;
            grpWave.TabStop = false;
            grpWave.Text = "גלים";
            // 
            // btnWaveSettings
            // 
            btnWaveSettings.Enabled = false;
            btnWaveSettings.Location = new Point(6, 106);
            btnWaveSettings.Name = "btnWaveSettings";
            btnWaveSettings.Size = new Size(75, 23);
            btnWaveSettings.TabIndex = 0;
            btnWaveSettings.Text = "הגדרות";
            btnWaveSettings.UseVisualStyleBackColor = true;
            btnWaveSettings.Click += new EventHandler(BtnWaveSettings_Click);
            // 
            // grpMode
            // 
            grpMode.Controls.Add(lblModeStatus);
            grpMode.Controls.Add(btnModeSettings);
            grpMode.Location = new Point(3, 148);
            grpMode.Name = "grpMode";
            grpMode.Size = new Size(285, 137);
            grpMode.TabIndex = 0;
            grpMode.TabStop = false;
            grpMode.Text = "מצבי עבודה";
            grpMode.Enter += new EventHandler(GrpMode_Enter);
            // 
            // btnModeSettings
            // 
            btnModeSettings.Enabled = false;
            btnModeSettings.Location = new Point(6, 108);
            btnModeSettings.Name = "btnModeSettings";
            btnModeSettings.Size = new Size(75, 23);
            btnModeSettings.TabIndex = 0;
            btnModeSettings.Text = "הגדרות";
            btnModeSettings.UseVisualStyleBackColor = true;
            btnModeSettings.Click += new EventHandler(BtnModeSettings_Click);
            // 
            // lblWaveStatus
            // 
            lblWaveStatus.AutoSize = true;
            lblWaveStatus.Location = new Point(6, 26);
            lblWaveStatus.Name = "lblWaveStatus";
            lblWaveStatus.Size = new Size(13, 13);
            lblWaveStatus.TabIndex = 1;
            lblWaveStatus.Text = "לא זמין";
            // 
            // lblModeStatus
            // 
            lblModeStatus.AutoSize = true;
            lblModeStatus.Location = new Point(6, 27);
            lblModeStatus.Name = "lblModeStatus";
            lblModeStatus.Size = new Size(13, 13);
            lblModeStatus.TabIndex = 1;
            lblModeStatus.Text = "לא זמין";
            // 
            // AKC_MAK_100CK_Control
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(grpMode);
            Controls.Add(grpWave);
            Name = "AKC_MAK_100CK_Control";
            Size = new Size(297, 299);
            grpWave.ResumeLayout(false);
            grpWave.PerformLayout();
            grpMode.ResumeLayout(false);
            grpMode.PerformLayout();
            ResumeLayout(false);
        }
    }
}
