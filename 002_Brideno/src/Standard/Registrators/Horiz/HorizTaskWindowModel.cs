/*
 * View model behind a window that prepares, writes and cancels a logging task on a
 * HorizRegistrator. Start date, days, hours and minutes feed CalcDuration, which keeps EndTime
 * current. The constructor fills defaults, may restore the last saved task from LastTaskFileName,
 * and picks the device settings whose name matches the connected device. Choosing settings
 * rebuilds the gain, mode and polling-period choices. SetTask checks the inputs through CheckTask,
 * builds an HrzHeader, sends it to the registrator and saves it to the same file that the next
 * constructor reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Brideno.Registrators.Horiz;
using static Brideno.GlobalUI;

namespace Brideno.Standard.Registrators.Horiz
{
    /// <summary>
    /// Each public setter raises PropertyChanged for data binding, and some also run side effects
    /// such as recomputing EndTime or sending the acoustic gain to the device.
    /// </summary>
    public class HorizTaskWindowModel : System.ComponentModel.INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Null whenever the current registrator is not a HorizRegistrator, so most members test it
        /// before touching device state.
        /// </summary>
        HorizRegistrator Horiz { get { return Registrator.Current as HorizRegistrator; } }

        bool _DeviceNotFound;
        /// <summary>
        /// Starts as true in the constructor and becomes false only when a connected device's name
        /// matches an entry in SettingsList; SetTask asks for confirmation while it is true.
        /// </summary>
        public bool DeviceNotFound
        {
            get
            {
                return _DeviceNotFound;
            }
            set
            {
                _DeviceNotFound = value;
                OnPropertyChanged(nameof(DeviceNotFound));
            }
        }
        DateTime _StartDate;
        /// <summary>
        /// The setter recomputes EndTime before notifying, so EndTime always follows the latest
        /// start.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return _StartDate;
            }
            set
            {
                _StartDate = value;
                CalcDuration();
                OnPropertyChanged(nameof(StartDate));
            }
        }
        int _Days;
        /// <summary>
        /// Days, Hours and Minutes all recompute EndTime after notifying, so the end time stays
        /// equal to StartDate plus the three fields.
        /// </summary>
        public int Days
        {
            get
            {
                return _Days;
            }
            set
            {
                _Days = value;
                OnPropertyChanged(nameof(Days));
                CalcDuration();
            }
        }

        int _Hours;
        public int Hours
        {
            get
            {
                return _Hours;
            }
            set
            {
                _Hours = value;
                OnPropertyChanged(nameof(Hours));
                CalcDuration();
            }
        }

        int _Minutes;
        public int Minutes
        {
            get
            {
                return _Minutes;
            }
            set
            {
                _Minutes = value;
                OnPropertyChanged(nameof(Minutes));
                CalcDuration();
            }
        }
        string _Well;
        public string Well
        {
            get => _Well;
            set
            {
                _Well = value;
                OnPropertyChanged(nameof(Well));
            }
        }

        string _Mest;
        public string Mest
        {
            get => _Mest;
            set
            {
                _Mest = value;
                OnPropertyChanged(nameof(Mest));
            }
        }


        /// <summary>
        /// All candidate polling periods in ascending order; the memory estimate in CheckTask
        /// multiplies seconds by 1000 and divides by the period, which treats these values as
        /// milliseconds.
        /// </summary>
        public int[] Periods { get; set; } = { 125, 250, 375, 500, 750, 1000, 1250, 1500, 2000, 3000 };
        public List<HorizDeviceSettings> SettingsList { get; set; }

        /// <summary>
        /// The subset of Periods offered to the user, rebuilt whenever SelectedSettings changes.
        /// </summary>
        public ObservableCollection<int> VisiblePeriods { get; set; } = new ObservableCollection<int>();

        /// <summary>
        /// The saved assembly's items, which the task writes into its header.
        /// </summary>
        public List<HorizAsmItem> AsmItems => HorizAsm.Load().Items;

        /// <summary>
        /// AsmItems reloads the assembly on every read, so raising the notification makes bindings
        /// fetch fresh items from storage.
        /// </summary>
        public void AsmChanged() => OnPropertyChanged(nameof(AsmItems));

        HorizDeviceSettings _SelectedSettings;
        public HorizDeviceSettings SelectedSettings
        {
            get => _SelectedSettings;
            set
            {
                _SelectedSettings = value;
                SelectedSelectedSettingsChanged();
                OnPropertyChanged(nameof(SelectedSettings));
            }
        }

        /// <summary>
        /// Default period used until a settings selection replaces it with the first visible
        /// period.
        /// </summary>
        int _SelectedPeriod = 250;

        DateTime _EndTime;
        /// <summary>
        /// VisiblePeriods is filled first, and StartDate is set before Minutes so EndTime is
        /// computed from the new start; with the defaults, opening at 10:00 gives a start of 10:06
        /// and an end of 10:16.
        /// </summary>
        public HorizTaskWindowModel(int timeShiftMin = 6, int durationMin = 10, bool loadLastTask = true)
        {
            foreach (int p in Periods)
            {
                VisiblePeriods.Add(p);
            }

            StartDate = DateTime.Now.AddMinutes(timeShiftMin);
            Minutes = durationMin;

            HrzHeader hrz_task = GetCurrentTask();
            // A saved task is restored only if its start lies in the future and less than seven
            // days ahead; otherwise the defaults stay.
            if (loadLastTask && hrz_task != null)
            {
                if (hrz_task.RTC_time_to_start > DateTime.Now)
                {
                    if (hrz_task.RTC_time_to_start < DateTime.Now.AddDays(7))
                    {
                        StartDate = hrz_task.RTC_time_to_start;
                        // The saved duration is split into whole days, hours and minutes, so 1 day
                        // 2 h 30 min 15 s becomes 1, 2 and 30, and the seconds are dropped from
                        // the new EndTime.
                        TimeSpan dur = hrz_task.RTC_time_to_stop - hrz_task.RTC_time_to_start;
                        Days = dur.Days;
                        Hours = dur.Hours;
                        Minutes = dur.Minutes;
                    }
                }
            }
            Well = WellInfo.CurrentWellInfo.Well;
            Mest = WellInfo.CurrentWellInfo.Mest;

            // If the list is empty, the device is not connected, or no name matches,
            // DeviceNotFound stays true; with a non-empty list the first entry remains selected.
            SettingsList = HorizRegistrator.GetAllSettings();
            DeviceNotFound = true;
            if (SettingsList.Count > 0)
            {
                // Assigning SelectedSettings runs SelectedSelectedSettingsChanged, which also
                // reads the device mode when Horiz is available.
                SelectedSettings = SettingsList[0];
                if (this.Horiz != null && this.Horiz.DeviceConnected)
                {
                    foreach (HorizDeviceSettings s in SettingsList)
                    {
                        if (s.Name == this.Horiz.CurrentModuleState.ConnectedDeviceInfo.Name)
                        {
                            SelectedSettings = s;
                            DeviceNotFound = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One fixed file under RegPaths.App, written by SeveCurrentTask and read back by
        /// GetCurrentTask.
        /// </summary>
        public static string LastTaskFileName { get => Path.Combine(RegPaths.App, "LastHorizTask.task"); }


        /// <summary>
        /// Returns null when the file is missing; otherwise it makes up to three read attempts,
        /// sleeping 500, 600 and 700 ms after each IOException, and returns null if all fail. Other
        /// exception types are not caught.
        /// </summary>
        HrzHeader GetCurrentTask()
        {
            if (File.Exists(LastTaskFileName))
            {
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        HrzHeader h = new HrzHeader(LastTaskFileName);
                        return h;
                    }
                    catch (IOException)
                    {
                        Thread.Sleep(500 + i * 100);
                    }
                }
            }
            return null;
        }
        public int SelectedPeriod
        {
            get => _SelectedPeriod;
            set
            {
                _SelectedPeriod = value;
                OnPropertyChanged(nameof(SelectedPeriod));
            }
        }

        public DateTime EndTime
        {
            get => _EndTime;
            set
            {
                _EndTime = value;
                OnPropertyChanged(nameof(EndTime));
            }
        }

        /// <summary>
        /// Example: StartDate 10:06 with Days 0, Hours 1, Minutes 30 gives EndTime 11:36. The
        /// TimeSpan constructor carries over large values, so Minutes 90 adds 1 h 30 min.
        /// </summary>
        public void CalcDuration()
        {
            TimeSpan t = new TimeSpan(this.Days,
                                      this.Hours,
                                      this.Minutes,
                                      0);

            EndTime = StartDate + t;
        }
        /// <summary>
        /// Both picker handlers only recompute EndTime, which the bound setters already do.
        /// </summary>
        private void Start_dateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            CalcDuration();
        }

        private void Duration_dateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            CalcDuration();
        }

        /// <summary>
        /// Caption used for every message box this model shows.
        /// </summary>
        string Text => "Постановка задания";
        /// <summary>
        /// Asks the two confirmation questions first: one only when the last battery reading is
        /// under 13, then the memory-clear warning. It then gathers every validation error into one
        /// message so the user sees all problems at once. Returns false on any refusal or error.
        /// </summary>
        async Task<bool> CheckTask()
        {
            if (this.Horiz.CurrentModuleState.LastUBatt < 13)
            {
                string ubat_str = this.Horiz.CurrentModuleState.LastUBatt.ToString("0.0") + " В";
                string question = StringExtentions.Loc("Critically low battery voltage (" + ubat_str + ")\r\nAre you sure you want to continue creating the logging task?",
                                                       "Критически низкое напряжение батарей (" + ubat_str + ")\r\nВы уверены, что хотите продолжить постановку задания на регистрацию?", null);
                if (!await UI.ShowQuestionMessageBoxAsync(question, Text, true))
                {
                    return false;
                }
            }
            if (!await UI.ShowQuestionMessageBoxAsync(StringExtentions.Loc("Creating a new logging task will clear the recorder memory.\r\nContinue?",
                                                                           "Постановка нового задания на регистрацию приведёт к очистке памяти регистратора.\r\nПродолжить?", null), Text, false))
            {
                return false;
            }
            string error_str = "";
            // The start must be at least one minute after the current time, not merely in the
            // future.
            if (StartDate < DateTime.Now.AddMinutes(1))
            {
                error_str += StringExtentions.Loc("Logging start time must be later than the current time\r\n",
                                                  "Время начала регистрации должно быть больше текущего времени\r\n", null);
            }
            if (Days == 0 && Hours == 0 && Minutes == 0)
            {
                error_str += StringExtentions.Loc("Recording duration cannot be zero\r\n",
                                                  "Продолжительность записи не может быть равна нулю\r\n", null);
            }
            HorizDeviceSettings settings = SelectedSettings;
            // The memory check is skipped when there is no registrator, no settings or no
            // calibrations.
            if (this.Horiz != null && settings != null && this.Horiz.CurrentModuleState.Calibrations != null)
            {
                // Estimate in decimal: FileBlockSize times seconds times 1000 divided by the
                // period, plus 10240. Example: block size 64 for one hour (3600 s) at 250 gives
                // 921600 plus 10240, so 931840 bytes are compared with CapacityBytes.
                decimal total_sec = (decimal)(EndTime - StartDate).TotalSeconds;
                if (settings.FileBlockSize * total_sec * 1000 / SelectedPeriod + 10240 > this.Horiz.CurrentModuleState.Calibrations.CapacityBytes)
                {
                    error_str += StringExtentions.Loc("Insufficient memory space in the recorder\r\nReduce the recording duration or the device polling period\r\n",
                                                      "Недостаточно места в памяти регистратора\r\nУменьшите время регистрации либо период опроса прибора\r\n", null);
                }

            }

            if (error_str.Length > 0)
            {
                await UI.ShowErrorMessageBoxAsync(error_str, Text);
                return false;
            }
            return true;
        }

        public bool NoMessages { get; set; }

        bool _CanPressOK;
        public bool CanPressOK
        {
            get => _CanPressOK;
            set
            {
                _CanPressOK = value;
                OnPropertyChanged(nameof(CanPressOK));
            }
        }

        int _NLogging;

        public int NLogging
        {
            get => _NLogging;
            set
            {
                _NLogging = value;
                OnPropertyChanged(nameof(NLogging));
            }
        }
        /// <summary>
        /// With showMessages false every dialog is skipped, including the checks in CheckTask, and
        /// write failures are rethrown instead of shown. It returns true only after the device
        /// accepts the task and the header has been saved.
        /// </summary>
        public async Task<bool> SetTask(bool showMessages = true)
        {
            if (DeviceNotFound)
            {
                HorizDeviceSettings s = SelectedSettings;
                // The selected settings object is shown through its string form; if the user
                // declines, nothing is written.
                string msg = StringExtentions.Loc(string.Format("Warning!\r\nThe device type could not be determined automatically!\r\nMake sure the device is connected and powered on. Continue creating the logging task with the selected device: '{0}'?", s),
                                                  "Внимание!\r\nТип прибора не определен автоматически!\r\nУбедитесь, что прибор подключен и питание установлено. Продолжить постановку задания с выбранным прибором: '" + s + "'?", null);
                if (showMessages && !await UI.ShowQuestionMessageBoxAsync(msg, Text, true))
                {
                    return false;
                }
            }
            if (showMessages && !await CheckTask())
            {
                return false;
            }
            try
            {
                CanPressOK = false;
                HorizDeviceSettings settings = SelectedSettings;
                if (this.Horiz != null && settings != null)
                {
                    // The well and field are copied into the shared WellInfo before the header is
                    // built, so they are kept even if the write fails later.
                    WellInfo.CurrentWellInfo.Well = this.Well;
                    WellInfo.CurrentWellInfo.Mest = this.Mest;
                    HorizCalibrations calibs = this.Horiz.CurrentModuleState.Calibrations;
                    DateTime now = DateTime.Now;
                    HrzHeader hrz_task = new HrzHeader();
                    hrz_task.PribName = settings.Name;
                    hrz_task.Asm = HorizAsm.Load();

                    hrz_task.RecordPointsDic = settings.RecordPointsDic;

                    hrz_task.Hole = this.Well;
                    hrz_task.Field = this.Mest;
                    hrz_task.NLogging = NLogging;

                    hrz_task.RTC_time_to_start = this.StartDate;
                    hrz_task.RTC_time_to_stop = this.EndTime;
                    hrz_task.SyncDateTime = DateTime.Now;
                    // Both offsets are measured from the single captured value of now, so they
                    // share one reference point; a start six minutes ahead gives TimeStartSec 360.
                    // SyncDateTime reads the clock separately.
                    hrz_task.TimeStartSec = (int)(hrz_task.RTC_time_to_start - now).TotalSeconds;
                    hrz_task.TimeStopSec = (int)(hrz_task.RTC_time_to_stop - now).TotalSeconds;
                    hrz_task.RegDuration = (int)(hrz_task.RTC_time_to_stop - hrz_task.RTC_time_to_start).TotalSeconds;

                    hrz_task.PribType = settings.DeviceTypeCode;

                    // PribSN is set only when a connected device with settings is present;
                    // otherwise the header keeps its default value.
                    if (this.Horiz.DeviceConnected && this.Horiz.CurrentModuleState.ConnectedDeviceInfo != null && this.Horiz.CurrentModuleState.ConnectedDeviceInfo.Settings != null)
                    {
                        if (this.Horiz.CurrentModuleState.ConnectedDeviceInfo.Settings.IsAsm)
                        {
                            int low = this.Horiz.CurrentModuleState.ConnectedDeviceInfo.Serial;
                            int upp = this.Horiz.CurrentModuleState.ConnectedDeviceInfo.Serial2;
                            // Devices whose settings are IsAsm combine two serial halves, the
                            // second shifted 16 bits up: low 0x1234 and upp 0x0002 give
                            // 0x00021234.
                            hrz_task.PribSN = low | (upp << 16);
                        }
                        else
                        {
                            hrz_task.PribSN = this.Horiz.CurrentModuleState.ConnectedDeviceInfo.Serial;
                        }
                    }
                    hrz_task.RegFreq = this.SelectedPeriod;
                    hrz_task.FileName = Translit.Translate(settings.Name);
                    hrz_task.BlockSize = settings.FileBlockSize;
                    // Recorders whose calibrations report IsAR150 use the alternate block size,
                    // while the memory estimate in CheckTask uses FileBlockSize.
                    if (calibs != null && calibs.IsAR150)
                    {
                        hrz_task.BlockSize = settings.FileBlockSizeAR150;
                    }
                    if (calibs != null)
                    {
                        hrz_task.AI = calibs.Ai;
                        hrz_task.AUBat = calibs.Aubat;
                        hrz_task.AUSurf = calibs.Ausurf;
                        hrz_task.RegSN = calibs.RegSN;
                        hrz_task.RegFirmwareVer = calibs.FirmwareVer;
                        hrz_task.RegVer = calibs.RegVer;
                        hrz_task.NoClb = calibs.NoClb;
                    }
                    hrz_task.Kb = 0.22f;
                    // PribParam holds the gain code unless the settings offer more than one mode;
                    // then it holds the zero-based index of SelectedMode in Modes, which IndexOf
                    // reports as -1 if the mode is absent.
                    hrz_task.PribParam = this.AcGainCode;
                    if (settings.ModesList.Length > 1)
                    {
                        int mode = Modes.ToList().IndexOf(SelectedMode);
                        hrz_task.PribParam = mode;
                    }
                    hrz_task.Decim = 170;
                    hrz_task.ReceiveInfoCollection = settings.ReceiveInfoCollection;

                    // The checksum is computed after every field is filled, so any field assigned
                    // after this line would not be covered by it.
                    hrz_task.CalcCRC_CS();
                    // MakeTask runs on the thread pool; a first failure is retried once, and a
                    // second failure is rethrown to the outer catch.
                    for (int i = 0; i < 2; i++)
                    {
                        try
                        {
                            await Task.Run(() => this.Horiz.MakeTask(hrz_task));
                            break;
                        }
                        catch
                        {
                            if (i > 0)
                            {
                                throw;
                            }
                        }
                    }
                    
                    if (showMessages)
                    {
                        await UI.ShowMessageBoxAsync(StringExtentions.Loc("Logging task successfully added", "Задание успешно добавлено", null), Text);
                    }
                    // The header is saved only after a successful write, so the next window
                    // restores the task that was actually sent.
                    SeveCurrentTask(hrz_task);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // In silent mode the exception is rethrown to the caller; otherwise it is shown
                // and false is returned.
                string error_msg = StringExtentions.Loc("Failed to write the logging task:\r\n", "Не удалось записать задание на регистрацию:\r\n", null) + ex.Message;
                if (showMessages)
                {
                    await UI.ShowErrorMessageBoxAsync(error_msg, Text);
                }
                else
                {
                    throw ex;
                }
                return false;
            }
            // Reached when Horiz or SelectedSettings is null; nothing is written and no message is
            // shown.
            return false;
        }

        /// <summary>
        /// File.Create replaces any earlier file. After an IOException it waits 500 ms and tries
        /// again, up to three times, then gives up without reporting.
        /// </summary>
        public static void SeveCurrentTask(HrzHeader h)
        {
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    using (FileStream file = File.Create(LastTaskFileName))
                    {
                        h.Write(new BinaryWriter(file));
                    }
                    break;
                }
                catch (IOException)
                {
                    Thread.Sleep(500);
                }
            }
        }


        bool _AcGainVisible;
        public bool AcGainVisible
        {
            get => _AcGainVisible;
            set
            {
                _AcGainVisible = value;
                OnPropertyChanged(nameof(AcGainVisible));
            }
        }

        int _AcMaxGain;
        public int AcMaxGain
        {
            get => _AcMaxGain;
            set
            {
                _AcMaxGain = value;
                OnPropertyChanged(nameof(AcMaxGain));
            }
        }

        int _AcGain1;
        public int AcGain1
        {
            get => _AcGain1;
            set
            {
                _AcGain1 = value;
                // Each change to either gain digit immediately sends the combined AcGainCode to
                // the registrator.
                this.Horiz.SetAcGain(AcGainCode);
                OnPropertyChanged(nameof(AcGain1));
            }
        }

        int _AcGain2;
        public int AcGain2
        {
            get => _AcGain2;
            set
            {
                _AcGain2 = value;
                this.Horiz.SetAcGain(AcGainCode);
                OnPropertyChanged(nameof(AcGain2));
            }
        }

        /// <summary>
        /// AcGain2 is the tens digit and AcGain1 the units, so AcGain1 3 with AcGain2 2 gives 23.
        /// </summary>
        public int AcGainCode { get => AcGain1 + AcGain2 * 10; }

        bool _ModesVisible;
        string _SelectedMode;
        string[] _Modes;

        public bool ModesVisible
        {
            get => _ModesVisible;
            set
            {
                _ModesVisible = value;
                OnPropertyChanged(nameof(ModesVisible));
            }
        }

        public string SelectedMode
        {
            get => _SelectedMode;
            set
            {
                _SelectedMode = value;
                OnPropertyChanged(nameof(SelectedMode));
            }
        }

        public string[] Modes
        {
            get => _Modes;
            set
            {
                _Modes = value;
                OnPropertyChanged(nameof(Modes));
            }
        }

        /// <summary>
        /// Refreshes gain visibility, the mode choice and the allowed periods from the new
        /// settings. The device mode is one-based and defaults to 1, so Modes[mode - 1] selects the
        /// first mode when no registrator is present.
        /// </summary>
        void SelectedSelectedSettingsChanged()
        {
            HorizDeviceSettings s = SelectedSettings;
            if (s != null)
            {
                AcGainVisible = s.HasAcoustics && s.AcGainControl;
                AcMaxGain = s.AcGainCodeMax;
                ModesVisible = false;
                if (s.ModesList.Length > 1)
                {
                    int mode = 1;
                    if (this.Horiz != null)
                    {
                        mode = this.Horiz.CurrentModuleState.Mode;
                    }
                    Modes = s.ModesList;
                    SelectedMode = Modes[mode - 1];
                    ModesVisible = true;
                }

                // Cicle is rounded to a multiple of 125, and only periods at or above it are kept.
                // Cicle 300 gives 2.4, rounded to 2, so n is 250 and periods 250 to 3000 remain.
                // Decimal Math.Round rounds halves to even, so Cicle 312.5 also gives 250.
                int n = (int)Math.Round(s.Cicle / 125M) * 125;
                VisiblePeriods.Clear();
                foreach (int p in Periods)
                {
                    if (p >= n)
                    {
                        VisiblePeriods.Add(p);
                    }
                }
                // The shortest allowed period becomes the selection, replacing any earlier choice.
                SelectedPeriod = VisiblePeriods[0];
            }
        }

        /// <summary>
        /// Returns silently when there is no registrator or the user declines; a failure from the
        /// registrator is shown in a message box and not thrown.
        /// </summary>
        public async Task CancelTask()
        {
            if (this.Horiz == null || !await UI.ShowQuestionMessageBoxAsync(StringExtentions.Loc("Are you sure you want to cancel the logging task?", "Вы уверены, что хотите отменить задание на регистрацию?", null), Text, true))
            {
                return;
            }
            try
            {
                this.Horiz.CancelTask();
                await UI.ShowMessageBoxAsync(StringExtentions.Loc("Logging task canceled", "Задание отменено", null), Text);
            }
            catch (Exception ex)
            {
                string error_msg = StringExtentions.Loc("Failed to cancel the logging task:\r\n", "Не удалось отменить задание на регистрацию:\r\n", null) + ex.Message;
                await UI.ShowErrorMessageBoxAsync(error_msg, Text);
            }
        }

    }
}
