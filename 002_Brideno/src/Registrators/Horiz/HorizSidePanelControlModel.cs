/*
 * Holds the bindable state behind the Horiz side panel: module choice, acoustic gain, operating
 * modes, supply voltage and current, and battery charging. SetData is fed each RegData frame. It
 * rebuilds the info lists from Horiz.CurrentModuleState and refreshes the readings from a
 * HorizInfoFrame decoded from that frame. Command methods talk to the device and then call
 * StartSuspendUpdate, which makes the next two SetData calls return early so frames taken before
 * the command cannot overwrite the new state. StartCharge runs a long, ordered device sequence
 * with background exchange suspended. While a charge log file is set, SetData also appends one CSV
 * line per frame in which charging is on.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Brideno.Registrators.Horiz
{
    public class HorizSidePanelControlModel : INotifyPropertyChanged
    {
        private bool _AcGainVisible = false;
        private int _AcMaxGain = 0;
        private int _AcGain1 = 0;
        private int _AcGain2 = 0;
        private bool _ModesVisible = false;
        private string _SelectedMode;
        private string[] _Modes;
        private string _ChargeStatusV3;
        private bool _ChargeOn;
        private string _TimeLeft;
        private bool _CanTurnOffDischarge;
        private string _ChargeCapacity;
        private string _DisChargeCapacity;
        private string _ChargeCicles;
        private bool _IsRegConnected;
        private HorizChargeMode _SelectedChargeMode;
        private bool _DoDischarge = true;
        private bool _FastCharge;
        private bool _MainCharge = true;
        private string _CurrentU;
        private string _CurrentI;
        private bool _IsPowerOn;
        /// <summary>
        /// Voltage from the most recent processed frame. PowerOnAsync and StartCharge use it as the
        /// starting point for the DAC value.
        /// </summary>
        private decimal LastU;
        /// <summary>
        /// Number of upcoming SetData calls to skip. StartSuspendUpdate sets it, and SetData
        /// decrements it.
        /// </summary>
        private int SuspendUpdate;
        private int _UDAC;
        private bool _PowerPanelEnabled;

        /// <summary>
        /// Fixed module numbers offered for selection and passed to SetModule.
        /// </summary>
        public int[] Modules { get; set; } = new int[] { 1, 2, 3, 4, 5 };
        public ObservableCollection<HorizInfoItem> ConnectedToolsItems { get; set; } = new ObservableCollection<HorizInfoItem>();
        public ObservableCollection<HorizInfoItem> RegInfoItems { get; set; } = new ObservableCollection<HorizInfoItem>();

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Setters in this class pass their name explicitly; the CallerMemberName default covers
        /// calls made without an argument.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ObservableCollection<HorizChargeMode> ChargeModes { get; set; } = new ObservableCollection<HorizChargeMode>();

        /// <summary>
        /// Copies the available charge modes. Selecting the first one goes through the
        /// SelectedChargeMode setter, which also sends it to the device if a Horiz registrator is
        /// current.
        /// </summary>
        public HorizSidePanelControlModel()
        {
            foreach (var mode in HorizChargeModes.GetModes().Modes)
            {
                ChargeModes.Add(mode);
            }
            if (ChargeModes.Any())
                SelectedChargeMode = ChargeModes[0];
        }

        /// <summary>
        /// Looked up again on every access from Registrator.Current. It is null whenever the
        /// current registrator is not a HorizRegistrator, so members that use it without a check
        /// need a Horiz registrator to be current.
        /// </summary>
        public HorizRegistrator Horiz
        {
            get
            {
                return Registrator.Current as HorizRegistrator;
            }
        }

        /// <summary>
        /// Compares with the current module before switching, and runs the blocking switch on a
        /// worker thread. The panel is reset only when the number actually changed.
        /// </summary>
        public async System.Threading.Tasks.Task SetModule(int m)
        {
            bool changed = Horiz.CurrentModule != m;
            await System.Threading.Tasks.Task.Run(() => { Horiz.SetMudule(m); });
            if (changed)
                OnModuleChanged();
        }



        public bool AcGainVisible
        {
            get { return _AcGainVisible; }
            set
            {
                _AcGainVisible = value;
                OnPropertyChanged("AcGainVisible");
            }
        }

        public int AcMaxGain
        {
            get { return _AcMaxGain; }
            set
            {
                _AcMaxGain = value;
                OnPropertyChanged("AcMaxGain");
            }
        }

        /// <summary>
        /// Every assignment, including one made by data binding, sends the combined gain code to
        /// the device at once.
        /// </summary>
        public int AcGain1
        {
            get { return _AcGain1; }
            set
            {
                _AcGain1 = value;
                Horiz.SetAcGain(AcGainCode);
                OnPropertyChanged("AcGain1");
            }
        }

        public int AcGain2
        {
            get { return _AcGain2; }
            set
            {
                _AcGain2 = value;
                Horiz.SetAcGain(AcGainCode);
                OnPropertyChanged("AcGain2");
            }
        }

        /// <summary>
        /// AcGain1 is the units digit and AcGain2 the tens digit; for example, 3 and 2 give code
        /// 23.
        /// </summary>
        public int AcGainCode
        {
            get
            {
                return AcGain1 + AcGain2 * 10;
            }
        }

        public bool ModesVisible
        {
            get { return _ModesVisible; }
            set
            {
                _ModesVisible = value;
                OnPropertyChanged("ModesVisible");
            }
        }

        public string SelectedMode
        {
            get { return _SelectedMode; }
            set
            {
                _SelectedMode = value;
                OnPropertyChanged("SelectedMode");
            }
        }

        public string[] Modes
        {
            get { return _Modes; }
            set
            {
                _Modes = value;
                OnPropertyChanged("Modes");
            }
        }

        /// <summary>
        /// Skips the frame while a suspend count is pending; otherwise it refreshes the connection
        /// flag, lists, settings and readings from the device state and the frame.
        /// </summary>
        public void SetData(RegData rd)
        {
            if (SuspendUpdate > 0)
            {
                SuspendUpdate--;
                return;
            }
            // Stays false when no Horiz registrator is current.
            IsRegConnected = false;
            if (Horiz != null)
            {
                IsRegConnected = Horiz.RegConnected;
                var hif = new HorizInfoFrame(rd);

                // Rebuilt from scratch on each frame, so it always mirrors the connected tool's
                // current parameters.
                ConnectedToolsItems.Clear();
                var tool = Horiz.CurrentModuleState.ConnectedDeviceInfo;
                if (tool != null)
                {
                    foreach (var param in tool.GetParamsInfo())
                    {
                        ConnectedToolsItems.Add(param);
                    }

                    var settings = Horiz.CurrentModuleState.ConnectedDeviceInfo.Settings;
                    if (settings != null)
                    {
                        // Gain controls show only if the tool has acoustics and allows gain
                        // control. The mode selector shows only with more than one mode.
                        AcGainVisible = settings.HasAcoustics && settings.AcGainControl;
                        AcMaxGain = settings.AcGainCodeMax;
                        Modes = settings.ModesList;
                        ModesVisible = settings.ModesList.Length > 1;
                    }

                    // The device mode is 1-based, so mode 2 selects Modes[1]. A mode of 0, or one
                    // beyond the list, leaves the previous selection.
                    int modeIndex = Horiz.CurrentModuleState.Mode - 1;
                    if (Modes != null)
                    {
                        if (modeIndex >= 0 && modeIndex < Modes.Length)
                            SelectedMode = Modes[modeIndex];
                    }
                }

                RegInfoItems.Clear();
                if (Horiz.CurrentModuleState.Calibrations != null)
                {
                    foreach (var param in Horiz.CurrentModuleState.Calibrations.GetParamsInfo())
                    {
                        RegInfoItems.Add(param);
                    }
                    if (Horiz.CurrentModuleState.RunningTime.HasValue)
                    {
                        RegInfoItems.Add(new HorizInfoItem() { Name = "Operating time, h".Loc("Время наработки, ч"), Value = Horiz.CurrentModuleState.RunningTime.Value.TotalHours.ToString("0.0") });
                    }
                    string ctime = "--";
                    if (Horiz.CurrentModuleState.CurrentTime.HasValue)
                    {
                        var ct = Horiz.CurrentModuleState.CurrentTime.Value;
                        ctime = ct.ToShortDateString() + "\r\n" + ct.ToLongTimeString();
                    }
                    
                    RegInfoItems.Add(new HorizInfoItem() { Name = "Logger time".Loc("Время регистратора"), Value = ctime });
                    ChargeCicles = Horiz.CurrentModuleState.Calibrations.Crg_cnt.ToString();
                }
                else
                {
                    foreach (var param in RegInfoItems)
                    {
                        param.Value = "--";
                    }
                }
                // Each processed frame overwrites UDAC with the device's value; SetUDac suspends
                // two refreshes so the value just sent is not replaced by an older frame.
                UDAC = hif.UDAC;

                CurrentU = hif.U.ToString("0.00");
                LastU = hif.U;
                // Runs on every processed frame and writes a line only while logging is active and
                // the frame reports charging.
                AddChargeLOGData(hif);
                // Current is shown only while power is on; otherwise it shows "--".
                CurrentI = hif.PowerOn ? hif.I.ToString("0.00") : "--";
                IsPowerOn = hif.PowerOn;


                ChargeStatusV3 = hif.ChargeStatusV3;
                ChargeOn = hif.ChargeOn;
                // The counter is in seconds and is turned into days for an OLE date. For example,
                // 3725 s becomes 01:02:05. Only the time of day is shown, so counts of 86400 or
                // more wrap around.
                DateTime tl = DateTime.FromOADate(hif.ChargeTimeCounter / 86400.0);
                TimeLeft = (hif.ChargeOn || hif.DischargeOn) ? tl.ToLongTimeString() : "";

                CanTurnOffDischarge = hif.DischargeOn;

                ChargeCapacity = hif.ChargeCapacity.ToString() + " мА*ч";
                DisChargeCapacity = hif.DisChargeCapacity.ToString() + " мА*ч";


                PowerPanelEnabled = true;
            }

        }

        /// <summary>
        /// Sends the panel's DAC value, cast to ushort, and then skips the next two frames.
        /// </summary>
        public void SetUDac()
        {
            if (Horiz == null)
                return;
              Horiz.Set_U((ushort)UDAC);
            StartSuspendUpdate();
        }

        public string ChargeStatusV3
        {
            get { return _ChargeStatusV3; }
            set
            {
                _ChargeStatusV3 = value;
                OnPropertyChanged("ChargeStatusV3");
            }
        }

        public bool ChargeOn
        {
            get { return _ChargeOn; }
            set
            {
                _ChargeOn = value;
                OnPropertyChanged("ChargeOn");
            }
        }

        public string TimeLeft
        {
            get { return _TimeLeft; }
            set
            {
                _TimeLeft = value;
                OnPropertyChanged("TimeLeft");
            }
        }

        public bool CanTurnOffDischarge
        {
            get { return _CanTurnOffDischarge; }
            set
            {
                _CanTurnOffDischarge = value;
                OnPropertyChanged("CanTurnOffDischarge");
            }
        }

        public string ChargeCapacity
        {
            get { return _ChargeCapacity; }
            set
            {
                _ChargeCapacity = value;
                OnPropertyChanged("ChargeCapacity");
            }
        }

        public string DisChargeCapacity
        {
            get { return _DisChargeCapacity; }
            set
            {
                _DisChargeCapacity = value;
                OnPropertyChanged("DisChargeCapacity");
            }
        }

        public string ChargeCicles
        {
            get { return _ChargeCicles; }
            set
            {
                _ChargeCicles = value;
                OnPropertyChanged("ChargeCicles");
            }
        }

        /// <summary>
        /// async void wrapper for UI callers; exceptions from PowerOnAsync are not returned to the
        /// caller.
        /// </summary>
        public async void PowerOn()
        {
            await PowerOnAsync();

        }

        /// <summary>
        /// Background exchange stays suspended for the whole switch-on; the finally block resumes
        /// it even if a device call throws.
        /// </summary>
        public async System.Threading.Tasks.Task PowerOnAsync()
        {
            try
            {
                StartSuspendUpdate();
                Horiz.SuspendExchange = true;
                await System.Threading.Tasks.Task.Delay(100);
                // Shown as on before the device commands run.
                IsPowerOn = true;
                await System.Threading.Tasks.Task.Run(() =>
                {

                    Horiz.RegCmd_COFF_ChargeKeys();//Дополнительная неэффективность. Просто чтобы UI не подлагивал
                    Horiz.RegCmd_CHKON_ModeLINK();

                   
                    // Starts from the last measured voltage, or 15.5 if it is below 9, and adds 2.
                    // For example, 12.0 gives a target of 14.0, and 5 gives 17.5, before UToDac
                    // converts it.
                    var u0 = LastU;
                    if (u0 < 9)
                        u0 = 15.5m;
                    float delta = 2f;
                    if (u0 < 16)
                        delta = 2;
                    var dac = HorizRegistrator.UToDac((float)u0 + (float)delta);
                    Horiz.Set_U(dac);
                });

                // Waits briefly between setting the level and switching on; StartCharge uses the
                // same order.
                await System.Threading.Tasks.Task.Delay(15);
                Horiz.TurnPowerON();
                // Suspends again so frames taken during switch-on are skipped too.
                StartSuspendUpdate();
            }
            finally
            {
                Horiz.SuspendExchange = false;
            }
        }

        public async void PowerOff()
        {
            await PowerOffAsync();
        }

        /// <summary>
        /// Clears the displayed readings at once, and suspends updates both before and after the
        /// blocking switch-off on a worker thread.
        /// </summary>
        public async System.Threading.Tasks.Task PowerOffAsync()
        {
            StartSuspendUpdate();
            IsPowerOn = false;
            CurrentU = "";
            CurrentI = "";

            await System.Threading.Tasks.Task.Run(() => {
                Horiz.TurnPowerOFF();
            });
            StartSuspendUpdate();
        }

        public bool IsRegConnected
        {
            get { return _IsRegConnected; }
            set
            {
                _IsRegConnected = value;
                OnPropertyChanged("IsRegConnected");
            }
        }

        /// <summary>
        /// Blanks all readings to "--" and reloads the charge options from the new module's state.
        /// Assigning SelectedChargeMode also sends that mode back to the device.
        /// </summary>
        private void OnModuleChanged()
        {
            ConnectedToolsItems.Clear();
            RegInfoItems.Clear();
            IsRegConnected = false;
            CurrentU = "--";
            CurrentI = "--";
            TimeLeft = "--";
            ChargeCicles = "--";
            ChargeCapacity = "--";
            DisChargeCapacity = "--";
            ChargeOn = false;
            IsPowerOn = false;

            if (Horiz != null)
            {
                var mState = Horiz.CurrentModuleState;
                DoDischarge = mState.IsDisChargeOn;
                FastCharge = mState.IsFastChargeOn;
                MainCharge = mState.IsMainChargeOn;
                SelectedChargeMode = mState.ChargeMode;
            }
        }

        /// <summary>
        /// Every assignment, including those from the constructor and OnModuleChanged, sends the
        /// mode to the device if one is current.
        /// </summary>
        public HorizChargeMode SelectedChargeMode
        {
            get { return _SelectedChargeMode; }

            set
            {
                _SelectedChargeMode = value;
                if (Horiz != null)
                    Horiz.SetChargeMode(value);
                OnPropertyChanged("SelectedChargeMode");
            }
        }

        public bool DoDischarge
        {
            get { return _DoDischarge; }

            set
            {
                _DoDischarge = value;
                OnPropertyChanged("DoDischarge");
            }
        }

        public bool FastCharge
        {
            get { return _FastCharge; }

            set
            {
                _FastCharge = value;
                OnPropertyChanged("FastCharge");
            }
        }

        public bool MainCharge
        {
            get { return _MainCharge; }

            set
            {
                _MainCharge = value;
                OnPropertyChanged("MainCharge");
            }
        }

        public string CurrentU
        {
            get { return _CurrentU; }

            set
            {
                _CurrentU = value;

                OnPropertyChanged("CurrentU");
            }
        }

        public string CurrentI
        {
            get { return _CurrentI; }

            set
            {
                _CurrentI = value;
                OnPropertyChanged("CurrentI");
            }
        }

        public bool IsPowerOn
        {
            get { return _IsPowerOn; }

            set
            {
                _IsPowerOn = value;
                OnPropertyChanged("IsPowerOn");
            }
        }

        /// <summary>
        /// Sets the count to two instead of adding to it, so calls made close together do not
        /// stack.
        /// </summary>
        private void StartSuspendUpdate()
        {
            SuspendUpdate = 2;
        }

        public int UDAC
        {
            get { return _UDAC; }

            set
            {
                _UDAC = value;
                OnPropertyChanged("UDAC");

            }
        }

        /// <summary>
        /// DacMinus and DacPlus keep UDAC within 0 to 255 and only change the property; SetUDac is
        /// what sends it.
        /// </summary>
        public void DacMinus()
        {
            if (UDAC > 0)
                UDAC--;
        }

        public void DacPlus()
        {
            if (UDAC < 255)
                UDAC++;
        }

        public bool PowerPanelEnabled
        {
            get { return _PowerPanelEnabled; }

            set
            {
                _PowerPanelEnabled = value;
                OnPropertyChanged("PowerPanelEnabled");
            }
        }

        /// <summary>
        /// StartCharge handles its own errors with a message box, so this method goes on and starts
        /// the charge log whether or not charging was enabled.
        /// </summary>
        public async System.Threading.Tasks.Task TurnOnCharge()
        {
            if (Horiz == null)
                return;
            await StartCharge();
            StartSuspendUpdate();
            StartChargeLOG();
        }
        /// <summary>
        /// Device sequence for charging: write the charge options, power on if needed, ramp the DAC
        /// until current appears, switch communication mode, confirm power at DAC 0, close the
        /// charge switches, start charging, then watch status for up to 30 s. Any step that throws
        /// ends in an error message box.
        /// </summary>
        private async System.Threading.Tasks.Task StartCharge()
        {
            // True if the progress window was shown; it is closed only in that case.
            bool progr = await Progress.ShowAsync("Charge initialization".Loc("Инициализация заряда"), true, false);
            try
            {
                PowerPanelEnabled = false;
                // Keeps background exchange off while commands run; the finally block turns it
                // back on.
                Horiz.SuspendExchange = true;

                await System.Threading.Tasks.Task.Delay(250);

                StartSuspendUpdate();
                Horiz.SetChargeMode(SelectedChargeMode);
                Horiz.WriteChargeModeToAdap(Horiz.CurrentModuleState.ChargeMode);

                if (FastCharge)
                    Horiz.SetFastChargeON();
                else
                    Horiz.SetFastChargeOFF();

                await System.Threading.Tasks.Task.Delay(250);

                if (MainCharge)
                    Horiz.SetMainChargeON();
                else
                    Horiz.SetMainChargeOFF();

                await System.Threading.Tasks.Task.Delay(250);


                if (FastCharge)
                    Horiz.SetFastChargeON();
                else
                    Horiz.SetFastChargeOFF();

                Horiz.RegCmd_COFF_ChargeKeys();
                await System.Threading.Tasks.Task.Delay(100);
                
                // Starts from the last measured voltage. If power is off, it switches on at that
                // level first.
                ushort dac = HorizRegistrator.UToDac((float)LastU);
                if (!IsPowerOn)
                {
                    Horiz.Set_U(dac);
                    await System.Threading.Tasks.Task.Delay(15);
                    Horiz.TurnPowerON();
                    IsPowerOn = true;
                }

                await System.Threading.Tasks.Task.Delay(1000);
                
                // Raises the DAC one step at a time from the start value up to 229, mirroring each
                // step in UDAC and reading voltage and current after it. It stops early once the
                // current reading goes above 30. If the start value is already 230 or more, no
                // step runs.
                for (ushort i = dac; i < 230; i++)
                {
                    Horiz.Set_U(i);
                    UDAC = i;
                    float u = 0;
                    float ii = 0;
                    Horiz.Get_UI(ref u, ref ii);
                    if (ii > 30)
                        break;
                }
                await System.Threading.Tasks.Task.Delay(3000);

                await System.Threading.Tasks.Task.Delay(1000);

                // A refused mode switch throws, so the catch block reports it.
                if (!Horiz.RegCmd_CHKOFF_ModeCHARGE())
                    throw new Exception("Failed to switch to continuous communication mode".Loc("Не удалось перейти в режим непрерывной связи"));
                await System.Threading.Tasks.Task.Delay(100);

                // Makes four attempts (0 to 3). Each sets DAC 0, powers on, waits 1 s, and reads
                // the status back into dac and the status word. It succeeds when the readback DAC
                // is 0 and the power bit is set; if the fourth attempt fails, it throws with both
                // values.
                for (int attempt = 0; attempt <= 3; attempt++)
                {
                    Horiz.Set_U(0);
                    await System.Threading.Tasks.Task.Delay(15);
                    Horiz.TurnPowerON();
                    await System.Threading.Tasks.Task.Delay(1000);
                    ushort statuDummy = 0;
                    Horiz.GetStatusAdap(ref dac, ref statuDummy);
                    HorizInfoFrame hif = new HorizInfoFrame() { Status = statuDummy };
                    if (dac == 0 && hif.PowerOn)
                    {
                        break;
                    }
                    else
                    {
                        if (attempt == 3)
                            throw new Exception("Power supply setting error\r\nDAC=".Loc("Ошибка установки питания\r\nDac=") + dac + " PowerOn=" + hif.PowerOn);
                    }
                }

                if (!Horiz.RegCmd_CON_ChargeKeys())
                    throw new Exception("Failed to enable charge and discharge switches".Loc("Не удалось включение зарядного и разрядного ключей"));

                await System.Threading.Tasks.Task.Delay(100);
                Horiz.StartCharge();
                bool chargeStarted = false;

                // Polls status once a second for up to 30 s. Frames before the charge bit first
                // appears are skipped, and the first one with it set only marks the start. After
                // that, losing the charge bit throws, and leaving battery-check mode ends the
                // wait. If the time runs out, the loop also exits and reaches the ChargeOn
                // assignment.
                DateTime checkStartTime = DateTime.Now;
                while (true)
                {
                    if ((DateTime.Now - checkStartTime).TotalSeconds > 30)
                        break;

                    await System.Threading.Tasks.Task.Delay(1000);
                    ushort statu = 0;
                    Horiz.GetStatusAdap(ref dac, ref statu);

                    HorizInfoFrame hif = new HorizInfoFrame() { Status = statu };
                    if (!chargeStarted && hif.ChargeOn)
                    {
                        chargeStarted = true;
                        continue;
                    }
                    else
                    {
                        if (!chargeStarted)
                            continue;
                    }

                    await GlobalUI.UI.DoEventsAsync();

                    ChargeStatusV3 = hif.ChargeStatusV3;

                    if (!hif.ChargeOn)
                        throw new Exception("Возможно, Вы используете батареи не предназначенные для зарядки");

                    if (!hif.ChargeInBatCheckMode)
                        break;



                }

                // Reached only if no step threw.
                ChargeOn = true;

            }
            catch (Exception ex)
            {
                if (progr)
                    await Progress.CloseAsync();
               await GlobalUI.UI.ShowErrorMessageBoxAsync("Failed to enable charging:\r\n".Loc("Не удалось включить заряд:\r\n") + ex.Message, "Горизонталь");
            }
            finally
            {
                
                // Runs on success and failure alike: it resets the status text, re-enables the
                // panel and resumes exchange.
                if (progr)
                    await Progress.CloseAsync();
                ChargeStatusV3 = "---";
                PowerPanelEnabled = true;
                Horiz.SuspendExchange = false;
            }
        }

        /// <summary>
        /// Sends the discharge-off command and clears only the local DoDischarge flag.
        /// </summary>
        public void TurnOffDischarg()
        {
            if (Horiz == null)
                return;
            Horiz.SetDisChargeOFF();
            DoDischarge = false;
        }

        /// <summary>
        /// Stops logging even when no Horiz registrator is current.
        /// </summary>
        public void TurnOffCharge()
        {
            if (Horiz != null)
                Horiz.EndCharge();
            StopChargeLOG();
        }

        /// <summary>
        /// Null means charge logging is off. StartChargeLOG sets it, StopChargeLOG clears it, and
        /// AddChargeLOGData checks it.
        /// </summary>
        string ChargeLOGFile = null;
        DateTime ChargeLOGStartTime = DateTime.Now;

        /// <summary>
        /// Creates the log folder under the application path and names the file with the current
        /// date string. It then appends the header row; if that file already exists, a second
        /// header is appended to it. Fields are separated by "; ".
        /// </summary>
        public void StartChargeLOG()
        {
            string dir = Path.Combine(RegPaths.App, "Horiz\\HorizLogs\\ChargeLOG\\");
            Directory.CreateDirectory(dir);
            ChargeLOGFile = Path.Combine(dir, "[" + StringExtentions.GetDateString(true) + "] ChargeLOG.csv");
            ChargeLOGStartTime = DateTime.Now;
            File.AppendAllText(ChargeLOGFile, string.Format("{0}; {1}; {2}; {3}; {4}; \r\n",
             "Time",
             "U",
             "I",
             "ChargeCapacity",
             "DischargeCapacity"));
        }
        private void AddChargeLOGData(HorizInfoFrame info)
        {
            if (ChargeLOGFile == null)
                return;
            if (!info.ChargeOn)
                return;

            // Whole seconds since logging started; for example, 90.7 s is written as 90.
            int t=(int)(DateTime.Now - ChargeLOGStartTime).TotalSeconds;

            File.AppendAllText(ChargeLOGFile, string.Format("{0}; {1}; {2}; {3}; {4}; \r\n",
                 t, info.U, info.I, info.ChargeCapacity, info.DisChargeCapacity));
        }

        public void StopChargeLOG()
        {
            ChargeLOGFile = null;
        }

        /// <summary>
        /// Shows an error box if the device's time sync returns false, and a confirmation box
        /// otherwise.
        /// </summary>
        public async System.Threading.Tasks.Task SyncTime()
        {
            if (Horiz == null)
                return;
            if (!Horiz.SyncTime())
                await GlobalUI.UI.ShowErrorMessageBoxAsync("Failed to synchronize time".Loc("Не удалось синхронизировать время"), "Horizontal".Loc("Горизонталь"));
            else
                await GlobalUI.UI.ShowMessageBoxAsync("Time synchronized".Loc("Время синхронизированно"), "Horizontal".Loc("Горизонталь"));
        }

        /// <summary>
        /// If a module state already exists, it is only reset and the method returns; GetIDs is
        /// called only when CurrentModuleState is null.
        /// </summary>
        public void GetID()
        {
            if (Horiz == null)
                return;
            if (Horiz.CurrentModuleState != null)
            {
                Horiz.CurrentModuleState.ResetOnNewModule();
                return;
            }
            Horiz.GetIDs();
        }
    }
}
