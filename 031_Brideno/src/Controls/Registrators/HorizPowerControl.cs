/*
 * Shows and drives the power supply and battery charging of the current registrator, but only when
 * that registrator is a HorizRegistrator. Callers pass each received RegData to SetData, which
 * decodes it into a HorizInfoFrame, refreshes labels, the DAC slider and button states, and
 * appends a row to the charge log while one is open. User actions send commands straight to Horiz.
 * After most commands StartSuspendUpdate makes SetData skip the next two frames, so readings taken
 * before the command cannot overwrite what was just set. StartCharge runs a long blocking sequence
 * on the UI thread, and the exchange is suspended while it runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using Brideno.Registrators.Horiz;
using System.Collections.Generic;
using Brideno.Dialogs;

namespace Brideno.Controls.Registrators
{
    /// <summary>
    /// Это предназначен для управления зарядом и разрядом элементов питания, подключенных к регистратору
    /// </summary>
    public class HorizPowerControl : UserControl
    {
        /// <summary>
        /// Null whenever the current registrator is absent or of another type, because the as cast
        /// yields null; most handlers check for this before sending anything.
        /// </summary>
        public HorizRegistrator Horiz 
        {
            get { return Registrator.Current as HorizRegistrator; }
        }
        /// <summary>
        /// Set to true while SetData writes device readings into controls, so
        /// DAC_trackBar_ValueChanged does not send a reported DAC value back to the device as a new
        /// command.
        /// </summary>
        private bool SuspendComands = true;
        /// <summary>
        /// Countdown of incoming frames for SetData to ignore. It is decremented on every SetData
        /// call, so it goes below zero when no suspension is pending.
        /// </summary>
        private int SuspendUpdate = 0;
        /// <summary>
        /// Last measured output voltage from SetData. Power-on and charge start use it to choose
        /// their initial DAC value.
        /// </summary>
        private decimal LastU = 0;

        private bool _ChargeOn;
        /// <summary>
        /// While charging, the voltage group and the battery type list are locked, and only the
        /// stop buttons are enabled.
        /// </summary>
        private bool ChargeOn
        {
            get { return _ChargeOn; }
            set 
            {
                _ChargeOn = value;
                TurnOffCharge_button.Enabled = _ChargeOn;
                TurnOnCharge_button.Enabled = !_ChargeOn;


                Power_groupBox.Enabled = !_ChargeOn;
                TurnOffDischarge_button.Enabled = _ChargeOn;

                BattType_comboBox.Enabled = !_ChargeOn;
            }
        }
        private bool _PowerOn;
        /// <summary>
        /// Keeps the "power on" banner and the on/off buttons consistent with the last known power
        /// state.
        /// </summary>
        private bool PowerOn 
        {
            get { return _PowerOn; }
            set
            {
                _PowerOn = value;
                PowerOn_label.Visible = _PowerOn; 
                PowerOn_button.Enabled = !_PowerOn;
                PowerOff_button.Enabled = _PowerOn; 
            }
        }
        /// <summary>
        /// Path of the open CSV charge log; null means logging is off, and AddChargeLOGData writes
        /// nothing.
        /// </summary>
        private string ChargeLOGFile;
        /// <summary>
        /// Reference point for the seconds column of the log. StartChargeLOG resets it.
        /// </summary>
        private DateTime ChargeLOGStartTime = DateTime.Now;

        /// <summary>
        /// The control stays disabled until the first SetData call sets Enabled back to true, which
        /// signals that live data has arrived.
        /// </summary>
        public HorizPowerControl()
        {
           
            InitializeComponent();
            if (Horiz != null)
            {
                BattType_comboBox.Items.Clear();
                BattType_comboBox.Items.AddRange(HorizChargeModes.GetModes().Modes.ToArray());
                // Selecting index 0 raises SelectedIndexChanged, which already sends that charge
                // mode to the registrator. This assumes GetModes returns at least one mode.
                BattType_comboBox.SelectedIndex = 0;
            }

            SuspendComands = false;
            Enabled = false;
            ResetOnNewModule();
        }
        #region ***     Ручное управление выходным напряжением   ***
        /// <summary>
        /// Changes the slider by one step within its range; the resulting ValueChanged event sends
        /// the new DAC value.
        /// </summary>
        private void DacUp_button_Click(object sender, EventArgs e)
        {
            if (DAC_trackBar.Value < DAC_trackBar.Maximum)
            {
                DAC_trackBar.Value++;
            }
        }
        private void DacDown_button_Click(object sender, EventArgs e)
        {
            if (DAC_trackBar.Value > 0)
            {
                DAC_trackBar.Value--;
            }
        }
        /// <summary>
        /// Updates only the label; the device command comes from ValueChanged, which also fires for
        /// changes made in code.
        /// </summary>
        private void DAC_trackBar_Scroll(object sender, EventArgs e)
        {
            DacVal_label.Text = DAC_trackBar.Value.ToString();
        }
        private void DAC_trackBar_ValueChanged(object sender, EventArgs e)
        {
            DacVal_label.Text = DAC_trackBar.Value.ToString();
            if (Horiz == null) return;

            if (!SuspendComands)
            {
                Horiz.Set_U((ushort)DAC_trackBar.Value);
                // Stops the next two polled frames from moving the slider back to the DAC value
                // the device reported before this command.
                StartSuspendUpdate();
            }
        }
        /// <summary>
        /// Включение питания
        /// </summary>
        public void PowerOn_button_Click(object sender, EventArgs e)
        {
            // The exchange is suspended for the whole sequence and restored in finally, even if a
            // command throws. Charge keys are switched off and link mode is set before the output
            // is raised and power is switched on.
            if (Horiz != null)
            {
                try
                {
                    Horiz.SuspendExchange = true;
                    Enabled = false;
                    PowerOn = true;
                    Horiz.RegCmd_COFF_ChargeKeys();
                    Horiz.RegCmd_CHKON_ModeLINK();
                    decimal u = LastU;
                    // Example: LastU 5 V is below 9, so u becomes 15.5 and the DAC is set for 15.5
                    // + 2 = 17.5 V; LastU 12 V gives a target of 14 V.
                    if (u < 9) { u = 15.5M; }
                    float add = u < 16 ? 2 : 2;
                    byte dac = HorizRegistrator.UToDac((float)u + add);
                    Horiz.Set_U(dac);
                    // A short pause lets the voltage setting take effect before power is switched
                    // on.
                    Thread.Sleep(15);
                    Horiz.TurnPowerON();
                    StartSuspendUpdate();
                }
                finally
                {
                    // Enabled and PowerOn are not restored here; the next SetData frame that is
                    // not skipped sets both from the device.
                    Horiz.SuspendExchange = false;
                }
            }
        }
        /// <summary>
        /// Выключение питания
        /// </summary>
        public void PowerOff_button_Click(object sender, EventArgs e)
        {
            // Power-off is sent without suspending the exchange, unlike power-on.
            if (Horiz != null)
            {
                Enabled = false;
                PowerOn = false;
                Horiz.TurnPowerOFF();
                StartSuspendUpdate();
            }
        }
        #endregion

        /// <summary>
        /// Сброс отображаемых данных на вновь подключенном модуле
        /// </summary>
        public void ResetOnNewModule()
        {
            // Also makes SetData skip the next two frames, so the placeholders shown here stay
            // visible briefly for the new module.
            StartSuspendUpdate();
            CurU_label.Text = "--";
            CurI_label.Text = "--";
            TimeLeft_label.Text = "--";
            ChargeCicles_label.Text = "--";
            ChargeCapacity_label.Text = "--";
            DisChargeCapacity_label.Text = "--";
            ChargeOn = false;
            PowerOn = false;
            Enabled = false;

            if (Horiz != null)
            {
                HorizModuleState state = Horiz.CurrentModuleState;
                // Assigning Checked raises the CheckedChanged handlers below when the value
                // changes, so these lines also send the matching commands to the registrator.
                DoDischarge_checkBox.Checked = state.IsDisChargeOn;
                FastCharge_checkBox.Checked = state.IsFastChargeOn;
                MainCharge_checkBox.Checked = state.IsMainChargeOn;
                // Items are matched by their text. If several items match, the last one wins; if
                // none match, the previous selection stays. A new selection also sends
                // SetChargeMode.
                foreach (object item in BattType_comboBox.Items)
                {
                    if (item.ToString() == state.ChargeMode.ToString())
                    {
                        BattType_comboBox.SelectedItem = item;
                    }
                }
            }
        }
        /// <summary>
        /// Заполнение контрола данными
        /// </summary>
        /// <param name="rd"></param>
        public void SetData(RegData rd)
        {
            // The finally block resets this flag even when the frame is skipped.
            SuspendComands = true;
            try
            {
                // Post-decrement: after StartSuspendUpdate sets 2, the first call sees 2 and
                // returns, the second sees 1 and returns, and the third sees 0 and runs. Skipped
                // frames are not logged either.
                if (SuspendUpdate-- > 0) return;
                HorizInfoFrame info = new HorizInfoFrame(rd);
                AddChargeLOGData(info);
                LastU = info.U;
                CurU_label.Text = info.U.ToString("0.00");
                CurI_label.Text = info.PowerOn ? info.I.ToString("0.00") : "--";
                // The range check keeps the TrackBar from throwing on a value outside 0 to
                // Maximum. Values outside that range leave the slider where it was.
                if (info.UDAC >= 0 && info.UDAC <= DAC_trackBar.Maximum)
                {
                    DAC_trackBar.Value = info.UDAC;
                }

                // The counter is in seconds and OADate is in days, hence the division by 86400.
                // Example: 3725 s gives 0.0431 days, shown as 1:02:05. Whole days are dropped from
                // the display, so 90000 s shows as 1:00:00.
                DateTime dt = DateTime.FromOADate(info.ChargeTimeCounter / 24d / 60 / 60);
                TimeLeft_label.Text = dt.ToLongTimeString();
                TimeLeft_label.Visible = info.ChargeOn || info.DischargeOn;
                ChargeStatusV3_label.Text = info.ChargeStatusV3;

                ChargeOn = info.ChargeOn;
                // Runs after the ChargeOn setter so the discharge button follows the device's
                // discharge flag, not the charge flag.
                TurnOffDischarge_button.Enabled = info.DischargeOn;
                ChargeCapacity_label.Text = info.ChargeCapacity.ToString() + " мА*ч";
                DisChargeCapacity_label.Text = info.DisChargeCapacity.ToString() + " мА*ч";

                if (Horiz.CurrentModuleState.Calibrations != null)
                {
                    ChargeCicles_label.Text = Horiz.CurrentModuleState.Calibrations.Crg_cnt.ToString();
                }
                PowerOn = info.PowerOn;

                Enabled = true;
            }
            finally
            {
                SuspendComands = false;
            }
        }
        /// <summary>
        /// Выполнить несколько циклов не читать состояние
        /// </summary>
        private void StartSuspendUpdate()
        {
            // Two frames are skipped; see the countdown in SetData.
            SuspendUpdate = 2;
        }

        /// <summary>
        /// Начать заряд
        /// </summary>
        private void StartCharge()
        {
            // The whole sequence runs on the UI thread with Thread.Sleep pauses, so the control
            // does not respond until it finishes. The indicator shows the user that work is in
            // progress.
            ActiveProgressIndicator api = new ActiveProgressIndicator("Инициализация заряда");
            try
            {
                api.PeriodMs = 5000;
                api.Show();
                Enabled = false;
                Horiz.SuspendExchange = true;
                Thread.Sleep(250);


                StartSuspendUpdate();
                Horiz.SetChargeMode(BattType_comboBox.SelectedItem as HorizChargeMode);
                // The chosen mode is first stored through SetChargeMode, then the stored
                // CurrentModuleState.ChargeMode is written to the adapter.
                Horiz.WriteChargeModeToAdap(Horiz.CurrentModuleState.ChargeMode);

                if (FastCharge_checkBox.Checked)
                {
                    Horiz.SetFastChargeON();
                }
                else
                {
                    Horiz.SetFastChargeOFF();
                }
                Thread.Sleep(250);
                
                if (MainCharge_checkBox.Checked)
                {
                    Horiz.SetMainChargeON();
                }
                else
                {
                    Horiz.SetMainChargeOFF();
                }

                Thread.Sleep(250);
                // Fast charge is sent both before and after the main charge setting, with pauses
                // in between. Charge keys are then switched off before power is set up.
                if (FastCharge_checkBox.Checked)
                {
                    Horiz.SetFastChargeON();
                }
                else
                {
                    Horiz.SetFastChargeOFF();
                }
                Horiz.RegCmd_COFF_ChargeKeys();
                Thread.Sleep(100);


                //-----   Включение питания   -----
                ushort dac = HorizRegistrator.UToDac((float)LastU);
                // Power is switched on from LastU only if it is off. When it is already on, the
                // ramp below starts from the DAC value for LastU anyway.
                if (!PowerOn)
                {
                    Horiz.Set_U(dac);
                    Thread.Sleep(15);
                    Horiz.TurnPowerON();
                    PowerOn = true;
                }
                Thread.Sleep(1000);
                // The DAC ramps up one step at a time until it reaches 230 or Get_UI reports a
                // current above 30. If the starting DAC is already 230 or more, the loop does not
                // run. Each slider assignment raises ValueChanged, which sends Set_U again and
                // restarts the skip countdown.
                for (ushort idac = dac; idac < 230; idac++)
                {
                    Horiz.Set_U(idac);
                    DAC_trackBar.Value = idac;
                    float vol = 0;
                    float amp = 0;
                    Horiz.Get_UI(ref vol, ref amp);
                    if (amp > 30) break;
                }
                Thread.Sleep(3000);

                Thread.Sleep(1000);
                // Each failed step throws, which jumps to the catch block below; the user sees the
                // message there, and the finally block still restores the control.
                if (!Horiz.RegCmd_CHKOFF_ModeCHARGE()) throw new Exception("Не удалось перейти в режим непрерывной связи");
                Thread.Sleep(100);
                // Up to four attempts (i = 0 to 3) to set a zero DAC with power on, each checked
                // by reading the adapter status. The fourth failure throws with the values that
                // were read.
                for (int i = 0; i <= 3; i++)
                {
                    Horiz.Set_U(0);
                    Thread.Sleep(15);
                    Horiz.TurnPowerON();
                    Thread.Sleep(1000);
                    ushort dac1 = 0;
                    ushort status = 0;
                    Horiz.GetStatusAdap(ref dac1, ref status);
                    // Only the status word is filled in, so only the flags decoded from it
                    // (PowerOn, ChargeOn and so on) are meaningful here.
                    var info = new HorizInfoFrame() { Status = status };
                    if (dac1 == 0 && info.PowerOn) break;
                    else
                    {
                        if (i == 3)
                        {
                            throw new Exception("Ошибка установки питания\r\n" +
                                "Dac=" + dac1.ToString() +
                                " PowerOn=" + info.PowerOn);
                        }
                    }
                }

                if (!Horiz.RegCmd_CON_ChargeKeys()) throw new Exception("Не удалось включение зарядного и разрядного ключей");
                Thread.Sleep(100);

                //-----   Заряд   -----
                Horiz.StartCharge();
                bool oncharge = false;
                var now = DateTime.Now;
                // Polls the adapter status once a second for up to 30 s. The first poll that shows
                // ChargeOn arms the checks. If the flag never appears, the loop ends after 30 s
                // without an error and charging is still marked on.
                while ((DateTime.Now - now).TotalSeconds <= 30)
                {
                    Thread.Sleep(1000);
                    ushort dac2 = 0;
                    ushort status = 0;
                    Horiz.GetStatusAdap(ref dac2, ref status);
                    var info = new HorizInfoFrame() { Status = status };
                    if (!oncharge && info.ChargeOn)
                    {
                        oncharge = true;
                    }
                    else if (oncharge)
                    {
                        // Lets the status label repaint while the UI thread is blocked in this
                        // loop.
                        Application.DoEvents();
                        ChargeStatusV3_label.Text = info.ChargeStatusV3;
                        if (!info.ChargeOn)
                        {
                            throw new Exception("Возможно, Вы используете батареи не предназначенные для зарядки");
                        }
                        // Once charging is confirmed, losing ChargeOn is an error. Leaving the
                        // battery-check state means charging has started properly.
                        if (!info.ChargeInBatCheckMode) break;
                    }
                }

                ChargeOn = true;
            }
            catch (Exception exp)
            {
                // All failures are reported here and not rethrown, so the caller cannot tell
                // success from failure.
                api.Close(true);
                MessageBox.Show(
                  "Не удалось включить заряд:\r\n" + exp.Message,
                  "Горизонталь",
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                api.Close(true);
                ChargeStatusV3_label.Text = "---";
                Enabled = true;
                Horiz.SuspendExchange = false;
            }
        }

        /// <summary>
        /// Начать запись журнала заряда
        /// </summary>
        public void StartChargeLOG()
        {
            // Creates the log folder under the application path when it does not exist yet.
            string path = Path.Combine(RegPaths.App, "Horiz\\HorizLogs\\ChargeLOG\\");
            Directory.CreateDirectory(path);
            // Each start opens a file named with the current date string. If that name repeats,
            // rows and a second header are appended to the same file.
            ChargeLOGFile = Path.Combine(path, "[" + StringExtentions.GetDateString(true) + "] ChargeLOG.csv");
            ChargeLOGStartTime = DateTime.Now;
            File.AppendAllText(ChargeLOGFile, string.Format("{0}; {1}; {2}; {3}; {4}; \r\n",
                "Time", "U", "I", "ChargeCapacity", "DischargeCapacity"));
        }
        /// <summary>
        /// Добавить записи журнала заряда
        /// </summary>
        void AddChargeLOGData(HorizInfoFrame info)
        {
            // Rows are written only while the frame reports ChargeOn, so pauses in charging leave
            // gaps in the time column.
            if (ChargeLOGFile != null && info.ChargeOn)
            {
                // Whole seconds since StartChargeLOG, truncated.
                int secs = (int)((DateTime.Now - ChargeLOGStartTime).TotalSeconds);
                File.AppendAllText(ChargeLOGFile, string.Format("{0}; {1}; {2}; {3}; {4}; \r\n",
                    secs, info.U, info.I, info.ChargeCapacity, info.DisChargeCapacity));
            }
        }

        /// <summary>
        /// Остановить запись журнала заряда
        /// </summary>
        public void StopChargeLOG()
        {
            // Only drops the path; each row opens and closes the file itself, so there is nothing
            // to close here.
            ChargeLOGFile = null;
        }

        /// <summary>
        /// Включить / возобновить заряд
        /// </summary>
        private void TurnOnCharge_button_Click(object sender, EventArgs e)
        {
            if (Horiz != null)
            {
                // StartCharge handles its own errors, so the skip countdown and the log start here
                // even when charging did not start.
                StartCharge();
                StartSuspendUpdate();
                StartChargeLOG();
            }
        }
        /// <summary>
        /// Отключить заряд
        /// </summary>
        private void TurnOffCharge_button_Click(object sender, EventArgs e)
        {
            if (Horiz != null)
            {
                Horiz.EndCharge();
            }
            // Logging stops even when no registrator is connected.
            StopChargeLOG();
        }
        /// <summary>
        /// Отключить разряд
        /// </summary>
        private void TurnOffDischarge_button_Click(object sender, EventArgs e)
        {
            if (Horiz != null)
            {
                Horiz.SetDisChargeOFF();
                // Unchecking raises DoDischarge_checkBox_CheckedChanged, which sends
                // SetDisChargeOFF a second time when the box was checked.
                DoDischarge_checkBox.Checked = false;
            }
        }
        /// <summary>
        /// Установить основной заряд
        /// </summary>
        private void MainCharge_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // At least one of main and fast charge must stay checked. Unchecking main while fast
            // is off re-checks main, which re-enters this handler and sends SetMainChargeON, and
            // then this outer call returns.
            if (!MainCharge_checkBox.Checked && !FastCharge_checkBox.Checked)
            {
                MainCharge_checkBox.Checked = true;
                return;
            }
            // Turning main on clears fast. The fast handler then runs with fast off and main on,
            // and sends SetFastChargeOFF before this handler sends SetMainChargeON.
            if (MainCharge_checkBox.Checked) FastCharge_checkBox.Checked = false;

            if (Horiz != null)
            {
                if (MainCharge_checkBox.Checked) Horiz.SetMainChargeON();
                else Horiz.SetMainChargeOFF();
            }

        }
        /// <summary>
        /// Установить разряд
        /// </summary>
        private void DoDischarge_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (Horiz != null)
            {
                if (DoDischarge_checkBox.Checked) Horiz.SetDisChargeON();
                else Horiz.SetDisChargeOFF();
            }
        }
        /// <summary>
        /// Смена режима заряда батарей
        /// </summary>
        private void BattType_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Horiz != null)
            {
                Horiz.SetChargeMode(BattType_comboBox.SelectedItem as HorizChargeMode);
            }
        }

        private void Power_groupBox_Enter(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Установка бустрого заряда
        /// </summary>
        private void FastCharge_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The same rule as the main charge handler, from the other side: unchecking fast while
            // main is off puts fast back.
            if (!FastCharge_checkBox.Checked && !MainCharge_checkBox.Checked)
            {
                FastCharge_checkBox.Checked = true;
                return;
            }
            // Discharge can be switched off only while fast charge is not selected; SetData later
            // overrides this from the device's discharge flag.
            TurnOffDischarge_button.Enabled = !FastCharge_checkBox.Checked;
            if (FastCharge_checkBox.Checked) MainCharge_checkBox.Checked = false;
            if (Horiz != null)
            {
                if (FastCharge_checkBox.Checked) Horiz.SetFastChargeON();
                else Horiz.SetFastChargeOFF();
            }
        }
        private void BateryInfo_button_Click(object sender, EventArgs e)
        {
            // A null result from ReadBateryInfo is shown as a failure message, not as an error.
            var info = Horiz.ReadBateryInfo();
            if (info != null)
            {
                MessageBox.Show(info.ToText(), "Информация об элементах питания");
            }
            else
            {
                MessageBox.Show("Не удалось получить информацию", "Информация об элементах питания");
            }
        }

        private IContainer components = null;

        /// <summary>
        /// Standard designer disposal: the components container is released, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the layout. Initial values such as the slider's 250 and the checked boxes are
        /// assigned before their event handlers are attached, so building the layout sends no
        /// commands.
        /// </summary>
        private void InitializeComponent()
        {
            this.Power_groupBox = new System.Windows.Forms.GroupBox();
            this.PowerOff_button = new System.Windows.Forms.Button();
            this.PowerOn_button = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.DacDown_button = new System.Windows.Forms.Button();
            this.DacUp_button = new System.Windows.Forms.Button();
            this.DacVal_label = new System.Windows.Forms.Label();
            this.DAC_trackBar = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.TimeLeft_label = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.BateryInfo_button = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.DisChargeCapacity_label = new System.Windows.Forms.Label();
            this.ChargeCapacity_label = new System.Windows.Forms.Label();
            this.TurnOffDischarge_button = new System.Windows.Forms.Button();
            this.TurnOffCharge_button = new System.Windows.Forms.Button();
            this.TurnOnCharge_button = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ChargeCicles_label = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.BattType_comboBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.MainCharge_checkBox = new System.Windows.Forms.CheckBox();
            this.DoDischarge_checkBox = new System.Windows.Forms.CheckBox();
            this.FastCharge_checkBox = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.CurI_label = new System.Windows.Forms.Label();
            this.CurU_label = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.ChargeStatusV3_label = new System.Windows.Forms.Label();
            this.PowerOn_label = new System.Windows.Forms.Label();
            this.Power_groupBox.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DAC_trackBar)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // Power_groupBox
            // 
            this.Power_groupBox.Controls.Add(this.PowerOff_button);
            this.Power_groupBox.Controls.Add(this.PowerOn_button);
            this.Power_groupBox.Controls.Add(this.panel3);
            this.Power_groupBox.Controls.Add(this.DAC_trackBar);
            this.Power_groupBox.Location = new System.Drawing.Point(26, 84);
            this.Power_groupBox.Name = "Power_groupBox";
            this.Power_groupBox.Size = new System.Drawing.Size(99, 239);
            this.Power_groupBox.TabIndex = 1;
            this.Power_groupBox.TabStop = false;
            this.Power_groupBox.Text = "Напряжение";
            this.Power_groupBox.Enter += new System.EventHandler(this.Power_groupBox_Enter);
            // 
            // PowerOff_button
            // 
            this.PowerOff_button.Enabled = false;
            this.PowerOff_button.Location = new System.Drawing.Point(9, 207);
            this.PowerOff_button.Name = "PowerOff_button";
            this.PowerOff_button.Size = new System.Drawing.Size(75, 23);
            this.PowerOff_button.TabIndex = 7;
            this.PowerOff_button.Text = "Отключить";
            this.PowerOff_button.UseVisualStyleBackColor = true;
            this.PowerOff_button.Click += new System.EventHandler(this.PowerOff_button_Click);
            // 
            // PowerOn_button
            // 
            this.PowerOn_button.Location = new System.Drawing.Point(9, 178);
            this.PowerOn_button.Name = "PowerOn_button";
            this.PowerOn_button.Size = new System.Drawing.Size(75, 23);
            this.PowerOn_button.TabIndex = 7;
            this.PowerOn_button.Text = "Включить";
            this.PowerOn_button.UseVisualStyleBackColor = true;
            this.PowerOn_button.Click += new System.EventHandler(this.PowerOn_button_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.DacDown_button);
            this.panel3.Controls.Add(this.DacUp_button);
            this.panel3.Controls.Add(this.DacVal_label);
            this.panel3.Location = new System.Drawing.Point(56, 71);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(40, 86);
            this.panel3.TabIndex = 6;
            // 
            // DacDown_button
            // 
            this.DacDown_button.Font = new System.Drawing.Font("Wingdings", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.DacDown_button.Location = new System.Drawing.Point(6, 53);
            this.DacDown_button.Name = "DacDown_button";
            this.DacDown_button.Size = new System.Drawing.Size(20, 30);
            this.DacDown_button.TabIndex = 4;
            this.DacDown_button.Text = "\uF0E2";
            this.DacDown_button.UseVisualStyleBackColor = true;
            this.DacDown_button.Click += new System.EventHandler(this.DacDown_button_Click);
            // 
            // DacUp_button
            // 
            this.DacUp_button.Font = new System.Drawing.Font("Wingdings", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.DacUp_button.Location = new System.Drawing.Point(6, 3);
            this.DacUp_button.Name = "DacUp_button";
            this.DacUp_button.Size = new System.Drawing.Size(20, 30);
            this.DacUp_button.TabIndex = 4;
            this.DacUp_button.Text = "\uF0E1";
            this.DacUp_button.UseVisualStyleBackColor = true;
            this.DacUp_button.Click += new System.EventHandler(this.DacUp_button_Click);
            // 
            // DacVal_label
            // 
            this.DacVal_label.AutoSize = true;
            this.DacVal_label.Location = new System.Drawing.Point(5, 37);
            this.DacVal_label.Name = "DacVal_label";
            this.DacVal_label.Size = new System.Drawing.Size(13, 13);
            this.DacVal_label.TabIndex = 3;
            this.DacVal_label.Text = "0";
            // 
            // DAC_trackBar
            // 
            this.DAC_trackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.DAC_trackBar.Location = new System.Drawing.Point(21, 19);
            this.DAC_trackBar.Maximum = 255;
            this.DAC_trackBar.Name = "DAC_trackBar";
            this.DAC_trackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.DAC_trackBar.Size = new System.Drawing.Size(45, 153);
            this.DAC_trackBar.SmallChange = 4;
            this.DAC_trackBar.TabIndex = 2;
            this.DAC_trackBar.TickFrequency = 20;
            this.DAC_trackBar.Value = 250;
            this.DAC_trackBar.Scroll += new System.EventHandler(this.DAC_trackBar_Scroll);
            this.DAC_trackBar.ValueChanged += new System.EventHandler(this.DAC_trackBar_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Время";
            // 
            // TimeLeft_label
            // 
            this.TimeLeft_label.AutoSize = true;
            this.TimeLeft_label.Location = new System.Drawing.Point(68, 43);
            this.TimeLeft_label.Name = "TimeLeft_label";
            this.TimeLeft_label.Size = new System.Drawing.Size(13, 13);
            this.TimeLeft_label.TabIndex = 4;
            this.TimeLeft_label.Text = "--";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.TimeLeft_label);
            this.groupBox3.Controls.Add(this.ChargeStatusV3_label);
            this.groupBox3.Controls.Add(this.panel4);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.TurnOffDischarge_button);
            this.groupBox3.Controls.Add(this.TurnOffCharge_button);
            this.groupBox3.Controls.Add(this.TurnOnCharge_button);
            this.groupBox3.Controls.Add(this.panel2);
            this.groupBox3.Controls.Add(this.panel1);
            this.groupBox3.Location = new System.Drawing.Point(162, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(298, 374);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.BateryInfo_button);
            this.panel4.Controls.Add(this.label11);
            this.panel4.Controls.Add(this.label8);
            this.panel4.Controls.Add(this.DisChargeCapacity_label);
            this.panel4.Controls.Add(this.ChargeCapacity_label);
            this.panel4.Location = new System.Drawing.Point(6, 267);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(269, 100);
            this.panel4.TabIndex = 11;
            // 
            // BateryInfo_button
            // 
            this.BateryInfo_button.Location = new System.Drawing.Point(3, 64);
            this.BateryInfo_button.Name = "BateryInfo_button";
            this.BateryInfo_button.Size = new System.Drawing.Size(139, 23);
            this.BateryInfo_button.TabIndex = 9;
            this.BateryInfo_button.Text = "Информация о батарее";
            this.BateryInfo_button.UseVisualStyleBackColor = true;
            this.BateryInfo_button.Click += new System.EventHandler(this.BateryInfo_button_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(7, 34);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(117, 13);
            this.label11.TabIndex = 6;
            this.label11.Text = "Емкость при разряде";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(7, 9);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(111, 13);
            this.label8.TabIndex = 6;
            this.label8.Text = "Емкость при заряде";
            // 
            // DisChargeCapacity_label
            // 
            this.DisChargeCapacity_label.AutoSize = true;
            this.DisChargeCapacity_label.Location = new System.Drawing.Point(136, 34);
            this.DisChargeCapacity_label.Name = "DisChargeCapacity_label";
            this.DisChargeCapacity_label.Size = new System.Drawing.Size(13, 13);
            this.DisChargeCapacity_label.TabIndex = 8;
            this.DisChargeCapacity_label.Text = "--";
            // 
            // ChargeCapacity_label
            // 
            this.ChargeCapacity_label.AutoSize = true;
            this.ChargeCapacity_label.Location = new System.Drawing.Point(136, 9);
            this.ChargeCapacity_label.Name = "ChargeCapacity_label";
            this.ChargeCapacity_label.Size = new System.Drawing.Size(13, 13);
            this.ChargeCapacity_label.TabIndex = 8;
            this.ChargeCapacity_label.Text = "--";
            // 
            // TurnOffDischarge_button
            // 
            this.TurnOffDischarge_button.Enabled = false;
            this.TurnOffDischarge_button.Location = new System.Drawing.Point(9, 180);
            this.TurnOffDischarge_button.Name = "TurnOffDischarge_button";
            this.TurnOffDischarge_button.Size = new System.Drawing.Size(145, 30);
            this.TurnOffDischarge_button.TabIndex = 10;
            this.TurnOffDischarge_button.Text = "Отключить разряд";
            this.TurnOffDischarge_button.UseVisualStyleBackColor = true;
            this.TurnOffDischarge_button.Click += new System.EventHandler(this.TurnOffDischarge_button_Click);
            // 
            // TurnOffCharge_button
            // 
            this.TurnOffCharge_button.Enabled = false;
            this.TurnOffCharge_button.Location = new System.Drawing.Point(9, 216);
            this.TurnOffCharge_button.Name = "TurnOffCharge_button";
            this.TurnOffCharge_button.Size = new System.Drawing.Size(145, 30);
            this.TurnOffCharge_button.TabIndex = 9;
            this.TurnOffCharge_button.Text = "Отключить разряд/заряд";
            this.TurnOffCharge_button.UseVisualStyleBackColor = true;
            this.TurnOffCharge_button.Click += new System.EventHandler(this.TurnOffCharge_button_Click);
            // 
            // TurnOnCharge_button
            // 
            this.TurnOnCharge_button.Location = new System.Drawing.Point(9, 144);
            this.TurnOnCharge_button.Name = "TurnOnCharge_button";
            this.TurnOnCharge_button.Size = new System.Drawing.Size(145, 30);
            this.TurnOnCharge_button.TabIndex = 9;
            this.TurnOnCharge_button.Text = "Включить разряд/заряд";
            this.TurnOnCharge_button.UseVisualStyleBackColor = true;
            this.TurnOnCharge_button.Click += new System.EventHandler(this.TurnOnCharge_button_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ChargeCicles_label);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.BattType_comboBox);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Location = new System.Drawing.Point(9, 66);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(120, 72);
            this.panel2.TabIndex = 8;
            // 
            // ChargeCicles_label
            // 
            this.ChargeCicles_label.AutoSize = true;
            this.ChargeCicles_label.Location = new System.Drawing.Point(97, 53);
            this.ChargeCicles_label.Name = "ChargeCicles_label";
            this.ChargeCicles_label.Size = new System.Drawing.Size(16, 13);
            this.ChargeCicles_label.TabIndex = 4;
            this.ChargeCicles_label.Text = "---";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 6);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Батарея";
            // 
            // BattType_comboBox
            // 
            this.BattType_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.BattType_comboBox.FormattingEnabled = true;
            this.BattType_comboBox.Location = new System.Drawing.Point(6, 22);
            this.BattType_comboBox.Name = "BattType_comboBox";
            this.BattType_comboBox.Size = new System.Drawing.Size(85, 21);
            this.BattType_comboBox.TabIndex = 1;
            this.BattType_comboBox.SelectedIndexChanged += new System.EventHandler(this.BattType_comboBox_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 53);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(87, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "Циклов заряда:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.MainCharge_checkBox);
            this.panel1.Controls.Add(this.DoDischarge_checkBox);
            this.panel1.Controls.Add(this.FastCharge_checkBox);
            this.panel1.Location = new System.Drawing.Point(135, 66);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(140, 72);
            this.panel1.TabIndex = 7;
            // 
            // MainCharge_checkBox
            // 
            this.MainCharge_checkBox.AutoSize = true;
            this.MainCharge_checkBox.Checked = true;
            this.MainCharge_checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MainCharge_checkBox.Location = new System.Drawing.Point(10, 49);
            this.MainCharge_checkBox.Name = "MainCharge_checkBox";
            this.MainCharge_checkBox.Size = new System.Drawing.Size(109, 17);
            this.MainCharge_checkBox.TabIndex = 6;
            this.MainCharge_checkBox.Text = "Основной заряд";
            this.MainCharge_checkBox.UseVisualStyleBackColor = true;
            this.MainCharge_checkBox.CheckedChanged += new System.EventHandler(this.MainCharge_checkBox_CheckedChanged);
            // 
            // DoDischarge_checkBox
            // 
            this.DoDischarge_checkBox.AutoSize = true;
            this.DoDischarge_checkBox.Checked = true;
            this.DoDischarge_checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.DoDischarge_checkBox.Enabled = false;
            this.DoDischarge_checkBox.Location = new System.Drawing.Point(10, 3);
            this.DoDischarge_checkBox.Name = "DoDischarge_checkBox";
            this.DoDischarge_checkBox.Size = new System.Drawing.Size(114, 17);
            this.DoDischarge_checkBox.TabIndex = 4;
            this.DoDischarge_checkBox.Text = "Провести разряд";
            this.DoDischarge_checkBox.UseVisualStyleBackColor = true;
            this.DoDischarge_checkBox.CheckedChanged += new System.EventHandler(this.DoDischarge_checkBox_CheckedChanged);
            // 
            // FastCharge_checkBox
            // 
            this.FastCharge_checkBox.AutoSize = true;
            this.FastCharge_checkBox.Location = new System.Drawing.Point(10, 26);
            this.FastCharge_checkBox.Name = "FastCharge_checkBox";
            this.FastCharge_checkBox.Size = new System.Drawing.Size(105, 17);
            this.FastCharge_checkBox.TabIndex = 5;
            this.FastCharge_checkBox.Text = "Быстрый заряд";
            this.FastCharge_checkBox.UseVisualStyleBackColor = true;
            this.FastCharge_checkBox.CheckedChanged += new System.EventHandler(this.FastCharge_checkBox_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.CurI_label);
            this.groupBox4.Controls.Add(this.CurU_label);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Location = new System.Drawing.Point(3, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(153, 79);
            this.groupBox4.TabIndex = 6;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Текущие показания";
            // 
            // CurI_label
            // 
            this.CurI_label.AutoSize = true;
            this.CurI_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.CurI_label.Location = new System.Drawing.Point(84, 49);
            this.CurI_label.Name = "CurI_label";
            this.CurI_label.Size = new System.Drawing.Size(17, 16);
            this.CurI_label.TabIndex = 2;
            this.CurI_label.Text = "--";
            this.CurI_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // CurU_label
            // 
            this.CurU_label.AutoSize = true;
            this.CurU_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.CurU_label.Location = new System.Drawing.Point(6, 49);
            this.CurU_label.Name = "CurU_label";
            this.CurU_label.Size = new System.Drawing.Size(17, 16);
            this.CurU_label.TabIndex = 2;
            this.CurU_label.Text = "--";
            this.CurU_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label7.Location = new System.Drawing.Point(78, 28);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(68, 16);
            this.label7.TabIndex = 1;
            this.label7.Text = "Ток (мА)";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label6.Location = new System.Drawing.Point(5, 28);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(69, 16);
            this.label6.TabIndex = 0;
            this.label6.Text = "Напр (В)";
            // 
            // ChargeStatusV3_label
            // 
            this.ChargeStatusV3_label.AutoSize = true;
            this.ChargeStatusV3_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ChargeStatusV3_label.Location = new System.Drawing.Point(13, 14);
            this.ChargeStatusV3_label.Name = "ChargeStatusV3_label";
            this.ChargeStatusV3_label.Size = new System.Drawing.Size(22, 15);
            this.ChargeStatusV3_label.TabIndex = 7;
            this.ChargeStatusV3_label.Text = "---";
            // 
            // PowerOn_label
            // 
            this.PowerOn_label.AutoSize = true;
            this.PowerOn_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.PowerOn_label.ForeColor = System.Drawing.Color.Green;
            this.PowerOn_label.Location = new System.Drawing.Point(15, 326);
            this.PowerOn_label.Name = "PowerOn_label";
            this.PowerOn_label.Size = new System.Drawing.Size(123, 48);
            this.PowerOn_label.TabIndex = 8;
            this.PowerOn_label.Text = "ПИТАНИЕ\r\nВКЛЮЧЕНО";
            this.PowerOn_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.PowerOn_label.Visible = false;
            // 
            // HorizPowerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PowerOn_label);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.Power_groupBox);
            this.Name = "HorizPowerControl";
            this.Size = new System.Drawing.Size(463, 384);
            this.Power_groupBox.ResumeLayout(false);
            this.Power_groupBox.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DAC_trackBar)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox Power_groupBox;
        /// <summary>
        /// Range 0 to 255, the byte DAC range used by HorizRegistrator.UToDac. It shows the last
        /// DAC value sent or reported.
        /// </summary>
        private System.Windows.Forms.TrackBar DAC_trackBar;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button DacDown_button;
        private System.Windows.Forms.Button DacUp_button;
        private System.Windows.Forms.Label DacVal_label;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label TimeLeft_label;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button TurnOffDischarge_button;
        private System.Windows.Forms.Button TurnOffCharge_button;
        private System.Windows.Forms.Button TurnOnCharge_button;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox BattType_comboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox MainCharge_checkBox;
        private System.Windows.Forms.CheckBox DoDischarge_checkBox;
        private System.Windows.Forms.CheckBox FastCharge_checkBox;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label CurI_label;
        private System.Windows.Forms.Label CurU_label;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label ChargeStatusV3_label;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label DisChargeCapacity_label;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label ChargeCapacity_label;
        private System.Windows.Forms.Label ChargeCicles_label;
        private System.Windows.Forms.Button PowerOn_button;
        private System.Windows.Forms.Label PowerOn_label;
        /// <summary>
        /// Public, unlike the other controls, so code outside this class can reach the power-off
        /// button; PowerOff_button_Click is public as well.
        /// </summary>
        public System.Windows.Forms.Button PowerOff_button;
        private System.Windows.Forms.Button BateryInfo_button;
    }
}
