/*
 * A WinForms user control that shows and sets two gain values, Ku and AcDelta, on the connected
 * registrator. SetData turns incoming frames into the two numeric boxes and the AKgc and Auto Ku
 * check boxes, and doNotSetKorr is raised while it does so. User edits then go through
 * ApplyAkSettings or the Auto Ku handler, which send RegCommand strings to Registrator.Current.
 * Each send stamps lastCommandSentTime, so SetData ignores frames for one second, and the control
 * stays disabled until SetData accepts a reading again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins.Lannolix2Auto
{
    public class LannolixAkGainControl : UserControl, ILannolixAkGainControl
    {
        private const string HexFormat = "";
        private const string KuCommandFormat = "";
        private const string TwoKuCommandFormat = "";
        private const string ResetAkGainCommand = "";
        private const string AutoKuPrefix = "";

        System.ComponentModel.IContainer components;
        GroupBox gbCorrUV;
        Panel pnlUV;
        Label lblAKDelta;
        Label lblKoefKu;
        NumericUpDown nudLannolix2AcDelta;
        NumericUpDown nudLannolix2KKu;
        CheckBox ckbLannolix2AcOnOff;
        CheckBox ckbLannolix2AutoKu;

        /// <summary>
        /// Whether the device takes the combined Ku/AcDelta command; it also decides whether the
        /// AKgc check box is shown.
        /// </summary>
        bool twoKuSupported;

        Lannolix2AutoStatus plugin;

        /// <summary>
        /// -1 means no value received since the last send; ApplyAkSettings resets both to -1.
        /// </summary>
        int lastReceivedKu = -1, lastReceivedAcDelta = -1;
        /// <summary>
        /// While true, ApplyAkSettings returns at once, so values written by SetData or the
        /// designer are not sent back to the device; it starts true and Load clears it.
        /// </summary>
        bool doNotSetKorr = true;

        DateTime lastCommandSentTime;

        /// <summary>
        /// Leaves plugin null; Init can supply it afterwards on the already built controls.
        /// </summary>
        public LannolixAkGainControl() : this(null, false)
        {
        }

        public void Init(Lannolix2AutoStatus plugin, bool twoKuSupported)
        {
            this.twoKuSupported = twoKuSupported;
            ckbLannolix2AcOnOff.Visible = twoKuSupported;
            this.plugin = plugin;
        }

        public LannolixAkGainControl(Lannolix2AutoStatus plugin, bool twoKuSupported)
        {
            // Stamping the time here makes SetData ignore frames for the first second after
            // construction.
            lastCommandSentTime = DateTime.Now;
            InitializeComponent();
            this.twoKuSupported = twoKuSupported;
            ckbLannolix2AcOnOff.Visible = twoKuSupported;
            this.Enabled = false;
            this.plugin = plugin;
        }

        private bool AkGainOn
        {
            get { return ckbLannolix2AcOnOff.Checked; }
        }

        private bool AutoKuOn
        {
            get { return ckbLannolix2AutoKu.Checked; }
        }

        public void SetData(Brideno.RegData rd, Brideno.RegistredData data)
        {
            // Drops frames during the one second after a command, so stale readings do not
            // overwrite values just sent.
            if ((DateTime.Now - lastCommandSentTime).TotalSeconds < 1.0)
                return;

            if (data.Chanels.ContainsKey("UsingAcDelta") && data.Chanels.ContainsKey("DeviceCode") && data.Chanels.ContainsKey("AcDelta") && data.Chanels.ContainsKey("Ku") && data.Chanels.ContainsKey("AutoKu"))
            {
                int ku = (int)data.Chanels["Ku"];
                int acDelta = (int)data.Chanels["AcDelta"];
                int autoKu = (int)data.Chanels["AutoKu"];

                bool useAutoKu = autoKu == 3 || autoKu == 7;

                // The frame is from this device only when UsingAcDelta == 176 and DeviceCode == 160.
                bool isOwnDevice = (int)data.Chanels["UsingAcDelta"] == 176 && (int)data.Chanels["DeviceCode"] == 160;
                // The high byte of DataB[16] picks the AKgc mode, e.g. 0xFE05 >> 8 = 0xFE = 254
                // gives true.
                bool isAKgc = rd.DataB[16] >> 8 == 254;
                bool enable = false;

                if (isOwnDevice)
                {
                    // In AKgc mode the Ku channel says which value the AcDelta channel carries: 0
                    // fills lastReceivedKu, 1 fills lastReceivedAcDelta; other Ku values store
                    // nothing.
                    if (isAKgc)
                    {
                        if (ku == 0)
                            this.lastReceivedKu = acDelta;
                        if (ku == 1)
                            this.lastReceivedAcDelta = acDelta;
                    }
                    else
                        this.lastReceivedKu = acDelta;

                    this.doNotSetKorr = true;

                    // Both halves must have arrived before the boxes are filled and the control is
                    // enabled.
                    if (isAKgc && twoKuSupported && lastReceivedKu != -1 && lastReceivedAcDelta != -1)
                    {
                        UIUtils.SetValue(nudLannolix2KKu, lastReceivedKu);
                        UIUtils.SetValue(nudLannolix2AcDelta, lastReceivedAcDelta);
                        enable = true;
                    }

                    if (!isAKgc && lastReceivedKu != -1)
                    {
                        UIUtils.SetValue(nudLannolix2KKu, lastReceivedKu);
                        enable = true;
                    }

                    pnlUV.Visible = lblKoefKu.Visible = isAKgc;

                    bool acChanged = this.ckbLannolix2AcOnOff.Checked != isAKgc;
                    ckbLannolix2AcOnOff.Checked = isAKgc;
                    if (acChanged)
                        UpdateAcousticWaves();

                    // The Auto Ku box follows the device only outside AKgc mode. Its handler does
                    // not check doNotSetKorr, so a change here sends a Ku command.
                    if (this.ckbLannolix2AutoKu.Checked != useAutoKu && !isAKgc)
                        ckbLannolix2AutoKu.Checked = useAutoKu;

                    this.doNotSetKorr = false;
                }

                // A frame from another device, or an incomplete pair, leaves enable false and
                // disables the control.
                this.Enabled = enable;
            }
        }

        void ApplyAkSettings()
        {
            if (!Brideno.Registrator.CurrentConnected || doNotSetKorr)
                return;

            // Disabling blocks further edits until SetData re-enables the control after the quiet
            // second.
            this.Enabled = false;

            int KU = (int)nudLannolix2KKu.Value;
            string kuHex = KU.ToString(HexFormat);
            int acDelta = (int)nudLannolix2AcDelta.Value;
            string acDeltaHex = acDelta.ToString(HexFormat);

            if (twoKuSupported)
            {
                Brideno.RegCommand cmd;
                if (AkGainOn)
                    cmd = new Brideno.RegCommand(string.Format(TwoKuCommandFormat, kuHex, acDeltaHex));
                else
                    cmd = new Brideno.RegCommand(ResetAkGainCommand);
                Brideno.Registrator.Current.PerformComand(cmd, null);
            }

            // Outside AKgc the plain Ku command follows, 500 ms after any combined command. The
            // sleep blocks the calling thread.
            if (!AkGainOn)
            {
                if (AutoKuOn)
                    kuHex = AutoKuPrefix + (KU | 48).ToString(HexFormat);
                Thread.Sleep(500);
                Brideno.Registrator.Current.PerformComand(new Brideno.RegCommand(string.Format(KuCommandFormat, kuHex)), null);
            }

            UpdateAcousticWaves();
            lastCommandSentTime = DateTime.Now;
            // Forces SetData to wait for fresh readings of both values before it re-enables the
            // control.
            lastReceivedAcDelta = lastReceivedKu = -1;
        }

        /// <summary>
        /// Waves 2 and 3 of the active acoustic window follow the AKgc state; nothing happens when
        /// no acoustic window is open.
        /// </summary>
        void UpdateAcousticWaves()
        {
            IAcousticViewWindow view = GlobalUI.ActiveAcousticWindow;
            if (view != null)
            {
                view.SetWaveOnOff(2, AkGainOn);
                view.SetWaveOnOff(3, AkGainOn);
            }
        }

        void LannolixAcDeltaValueChanged(object sender, EventArgs e)
        {
            ApplyAkSettings();
        }

        void LannolixKU_OnOffCheckedChanged(object sender, EventArgs e)
        {
            pnlUV.Visible = lblKoefKu.Visible = AkGainOn;
            // When AKgc turns on with AcDelta still 0, AcDelta starts from the current Ku.
            if (AkGainOn && nudLannolix2AcDelta.Value == 0)
                nudLannolix2AcDelta.Value = nudLannolix2KKu.Value;
            ApplyAkSettings();
            // AKgc and Auto Ku exclude each other: each check box disables the other while it is
            // checked.
            ckbLannolix2AutoKu.Enabled = !ckbLannolix2AcOnOff.Checked;
        }

        void LannolixKU_OnOffParentChanged(object sender, EventArgs e)
        {
            // Keeps the wave state in line with AKgc when the control is placed into a new parent.
            UpdateAcousticWaves();
        }

        void LannolixAkGainControl_Load(object sender, EventArgs e)
        {
            doNotSetKorr = false;
        }

        void ckbLannolix2AutoKu_CheckedChanged(object sender, EventArgs e)
        {
            // There is no connection or doNotSetKorr check here, unlike ApplyAkSettings.
            this.Enabled = false;
            ckbLannolix2AcOnOff.Enabled = !ckbLannolix2AutoKu.Checked;
            int KU = (int)nudLannolix2KKu.Value;
            Brideno.RegCommand cmd;
            if (ckbLannolix2AutoKu.Checked)
            {
                if (ckbLannolix2AcOnOff.Checked)
                {
                    // Unchecking AKgc runs its own handler, which may send its own command, so the
                    // Ku command waits 500 ms after it.
                    ckbLannolix2AcOnOff.Checked = false;
                    Thread.Sleep(500);
                }
                cmd = new Brideno.RegCommand(string.Format(KuCommandFormat, AutoKuPrefix + (KU | 48).ToString(HexFormat)));
            }
            else
                cmd = new Brideno.RegCommand(string.Format(KuCommandFormat, KU.ToString(HexFormat)));
            Brideno.Registrator.Current.PerformComand(cmd, null);

            if (plugin != null)
                plugin.SetAcDelta(ckbLannolix2AutoKu.Checked ? 4 : 2);
            UpdateAcousticWaves();
            lastCommandSentTime = DateTime.Now;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both numeric boxes allow 0..7 and share LannolixAcDeltaValueChanged, so editing either
        /// one resends both values.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbCorrUV = new System.Windows.Forms.GroupBox();
            this.pnlUV = new System.Windows.Forms.Panel();
            this.lblAKDelta = new System.Windows.Forms.Label();
            this.nudLannolix2AcDelta = new System.Windows.Forms.NumericUpDown();
            this.lblKoefKu = new System.Windows.Forms.Label();
            this.ckbLannolix2AcOnOff = new System.Windows.Forms.CheckBox();
            this.nudLannolix2KKu = new System.Windows.Forms.NumericUpDown();
            this.ckbLannolix2AutoKu = new System.Windows.Forms.CheckBox();
            this.gbCorrUV.SuspendLayout();
            this.pnlUV.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLannolix2AcDelta)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLannolix2KKu)).BeginInit();
            this.SuspendLayout();
            // 
            // gbCorrUV
            // 
            this.gbCorrUV.Controls.Add(this.pnlUV);
            this.gbCorrUV.Controls.Add(this.lblKoefKu);
            this.gbCorrUV.Controls.Add(this.ckbLannolix2AcOnOff);
            this.gbCorrUV.Controls.Add(this.nudLannolix2KKu);
            this.gbCorrUV.Location = new System.Drawing.Point(3, 6);
            this.gbCorrUV.Name = "gbCorrUV";
            this.gbCorrUV.Size = new System.Drawing.Size(274, 56);
            this.gbCorrUV.TabIndex = 24;
            this.gbCorrUV.TabStop = false;
            this.gbCorrUV.Text = "";
            // 
            // pnlUV
            // 
            this.pnlUV.Controls.Add(this.lblAKDelta);
            this.pnlUV.Controls.Add(this.nudLannolix2AcDelta);
            this.pnlUV.Location = new System.Drawing.Point(156, 16);
            this.pnlUV.Name = "pnlUV";
            this.pnlUV.Size = new System.Drawing.Size(112, 34);
            this.pnlUV.TabIndex = 1;
            this.pnlUV.Visible = false;
            // 
            // lblAKDelta
            // 
            this.lblAKDelta.AutoSize = true;
            this.lblAKDelta.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblAKDelta.Location = new System.Drawing.Point(15, 9);
            this.lblAKDelta.Name = "lblAKDelta";
            this.lblAKDelta.Size = new System.Drawing.Size(43, 13);
            this.lblAKDelta.TabIndex = 1;
            this.lblAKDelta.Text = "AG_delta";
            // 
            // nudLannolix2AcDelta
            // 
            this.nudLannolix2AcDelta.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.nudLannolix2AcDelta.Location = new System.Drawing.Point(64, 5);
            this.nudLannolix2AcDelta.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.nudLannolix2AcDelta.Name = "nudLannolix2AcDelta";
            this.nudLannolix2AcDelta.Size = new System.Drawing.Size(45, 26);
            this.nudLannolix2AcDelta.TabIndex = 0;
            this.nudLannolix2AcDelta.ValueChanged += new System.EventHandler(this.LannolixAcDeltaValueChanged);
            // 
            // lblKoefKu
            // 
            this.lblKoefKu.AutoSize = true;
            this.lblKoefKu.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblKoefKu.Location = new System.Drawing.Point(55, 25);
            this.lblKoefKu.Name = "lblKoefKu";
            this.lblKoefKu.Size = new System.Drawing.Size(43, 13);
            this.lblKoefKu.TabIndex = 1;
            this.lblKoefKu.Text = "Ku_koef";
            this.lblKoefKu.Visible = false;
            // 
            // ckbLannolix2AcOnOff
            // 
            this.ckbLannolix2AcOnOff.AutoSize = true;
            this.ckbLannolix2AcOnOff.Location = new System.Drawing.Point(6, 25);
            this.ckbLannolix2AcOnOff.Name = "ckbLannolix2AcOnOff";
            this.ckbLannolix2AcOnOff.Size = new System.Drawing.Size(50, 17);
            this.ckbLannolix2AcOnOff.TabIndex = 0;
            this.ckbLannolix2AcOnOff.Text = "AKgc";
            this.ckbLannolix2AcOnOff.UseVisualStyleBackColor = true;
            this.ckbLannolix2AcOnOff.CheckedChanged += new System.EventHandler(this.LannolixKU_OnOffCheckedChanged);
            // 
            // nudLannolix2KKu
            // 
            this.nudLannolix2KKu.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.nudLannolix2KKu.Location = new System.Drawing.Point(105, 21);
            this.nudLannolix2KKu.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.nudLannolix2KKu.Name = "nudLannolix2KKu";
            this.nudLannolix2KKu.Size = new System.Drawing.Size(45, 26);
            this.nudLannolix2KKu.TabIndex = 0;
            this.nudLannolix2KKu.ValueChanged += new System.EventHandler(this.LannolixAcDeltaValueChanged);
            // 
            // ckbLannolix2AutoKu
            // 
            this.ckbLannolix2AutoKu.AutoSize = true;
            this.ckbLannolix2AutoKu.Location = new System.Drawing.Point(306, 36);
            this.ckbLannolix2AutoKu.Name = "ckbLannolix2AutoKu";
            this.ckbLannolix2AutoKu.Size = new System.Drawing.Size(87, 17);
            this.ckbLannolix2AutoKu.TabIndex = 25;
            this.ckbLannolix2AutoKu.Text = "Auto Ku";
            this.ckbLannolix2AutoKu.UseVisualStyleBackColor = true;
            this.ckbLannolix2AutoKu.CheckedChanged += new System.EventHandler(this.ckbLannolix2AutoKu_CheckedChanged);
            // 
            // LannolixAkGainControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckbLannolix2AutoKu);
            this.Controls.Add(this.gbCorrUV);
            this.Name = "LannolixAkGainControl";
            this.Size = new System.Drawing.Size(399, 65);
            this.Load += new System.EventHandler(this.LannolixAkGainControl_Load);
            this.ParentChanged += new System.EventHandler(this.LannolixKU_OnOffParentChanged);
            this.gbCorrUV.ResumeLayout(false);
            this.gbCorrUV.PerformLayout();
            this.pnlUV.ResumeLayout(false);
            this.pnlUV.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLannolix2AcDelta)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLannolix2KKu)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
