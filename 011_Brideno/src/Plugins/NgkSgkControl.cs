using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    public class NgkSgkControl : UserControl
    {
        private NGK_SGK_Config Cfg;
        private bool RegingNgk;
        private IContainer components = null;
        private GroupBox gbxSgkData;
        private Label lblSgkName;
        private Label lblSgkCmd;
        private NumericUpDown nudSgkCmd;
        private NumericUpDown nudSgkAdr;
        private Button btnZeroingEnergySgk;
        private NumericUpDown nudSgkEnergy;
        private GroupBox gbxNgkData;
        private Label lblNgkEnergy;
        private Label lblNgkValue;
        private Label lblNgkCmd;
        private Label lblNgkAdr;
        private Button btnZeroingEnergyNgk;
        private GroupBox gbxNgkState;
        private ProgressBar pbMooveTime;

        public NgkSgkControl(NGK_SGK_Config cfg)
        {
            this.components = (IContainer)null;
            this.InitializeComponent();
            this.Cfg = cfg;
            // Both groups start hidden until SetData receives a session state.
            this.HideSgk();
            try
            {
                // Maximum is set before Value, because a Value above Maximum throws. Any exception
                // is swallowed, so the controls keep their designer defaults.
                this.nudSgkAdr.Maximum = Math.Max(this.nudSgkAdr.Maximum, this.Cfg.SgkAdr);
                this.nudSgkAdr.Value = this.Cfg.SgkAdr;
                this.nudSgkCmd.Maximum = Math.Max(this.nudSgkCmd.Maximum, this.Cfg.SgkCmd);
                this.nudSgkCmd.Value = this.Cfg.SgkCmd;
                this.nudSgkEnergy.Value = 12000M;
            }
            catch
            {
            }
            this.RegingNgk = false;
            this.pbMooveTime.Style = ProgressBarStyle.Continuous;
        }

        public void HideSgk()
        {
            this.gbxSgkData.Visible = false;
            this.gbxNgkState.Visible = false;
        }

        public string GetErrStr(int code)
        {
            switch (code)
            {
                case 0:
                    return AppText.ErrorNone;
                case -21997:
                    return AppText.Error_21997;
                case -21996:
                    return AppText.Error_21996;
                case -21995:
                    return AppText.Error_21995;
                case -21994:
                    return AppText.Error_21994;
                case -21993:
                    return AppText.Error_21993;
                case -21992:
                    return AppText.Error_21992;
                case -21991:
                    return AppText.Error_21991;
                case -21990:
                    return AppText.Error_21990;
                case -21989:
                    return AppText.Error_21989;
                case -21988:
                    return AppText.Error_21988;
                default:
                    return AppText.ErrorUnknown;
            }
        }

        public Color GetErrColor(int code)
        {
            // Codes -21994 to -21996 count as acceptable states and show green like 0; every other
            // code, known or unknown, shows red.
            return code == 0 || code == -21994 || code == -21995 || code == -21996 ? Color.LimeGreen : Color.Red;
        }

        public void SetData(RegData rd)
        {
            // Called from the polling thread; the call is marshalled onto the UI thread before any
            // control is touched.
            if (this.InvokeRequired)
            {
                this.Invoke(new NgkSgkControl.SetDataDelegate(this.SetData), new object[1]
                {
                    rd
                });
            }
            else
            {
                this.gbxNgkState.Visible = true;
#if ORIGINAL_API // GEK sessions in RegData: an API nothing here holds
                // The SGK group is shown only when sessions 2 and 3 both have message type 2;
                // otherwise the energy box is reset to 0 so a stale reading is not left on screen.
                if (((GekSession)rd.sessions[2]).MessageType == 2 && ((GekSession)rd.sessions[3]).MessageType == 2)
                {
                    this.gbxSgkData.Visible = true;
                    this.nudSgkCmd.Value = ((GekSession)rd.sessions[3]).GekRxMessage.AckInRyle;
                    // The received value is scaled by 60 before display; a result above the
                    // control's Maximum of 100000 is clamped, because the Value setter throws above it.
                    this.nudSgkEnergy.Value = Math.Min(((GekSession)rd.sessions[3]).GekRxMessage.NgkRealEnergy * 60.0M, this.nudSgkEnergy.Maximum);
                }
                else
                {
                    this.gbxSgkData.Visible = false;
                    this.nudSgkEnergy.Value = 0M;
                }
                // NGK is only ever switched on here and never hidden again, so it stays visible
                // after its session stops reporting type 2.
                if (((GekSession)rd.sessions[5]).MessageType != 2)
                    return;
                this.lblNgkEnergy.Text = AppText.NGK008_Connected;
                this.lblNgkEnergy.ForeColor = Color.LimeGreen;
                this.gbxNgkData.Visible = true;
#endif
            }
        }

        private void btnZeroingEnergySgk_Click(object sender, EventArgs e)
        {
            // The byte casts cannot overflow because both boxes have a designer Maximum of 255.
            this.Cfg.NgkEnergy = (byte)this.nudSgkCmd.Value;
            this.Cfg.SetNgkEnergy();
            this.Cfg.SgkEnergy = (byte)this.nudSgkAdr.Value;
            this.Cfg.SetSgkEnergy();
        }

        public void OnCounter(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new NgkSgkControl.OnCounterDelegate(this.OnCounter), new object[2]
                {
                    sender,
                    e
                });
            }
            else
            {
                // Percent of the offline interval used, with the interval taken as minutes and the
                // accumulated time as seconds: 90 s of a 3-minute interval gives 90*100/180 = 50.
                // A zero OfflineInterval throws DivideByZeroException here.
                decimal usedPercent = this.Cfg.NakoplTime * 100M / (this.Cfg.OfflineInterval * 60M);
                // The time keeps accumulating past the interval, and ProgressBar.Value throws
                // above its Maximum of 100, so the result is clamped.
                if (usedPercent > 100M)
                    usedPercent = 100M;
                this.pbMooveTime.Value = (int)usedPercent;
            }
        }

        private void btnZeroingEnergyNgk_Click(object sender, EventArgs e)
        {
            this.Cfg.NakoplTime = 0M;
            // Called right away so the bar drops to zero without waiting for the next counter
            // tick.
            this.OnCounter(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gbxSgkData = new GroupBox();
            this.lblSgkName = new Label();
            this.lblSgkCmd = new Label();
            this.nudSgkCmd = new NumericUpDown();
            this.nudSgkAdr = new NumericUpDown();
            this.btnZeroingEnergySgk = new Button();
            this.nudSgkEnergy = new NumericUpDown();
            this.gbxNgkData = new GroupBox();
            this.lblNgkEnergy = new Label();
            this.lblNgkValue = new Label();
            this.lblNgkCmd = new Label();
            this.lblNgkAdr = new Label();
            this.btnZeroingEnergyNgk = new Button();
            this.gbxNgkState = new GroupBox();
            this.pbMooveTime = new ProgressBar();
            this.gbxSgkData.SuspendLayout();
            ((ISupportInitialize)this.nudSgkCmd).BeginInit();
            ((ISupportInitialize)this.nudSgkAdr).BeginInit();
            ((ISupportInitialize)this.nudSgkEnergy).BeginInit();
            this.gbxNgkData.SuspendLayout();
            this.gbxNgkState.SuspendLayout();
            this.SuspendLayout();
            this.gbxSgkData.Controls.Add((Control)this.lblSgkName);
            this.gbxSgkData.Controls.Add((Control)this.nudSgkAdr);
            this.gbxSgkData.Controls.Add((Control)this.lblSgkCmd);
            this.gbxSgkData.Controls.Add((Control)this.nudSgkCmd);
            this.gbxSgkData.Controls.Add((Control)this.nudSgkEnergy);
            this.gbxSgkData.Controls.Add((Control)this.btnZeroingEnergySgk);
            this.gbxSgkData.Location = new Point(3, 3);
            this.gbxSgkData.Name = "gbxSgkData";
            this.gbxSgkData.Size = new Size(300, 110);
            this.gbxSgkData.TabIndex = 0;
            this.gbxSgkData.TabStop = false;
            this.gbxSgkData.Text = "SGK";
            this.lblSgkName.AutoSize = true;
            this.lblSgkName.Location = new Point(6, 20);
            this.lblSgkName.Name = "lblSgkName";
            this.lblSgkName.Size = new Size(45, 13);
            this.lblSgkName.TabIndex = 0;
            this.lblSgkName.Text = "Address";
            this.nudSgkAdr.Location = new Point(100, 18);
            this.nudSgkAdr.Maximum = new decimal(255);
            this.nudSgkAdr.Name = "nudSgkAdr";
            this.nudSgkAdr.Size = new Size(80, 20);
            this.nudSgkAdr.TabIndex = 1;
            this.lblSgkCmd.AutoSize = true;
            this.lblSgkCmd.Location = new Point(6, 48);
            this.lblSgkCmd.Name = "lblSgkCmd";
            this.lblSgkCmd.Size = new Size(54, 13);
            this.lblSgkCmd.TabIndex = 2;
            this.lblSgkCmd.Text = "Command";
            this.nudSgkCmd.Location = new Point(100, 46);
            this.nudSgkCmd.Maximum = new decimal(255);
            this.nudSgkCmd.Name = "nudSgkCmd";
            this.nudSgkCmd.Size = new Size(80, 20);
            this.nudSgkCmd.TabIndex = 3;
            this.nudSgkEnergy.Location = new Point(100, 74);
            this.nudSgkEnergy.Maximum = new decimal(100000);
            this.nudSgkEnergy.Name = "nudSgkEnergy";
            this.nudSgkEnergy.ReadOnly = true;
            this.nudSgkEnergy.Size = new Size(80, 20);
            this.nudSgkEnergy.TabIndex = 4;
            this.btnZeroingEnergySgk.Location = new Point(190, 72);
            this.btnZeroingEnergySgk.Name = "btnZeroingEnergySgk";
            this.btnZeroingEnergySgk.Size = new Size(100, 23);
            this.btnZeroingEnergySgk.TabIndex = 5;
            this.btnZeroingEnergySgk.Text = "Set energy";
            this.btnZeroingEnergySgk.UseVisualStyleBackColor = true;
            this.btnZeroingEnergySgk.Click += new EventHandler(this.btnZeroingEnergySgk_Click);
            this.gbxNgkData.Controls.Add((Control)this.lblNgkAdr);
            this.gbxNgkData.Controls.Add((Control)this.lblNgkCmd);
            this.gbxNgkData.Controls.Add((Control)this.lblNgkEnergy);
            this.gbxNgkData.Controls.Add((Control)this.lblNgkValue);
            this.gbxNgkData.Controls.Add((Control)this.btnZeroingEnergyNgk);
            this.gbxNgkData.Location = new Point(3, 116);
            this.gbxNgkData.Name = "gbxNgkData";
            this.gbxNgkData.Size = new Size(300, 110);
            this.gbxNgkData.TabIndex = 1;
            this.gbxNgkData.TabStop = false;
            this.gbxNgkData.Text = "NGK";
            this.gbxNgkData.Visible = false;
            this.lblNgkAdr.AutoSize = true;
            this.lblNgkAdr.Location = new Point(6, 20);
            this.lblNgkAdr.Name = "lblNgkAdr";
            this.lblNgkAdr.Size = new Size(45, 13);
            this.lblNgkAdr.TabIndex = 0;
            this.lblNgkAdr.Text = "Address";
            this.lblNgkCmd.AutoSize = true;
            this.lblNgkCmd.Location = new Point(6, 42);
            this.lblNgkCmd.Name = "lblNgkCmd";
            this.lblNgkCmd.Size = new Size(54, 13);
            this.lblNgkCmd.TabIndex = 1;
            this.lblNgkCmd.Text = "Command";
            this.lblNgkEnergy.AutoSize = true;
            this.lblNgkEnergy.Location = new Point(6, 64);
            this.lblNgkEnergy.Name = "lblNgkEnergy";
            this.lblNgkEnergy.Size = new Size(40, 13);
            this.lblNgkEnergy.TabIndex = 2;
            this.lblNgkEnergy.Text = "Energy";
            this.lblNgkValue.AutoSize = true;
            this.lblNgkValue.Location = new Point(100, 64);
            this.lblNgkValue.Name = "lblNgkValue";
            this.lblNgkValue.Size = new Size(13, 13);
            this.lblNgkValue.TabIndex = 3;
            this.lblNgkValue.Text = "0";
            this.btnZeroingEnergyNgk.Location = new Point(190, 80);
            this.btnZeroingEnergyNgk.Name = "btnZeroingEnergyNgk";
            this.btnZeroingEnergyNgk.Size = new Size(100, 23);
            this.btnZeroingEnergyNgk.TabIndex = 4;
            this.btnZeroingEnergyNgk.Text = "Reset time";
            this.btnZeroingEnergyNgk.UseVisualStyleBackColor = true;
            this.btnZeroingEnergyNgk.Click += new EventHandler(this.btnZeroingEnergyNgk_Click);
            this.gbxNgkState.Controls.Add((Control)this.pbMooveTime);
            this.gbxNgkState.Location = new Point(3, 229);
            this.gbxNgkState.Name = "gbxNgkState";
            this.gbxNgkState.Size = new Size(300, 50);
            this.gbxNgkState.TabIndex = 2;
            this.gbxNgkState.TabStop = false;
            this.gbxNgkState.Text = "State";
            this.pbMooveTime.Location = new Point(6, 19);
            this.pbMooveTime.Name = "pbMooveTime";
            this.pbMooveTime.Size = new Size(288, 23);
            this.pbMooveTime.Style = ProgressBarStyle.Continuous;
            this.pbMooveTime.TabIndex = 0;
            this.Controls.Add((Control)this.gbxSgkData);
            this.Controls.Add((Control)this.gbxNgkData);
            this.Controls.Add((Control)this.gbxNgkState);
            this.Name = "NgkSgkControl";
            this.Size = new Size(310, 285);
            this.gbxSgkData.ResumeLayout(false);
            this.gbxSgkData.PerformLayout();
            ((ISupportInitialize)this.nudSgkCmd).EndInit();
            ((ISupportInitialize)this.nudSgkAdr).EndInit();
            ((ISupportInitialize)this.nudSgkEnergy).EndInit();
            this.gbxNgkData.ResumeLayout(false);
            this.gbxNgkData.PerformLayout();
            this.gbxNgkState.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private delegate void SetDataDelegate(RegData rd);

        private delegate void OnCounterDelegate(object sender, EventArgs e);
    }
}
