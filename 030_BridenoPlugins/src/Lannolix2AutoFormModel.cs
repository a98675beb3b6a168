/*
 * Drives an assembly of downhole modules through the current registrator. It loads and saves an
 * XML settings file, exposes bindable labels and panel flags, and runs three kinds of
 * BackgroundWorker job: link tuning, reading the assembly table, and opening or closing one
 * module. The workers run off the UI thread and send both status strings and RegCommand objects
 * through ReportProgress, and the shared OnMTProgress handler logs the strings and carries out the
 * commands. SetData must be fed every incoming frame, because it stores CurrentFrame and raises
 * the DataUpdated flag that WaitNewData polls; without it every worker times out. A successful
 * table read rebuilds the module table, the channel offsets, the device config and the planshet,
 * then stores the table in Config.
 */
using Brideno.Plugins.Lannolix2Auto;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Brideno.Plugins
{
    /// <summary>
    /// Every bindable setter below raises PropertyChanged unconditionally, even when the new value
    /// equals the old one, so views refresh on each assignment from SetData.
    /// </summary>
    public class Lannolix2AutoFormModel : INotifyPropertyChanged
    {
        private Brideno.Registrators.AktorGekatControler485 AktorGekat;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName only when it is omitted; the setters here pass
        /// nameof explicitly, which gives the same name.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #region ConfigFile

        /// <summary>
        /// Built by plain string concatenation on every read, so UserDeviceSettingsPath must
        /// already end with a directory separator for the file to land inside that folder.
        /// </summary>
        public string ConfigFile
        {
            get
            {
                return Brideno.RegPaths.UserDeviceSettingsPath + "Lannolix2AutoConfig.xml";
            }
        }

        /// <summary>
        /// If the file exists it is deserialized, with failures handled as noted inside. If it is
        /// missing, a default config is created and written out at once, so the next start reads a
        /// file instead of rebuilding defaults.
        /// </summary>
        public void LoadConfig()
        {
            if (System.IO.File.Exists(ConfigFile))
            {
                this.Config = new Lannolix2AutoConfig();
                try
                {
                    // A file that fails to read leaves the default config in place; a result that
                    // is not Lannolix2AutoConfig leaves Config null.
                    this.Config = PluginConfig.FromFile(ConfigFile, typeof(Lannolix2AutoConfig)) as Lannolix2AutoConfig;
                }
                catch
                { }
            }
            else
            {
                // A freshly created default is saved immediately, so the file exists from the
                // first run onward.
                this.Config = new Lannolix2AutoConfig();
                Config.Save(ConfigFile);
            }
        }
        #endregion /ConfigFile
        /// <summary>
        /// Получить опись для модуля Магис-2АВТО
        /// </summary>
        public AsmAutoDetectEntry GetAsmEntry(OpenCloseParams prms)
        {
            // Returns the first table entry that has a recognised device (non-null PltEntry) and
            // that prms claims through IsMyEntry, or null if none does; when several match, table
            // order decides. Config.Table must be non-null, so callers check it first.
            return Config.Table.FirstOrDefault(en =>
            {
                return en.PltEntry != null && prms.IsMyEntry(en);
            });
        }
        #region log
        /// <summary>
        /// The collection gets the bare message, while the file record is prefixed with the long
        /// time string and followed by a blank line. The file is opened in append mode and closed
        /// on every call, and LogMessageAdded fires only after both the collection and the file are
        /// updated.
        /// </summary>
        private void AddLog(string str)
        {
            var time = DateTime.Now.ToLongTimeString();
            var fileRecord = time + "\r\n" + str + "\r\n\n";
            this.LogMessages.Add(str);
            using (var sr = new System.IO.StreamWriter(LogFile, true))
            {
                sr.Write(fileRecord);
            }
            LogMessageAdded?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler<EventArgs> LogMessageAdded;

        /// <summary>
        /// Empty until the constructor builds the real path, which it does before InitSpd and
        /// LoadConfig run.
        /// </summary>
        private string LogFile = "";
        #endregion /log

        #region public properties
        /// <summary>
        /// Passed as the owner window to the settings editor and the assembly editor.
        /// </summary>
        public ILannolix2AutoForm MainWindow { get; set; }
        /// <summary>
        /// Not created here and must be assigned before frames arrive, because SetData, CurMtOk and
        /// every worker call through it. StartReadAsm and ReadAsmComplited toggle its
        /// SuspendPlugins flag.
        /// </summary>
        public Lannolix2AutoStatus Lannolix2AutoStatus { get; set; }

        /// <summary>
        /// Reads through Config on each access, so it follows every replacement of Config by the
        /// settings dialog or by a completed table read.
        /// </summary>
        public Lannolix2AutoTablesData Table
        {
            get
            {
                return this.Config.Table;
            }
        }
        /// <summary>
        /// The default instance is replaced by LoadConfig, which the constructor calls.
        /// </summary>
        public Lannolix2AutoConfig Config { get; set; } = new Lannolix2AutoConfig();
        public ObservableCollection<string> LogMessages { get; set; } = new ObservableCollection<string>();
       
        /// <summary>
        /// Cleared and rebuilt on each call to SetData(RegistredData, RegData), with one item per
        /// table entry whose device was recognised.
        /// </summary>
        public ObservableCollection<KeyValueItem> ReceiveStateItems { get; set; } = new ObservableCollection<KeyValueItem>();
        /// <summary>
        /// Starts true so the action buttons are usable before any worker has run; every worker
        /// start sets it false and every completion sets it back.
        /// </summary>
        private bool _ActionsPanelEnabled = true;
        
        /// <summary>
        /// Maps a speed label shown to the user to the registrator command string that sets that
        /// speed. OnMTProgress and SetSpeed_button_Click look commands up by the label.
        /// </summary>
        public Dictionary<string, string> SpdCmd { get; set; } = new Dictionary<string, string>();
       
        #endregion / public properties


        /// <summary>
        /// The order matters: the controller is chosen first, then the log path is fixed so later
        /// AddLog calls have a file, then the speed table is filled before the config is loaded.
        /// </summary>
        public Lannolix2AutoFormModel()
        {
            // The Aktor/Gekat power mode picks the base controller; every other mode uses the Kairos
            // one.
            this.AktorGekat = Brideno.Reg3Config.Instance.V3ExtPowerMode == Brideno.V3ExtPowerMode.Aktor_Gekat ? new Brideno.Registrators.AktorGekatControler485() : new Brideno.Registrators.AktorGekatControler485Kairos();
            // The file name is fixed once per model instance: RecordedDataPath, a bracketed date
            // string, then a constant suffix. Every AddLog call for this instance appends to that
            // one file.
            LogFile = Brideno.RegPaths.RecordedDataPath + "[" + Brideno.StringExtentions.GetDateString(true) + "] " + "LANNOLIX LOG.txt";
            InitSpd();
            LoadConfig();
        }


        #region binding props


        /// <summary>
        /// Holds a key of SpdCmd. OnMTProgress sets it when a worker reports a speed label, and
        /// SetSpeed_button_Click sends the command stored under it.
        /// </summary>
        public string SelectedSpeed
        {
            get
            {
                return this._SelectedSpeed;
            }
            set
            {
                this._SelectedSpeed = value;
                OnPropertyChanged(nameof(SelectedSpeed));
            }
        }
        public string StatusLabelText
        {
            get
            {
                return this._StatusLabelText;
            }
            set
            {
                this._StatusLabelText = value;
                OnPropertyChanged(nameof(StatusLabelText));
            }
        }
        public bool UIPanelVisible
        {
            get
            {
                return this._UIPanelVisible;
            }
            set
            {
                this._UIPanelVisible = value;
                OnPropertyChanged(nameof(UIPanelVisible));
            }
        }
        public bool ActionsPanelEnabled
        {
            get
            {
                return this._ActionsPanelEnabled;
            }
            set
            {
                this._ActionsPanelEnabled = value;
                OnPropertyChanged(nameof(ActionsPanelEnabled));
            }
        }


        public bool CancelButtonVisible
        {
            get
            {
                return this._CancelButtonVisible;
            }
            set
            {
                this._CancelButtonVisible = value;
                OnPropertyChanged(nameof(CancelButtonVisible));
            }
        }
        public string MTStatusLabelText
        {
            get
            {
                return this._MTStatusLabelText;
            }
            set
            {
                this._MTStatusLabelText = value;
                OnPropertyChanged(nameof(MTStatusLabelText));
            }
        }

        /// <summary>
        /// Holds a colour name as a string, set to "Green" or "Red" by SetData from CurMtOk, not a
        /// Color value.
        /// </summary>
        public string MTStatusLabelColor
        {
            get
            {
                return this._MTStatusLabelColor;
            }
            set
            {
                this._MTStatusLabelColor = value;
                OnPropertyChanged(nameof(MTStatusLabelColor));
            }
        }

        /// <summary>
        /// Set true in SetData when the frame reports a non-zero single-module address in word 15,
        /// and false when a good frame reports zero.
        /// </summary>
        public bool FullModePanelVisible
        {
            get
            {
                return this._FullModePanelVisible;
            }
            set
            {
                this._FullModePanelVisible = value;
                OnPropertyChanged(nameof(FullModePanelVisible));
            }
        }
        public string MonoModuleLabelText
        {
            get
            {
                return this._MonoModuleLabelText;
            }
            set
            {
                this._MonoModuleLabelText = value;
                OnPropertyChanged(nameof(MonoModuleLabelText));
            }
        }
        public string ReleLabelText
        {
            get
            {
                return this._ReleLabelText;
            }
            set
            {
                this._ReleLabelText = value;
                OnPropertyChanged(nameof(ReleLabelText));
            }
        }

        public string GGK_LEV_LabelText
        {
            get
            {
                return this._GGK_LEV_LabelText;
            }
            set
            {
                this._GGK_LEV_LabelText = value;
                OnPropertyChanged(nameof(GGK_LEV_LabelText));
            }
        }

        public string PF_LEV_labelText
        {
            get
            {
                return this._PF_LEV_labelText;
            }
            set
            {
                this._PF_LEV_labelText = value;
                OnPropertyChanged(nameof(PF_LEV_labelText));
            }
        }
        
        public string MK_LEV_LabelText
        {
            get
            {
                return this._MK_LEV_LabelText;
            }
            set
            {
                this._MK_LEV_LabelText = value;
                OnPropertyChanged(nameof(MK_LEV_LabelText));
            }
        }

        public string GGKLP_LEV_LabelText
        {
            get
            {
                return this._GGKLP_LEV_LabelText;
            }
            set
            {
                this._GGKLP_LEV_LabelText = value;
                OnPropertyChanged(nameof(GGKLP_LEV_LabelText));
            }
        }

        /// <summary>
        /// Only ReadAsmComplited sets this, and only to true once a version above zero is known;
        /// nothing here hides it again.
        /// </summary>
        public bool MTVersionLabelVisible
        {
            get
            {
                return this._MTVersionLabelVisible;
            }
            set
            {
                this._MTVersionLabelVisible = value;
                OnPropertyChanged(nameof(MTVersionLabelVisible));
            }
        }
        public string MTVersionLabelText
        {
            get
            {
                return this._MTVersionLabelText;
            }
            set
            {
                this._MTVersionLabelText = value;
                OnPropertyChanged(nameof(MTVersionLabelText));
            }
        }


        /// <summary>
        /// Backing fields start at their defaults, null strings and false flags, so labels are
        /// empty and panels hidden until SetData or a worker assigns them.
        /// </summary>
        private string _SelectedSpeed;
        private string _StatusLabelText;
        private bool _UIPanelVisible;
        private bool _CancelButtonVisible;
        private string _MTStatusLabelText;
        private string _MTStatusLabelColor;
        private bool _FullModePanelVisible;
        private string _MonoModuleLabelText;
        private string _ReleLabelText;
        private string _GGK_LEV_LabelText;
        private string _PF_LEV_labelText;
        private string _MK_LEV_LabelText;
        private string _GGKLP_LEV_LabelText;
        private bool _MTVersionLabelVisible;
        private string _MTVersionLabelText;
        #endregion /binding props




        /// <summary>
        /// Gains tried in this order during link tuning. The first gain under which TestLine passes
        /// ends the tuning, so earlier values take priority.
        /// </summary>
        private float[] TuneGains = new float[] { 7, 2, 1, 5 };

       
        #region Initializers

        /// <summary>
        /// Fills the four speed labels with their command strings, then selects the key that
        /// SpdCmd.Last() enumerates as the starting selection; that assignment raises
        /// PropertyChanged during construction.
        /// </summary>
        private void InitSpd()
        {
            SpdCmd.Add("100 Кбит/с", "VulcanComandB 0xC6 0x2 0x0 0x0 0x0 0x1 0x01 0x2 0x13 0x3 0x00 0xFF 0x02");
            SpdCmd.Add("75 Кбит/с", "VulcanComandB 0xC6 0x2 0x0 0x0 0x0 0x1 0x01 0x2 0x1A 0x3 0x00 0xFF 0x02");
            SpdCmd.Add("50 Кбит/с", "VulcanComandB 0xC6 0x2 0x0 0x0 0x0 0x1 0x01 0x2 0x27 0x3 0x00 0xFF 0x02");
            SpdCmd.Add("25 Кбит/с", "VulcanComandB 0xC6 0x2 0x0 0x0 0x0 0x1 0x01 0x2 0x4F 0x3 0x00 0xFF 0x02");
            SelectedSpeed = SpdCmd.Last().Key;
        }
        #endregion /Initializers



        #region Backgraund MTBGW work


        /// <summary>
        /// The current tuning worker. Each StartReceiveTuning replaces it, and the cancel button
        /// cancels whatever it currently refers to.
        /// </summary>
        BackgroundWorker MTBGW;

        /// <summary>
        /// Handshake between SetData and WaitNewData. WaitNewData clears it and polls until SetData
        /// sets it on a frame with new data, so it is written by the thread delivering frames and
        /// read by worker threads.
        /// </summary>
        bool DataUpdated = false;
        /// <summary>
        /// The latest frame that carried new data; workers read it right after WaitNewData returns.
        /// It stays null until the first such frame arrives.
        /// </summary>
        RegData CurrentFrame;
        /// <summary>
        /// Receives clones of good table frames from SetData while CollectMTTableData is true.
        /// ReadAsmWork prefers its last element, since SetData sees every frame while the worker
        /// samples only some of them.
        /// </summary>
        private List<RegData> MtTableDataCollection = new List<RegData>();

        /// <summary>
        /// Remembers that the previous good frame was in power-init, so the status label is cleared
        /// once when power-init ends instead of on every frame.
        /// </summary>
        bool WasPowerInit = false;

        bool CollectMTTableData = false;

        /// <summary>
        /// The single ProgressChanged handler shared by all three workers. BackgroundWorker raises
        /// it on the thread that called RunWorkerAsync when that thread has a synchronization
        /// context. Strings become speed changes, log entries or status text; RegCommand objects
        /// are sent to the registrator.
        /// </summary>
        void OnMTProgress(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is string)
            {
                var str = e.UserState.ToString();
                // A string equal to a speed label is treated as a speed change: the command is
                // sent and the selection updated, and the method returns before the status label
                // is touched.
                if (SpdCmd.ContainsKey(str))
                {
                    Registrator.Current.PerformComand(new RegCommand(SpdCmd[str]), null);
                    SelectedSpeed = str;
                    return;
                }
                // A leading '@' marks text for the log as well as the status label. Trim removes
                // '@' from both ends, so neither the log nor the label shows it.
                if (str.StartsWith("@"))
                {
                    AddLog(str.Trim(new[] { '@' }));
                }
                StatusLabelText = str.Trim(new[] { '@' });
            }
            // Commands are sent only while a registrator is connected; otherwise they are dropped,
            // but the panel update below still runs.
            if (e.UserState is RegCommand)
            {
                RegCommand comand = e.UserState as RegCommand;
                if (Registrator.CurrentConnected)
                {
                    Registrator.Current.PerformComand(comand, null);
                }
                if (Config.PowerType == OpenClosePowerType.Vulcan)
                {
                    if (comand.CommandType == RegCommandType.UI && comand.Param is decimal[])
                    {

                        // The cast to int truncates, so a first parameter of 0.5 gives 0 and hides
                        // the panel, while {24, 500} shows it.
                        var par = comand.Param as decimal[];

                        // In Vulcan power mode the first parameter of a UI command is the voltage;
                        // non-zero shows the voltage/current panel.
                        UIPanelVisible = (int)par[0] != 0;
                    }
                }
            }
        }
        /// <summary>
        /// Runs after tuning whether it succeeded, failed or was cancelled. Only when e.Error is
        /// null does it go straight on to an assembly read that sends the tool command;
        /// cancellation surfaces as an exception from WaitNewData, so it counts as an error.
        /// </summary>
        void RunMtComplited(object sender, RunWorkerCompletedEventArgs e)
        {
             ActionsPanelEnabled = true;
            CancelButtonVisible = false;

            if (e.Error == null)
            {
                StartReadAsm(true);
            }

        }
        /// <summary>
        /// Tuning sequence: set the threshold, wait for frames, switch to test mode, then try each
        /// gain in TuneGains. At the first gain that passes TestLine it requests the assembly,
        /// switches to work mode and tests again. If no registrator is connected nothing is sent
        /// and the method returns normally, so RunMtComplited still starts an assembly read.
        /// </summary>
        void RunMtReceiveSet(object sender, DoWorkEventArgs e)
        {
            // The local variable shadows the field and is taken from sender, so the worker reports
            // through its own instance even after the field has been replaced by a newer worker.
            BackgroundWorker MTBGW = (BackgroundWorker)sender;
            var logStr = "Настройка связи\r\n";

            try
            {
                if (Registrator.CurrentConnected)
                {
                    // True while the link is still in test mode; it is cleared once the work-mode
                    // switch has been sent, so later passing gains return immediately.
                    bool setF = true;

                    MTBGW.ReportProgress(0, logStr + "Установка порога 1+");
                    MTBGW.ReportProgress(0, new RegCommand(RegCommandType.Porog, 1, 0.25M));
                    Thread.Sleep(500);
                    // Waits for two fresh frames at 100 ms polls. Each frame may take up to 11
                    // sleeps, about 1.1 s, before "no response" is thrown on the twelfth poll.
                    WaitNewData(MTBGW, 100, 10, 2);

                    // Anything thrown inside this block, including the cancellation exception from
                    // WaitNewData, is swallowed by the empty catch and replaced by the generic
                    // exchange error below.
                    try
                    {
                        Thread.Sleep(500);
                        WaitNewData(MTBGW, 200, 10, 2);

                        if (setF)
                        {
                            MTBGW.ReportProgress(0, logStr + "Переключение в режим ТЕСТ");
                            var cmd = new RegCommand("VulcanComandB 0xC6 0x2 0x0 0x0 0x0 0x1 0x00 0xFF 0x19");
                            MTBGW.ReportProgress(0, cmd);
                            Thread.Sleep(500);
                        }
                        WaitNewData(MTBGW, 200, 10, 2);

                        foreach (var g in TuneGains)
                        {
                            MTBGW.ReportProgress(0, logStr + "Установка усиления: " + g.ToString());
                            MTBGW.ReportProgress(0, new RegCommand(RegCommandType.Gain, 1, (decimal)g));
                            Thread.Sleep(500);
                            WaitNewData(MTBGW, 200, 10, 2);
                            // Each gain gets 30 consecutive good frames in TestLine before it
                            // counts as working.
                            if (TestLine(30, MTBGW, "", g, logStr))
                            {
                                if (setF)
                                {

                                    setF = false;
                                    logStr = "Настройка связи в режиме 'РАБОТА'\r\n";
                                    MTBGW.ReportProgress(0, logStr + "Запрос состава сборки");
                                    MTBGW.ReportProgress(0, new RegCommand("VulcanComandB 0xC6 0x2 0x0 0x0 0x0 0x1 0x0A 0xFF 0x01"));
                                    Thread.Sleep(1000);

                                    MTBGW.ReportProgress(0, logStr + "Переход в режим 'РАБОТА'");
                                    MTBGW.ReportProgress(0, new RegCommand("VulcanComandB 0xC6 0x2 0x0 0x0 0x00 0x1 0x03 0xFF 0x01"));
                                    Thread.Sleep(1000);
                                    // After the switch to work mode the same gain is tested again.
                                    // If it fails, the loop moves to the next gain, which returns
                                    // on its first pass since setF is now false. Example: 7 passes
                                    // in test mode but fails after the switch, so 2 is set and
                                    // returns if it passes.
                                    if (!TestLine(30, MTBGW, "", g, logStr))
                                    {
                                        continue;
                                    }
                                }
                                // A normal return ends DoWork without error, which lets
                                // RunMtComplited start the assembly read.
                                return;
                            }
                        }
                    }
                    catch { }
                    // Reached when every gain fails, or when the inner block threw and its
                    // exception was discarded.
                    throw new Exception("Ошибки при обмене");
                }
            }
            catch (Exception ex)
            {
                // The failure text goes to the status label first, then the exception is rethrown
                // so RunWorkerCompleted sees e.Error and skips the assembly read.
                MTBGW.ReportProgress(0, "Не удалось настроить связь\r\n" + ex.Message);
                throw ex;
            }

        }
        /// <summary>
        /// Passes only after 30 consecutive new frames whose word 0 high byte equals 0xD0,
        /// reporting a progress line for each one. It returns false at the first frame that
        /// differs. Each wait allows about 2.2 s per frame (11 polls of 200 ms).
        /// </summary>
        bool TestLine(int count, BackgroundWorker w, string spd, float g, string prefStr)
        {
            for (int i = 0; i < 30; i++)
            {
                WaitNewData(w, 200, 10, 1);
                if ((CurrentFrame.DataB[0] >> 8) != 0xd0)
                {
                    return false;
                }

                var gStr = "Усиление: " + g.ToString() + "\r\n";
                w.ReportProgress(0, prefStr + gStr + "Цикл проверки: " + i.ToString());
            }
            return true;
        }
        /// <summary>
        /// CancelAsync on the previous worker only requests cancellation and does not wait. The old
        /// worker keeps running until its next WaitNewData poll and still raises
        /// RunWorkerCompleted, which re-enables the panel.
        /// </summary>
        public void StartReceiveTuning()
        {


            if (MTBGW != null)
            {
                MTBGW.CancelAsync();
            }

            MTBGW = new BackgroundWorker();
            MTBGW.WorkerReportsProgress = true;
            MTBGW.WorkerSupportsCancellation = true;
            MTBGW.DoWork += RunMtReceiveSet;
            MTBGW.ProgressChanged += OnMTProgress;
            MTBGW.RunWorkerCompleted += RunMtComplited;

            MTBGW.RunWorkerAsync();

            ActionsPanelEnabled = false;
            CancelButtonVisible = true;

        }
        private void Speed_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Evaluated against CurrentFrame on every read, so in a loop condition it reflects
        /// whatever frame has just arrived.
        /// </summary>
        bool CurMtOk
        {
            get { return Lannolix2AutoStatus.ReceiveOK(CurrentFrame); }
        }

        /// <summary>
        /// Called for each incoming frame; frames without HasNewData are ignored entirely. In
        /// single-module mode it also rewrites rd in place, so the caller's frame changes.
        /// </summary>
        public void SetData(RegData rd)
        {
            if (rd.HasNewData)
            {
                CurrentFrame = rd;


                // Table frames are collected only while ReadAsmWork has collection switched on,
                // and only when reception is good; clones keep later in-place edits from changing
                // them.
                if (CollectMTTableData)
                {
                    if (CurMtOk &&
                            Lannolix2AutoStatus.IsTableData(rd))
                    {
                        MtTableDataCollection.Add(rd.Clone());
                    }
                }

                // Setting the flag releases any worker waiting in WaitNewData. It happens before
                // the single-module early return, so that return never blocks a wait.
                DataUpdated = true;
                // Three-way label: OK or error from CurMtOk, overridden by "no response" when word
                // 0 high byte is 0xD1.
                MTStatusLabelText = CurMtOk ? "Приём МТ: ОК" : "Приём МТ: ОШИБКА";
                if (rd.DataB[0] >> 8 == 0xD1)
                {
                    MTStatusLabelText = "Приём МТ: Нет ответа";
                }

                // The colour follows CurMtOk only, so the "no response" text can appear in either
                // colour.
                MTStatusLabelColor = CurMtOk ? "Green" : "Red";

                if (Lannolix2AutoStatus.ReceiveOK(rd))
                {
                    if ((Lannolix2AutoStatus.IsPowerInit(rd)))
                    {

                        // The remaining seconds are the low byte of word 16; for example 0x0A1E
                        // gives 0x1E, which is 30.
                        int remTime = rd.DataB[16] & 0xFF;

                        StatusLabelText = "Включение сборки" + "\r\n" + remTime.ToString() + " сек.";

                        WasPowerInit = true;
                    }
                    else
                    {
                        // The status text is cleared only on the transition out of power-init, so
                        // messages set by workers are not wiped on every frame.
                        if (WasPowerInit)
                        {
                            StatusLabelText = "";
                        }
                        WasPowerInit = false;
                    }
                }


                // A table frame that arrives with no read in progress starts one with sendCmd
                // false. SuspendTable stays true for a whole read, so the read's own table frames
                // don't restart it.
                if (!SuspendTable)
                {
                    if (Lannolix2AutoStatus.IsTableData(rd))
                    {
                        StartReadAsm(false);
                    }
                }


                #region FullMode
                if (Lannolix2AutoStatus.ReceiveOK(rd))
                {
                    // Word 15 high byte holds the single-module address; for example 0x0300 gives
                    // 3, and zero means full mode.
                    int monoModeAdr = rd.DataB[15] >> 8;
                    if (monoModeAdr != 0)
                    {
                        FullModePanelVisible = true;

                        var module = Table.FirstOrDefault(e => e.Adress == monoModeAdr);

                        if (module != null)
                        {
                            
                            MonoModuleLabelText = "Одиночный режим для " + (module.PltEntry == null ? "Не определён" : module.PltEntry.Planshet.Name);

                            // Moves the module's words from position 17 to its own StartWord and
                            // zeroes everything else. Example: WordCount 4 and StartWord 40 copy
                            // words 17–20 to 40–43, with all other words from 17 upward set to 0.
                            // Indexes past the frame length are skipped.
                            ushort[] dt = new ushort[module.WordCount];
                            for (int i = 0; i < module.WordCount; i++)
                            {
                                int adr = i + 17;
                                if (adr < rd.DataB.Length)
                                {
                                    dt[i] = rd.DataB[adr];
                                }
                            }
                            for (int i = 17; i < rd.DataB.Length; i++)
                            {
                                rd.DataB[i] = 0;
                            }
                            for (int i = 0; i < module.WordCount; i++)
                            {
                                int adr = i + module.StartWord;
                                if (adr < rd.DataB.Length)
                                {
                                    rd.DataB[adr] = dt[i];
                                }
                            }
                        }
                        else
                        {
                            MonoModuleLabelText = "";
                        }

                        // In single-module mode the method ends here; FullModePanelVisible is set
                        // false only for good frames with address zero.
                        return;
                    }

                    FullModePanelVisible = false;
                }

                #endregion /FullMode



            }
        }

        /// <summary>
        /// Returns the table text of the first planshet line curve that is present in the record
        /// and whose name contains both the given name and "рычаги", compared without case. It
        /// returns "" when none does.
        /// </summary>
        private string GetStateString(string name, OneStepRecord r)
        {
            foreach (var cur in Lannolix2AutoStatus.Planshet.LineCurves)
            {
                if (r.CurvesData.ContainsKey(cur.Name))
                {
                    if (cur.Name.ToLower().Contains(name.ToLower()))
                    {
                        if (cur.Name.ToLower().Contains("рычаги"))
                        {
                            return cur.GetTableValueText(r);
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Returns "" when there is no table, the frame is not normal data, the module has no table
        /// entry, or that entry reports a receive error. Otherwise it points prms at the module's
        /// StartWord so GetState and IsMotorOn read that module's words.
        /// </summary>
        private string GetStateString(OpenCloseParams prms, RegData rd, RegistredData data)
        {
            if (Config.Table == null || Config.Table.Count == 0)
            {
                return "";
            }

            var entry = GetAsmEntry(prms);
            if (!Lannolix2AutoStatus.IsNormalData(rd) || entry == null || entry.ReceiveErr(data))
            {
                return "";
            }

            prms.SetPlanshetName(entry.PltEntry.Planshet.Name);

            prms.DataOffset = entry.StartWord;
            var state = prms.GetState(rd);

            var motorOn = prms.IsMotorOn(rd);

            return "Сост. рычагов: " + EnumTypeConverter.GetEnumName(state) + "\r\n" + "Мотор " + (motorOn ? "подключен" : "отключен");
        }


        /// <summary>
        /// Each wrapper passes a fresh params object, so settings made by GetStateString never leak
        /// between calls.
        /// </summary>
        private string GetGGKStateString(RegData rd, RegistredData data)
        {
            return GetStateString(new GGKOpenCloseParams(), rd, data);
        }

        private string GetPFStateString(RegData rd, RegistredData data)
        {
            return GetStateString(new PfOpenCloseParams(), rd, data);
        }

        private string GetMKStateString(RegData rd, RegistredData data)
        {
            return GetStateString(new MKOpenCloseParams(), rd, data);
        }

        private string GetGGKLPStateString(RegData rd, RegistredData data)
        {
            return GetStateString(new GGKLPOpenCloseParams(), rd, data);
        }

        /// <summary>
        /// Updates the relay label, the four per-module labels and the receive-state list from one
        /// recorded frame. The relay label is blank unless the frame is normal data.
        /// </summary>
        public void SetData(RegistredData data, RegData rd)
        {
            if (Lannolix2AutoStatus.IsNormalData(rd))
            {
                ReleLabelText = "Реле МТ: " + (IsPSState(rd) ? "ПС" : "МОТОР");
            }
            else
            {
                ReleLabelText = "";
            }

            GGK_LEV_LabelText = GetGGKStateString(rd, data);
            PF_LEV_labelText = GetPFStateString(rd, data);
            MK_LEV_LabelText = GetMKStateString(rd, data);
            GGKLP_LEV_LabelText = GetGGKLPStateString(rd, data);

            if (Table != null)
            {
                ReceiveStateItems.Clear();
                foreach (var en in Table.Where(t => t.PltEntry != null))
                {
                    // An entry whose error-code state is exactly "OK" is shown in dark green; any
                    // other text is shown in red.
                    var state = en.GetErrCodeState(data);
                    var color = state == "OK" ? Color.DarkGreen : Color.Red;
                    ReceiveStateItems.Add(new KeyValueItem(en.PltEntry.Planshet.Name, state, color));
                }
            }


        }

        /// <summary>
        /// This overload always honours cancellation; cleanup code uses the other overload to
        /// ignore it.
        /// </summary>
        private void WaitNewData(BackgroundWorker w, int sleep, int maxCycle, int count)
        {
            WaitNewData(w, sleep, maxCycle, count, false);
        }
        /// <summary>
        /// Waits for count frames, each one arriving after the flag is cleared, so a frame that
        /// came in before the call is not counted. Each frame gets up to maxCycle + 1 sleeps; with
        /// 500 ms and 20 that is about 10.5 s before "no response" is thrown. Cancellation is
        /// checked before the timeout on every poll.
        /// </summary>
        private void WaitNewData(BackgroundWorker w, int sleep, int maxCycle, int count, bool ignoreCanceling)
        {
            for (int i = 0; i < count; i++)
            {
                DataUpdated = false;
                int c = 0;
                while (!DataUpdated)
                {

                    if (!ignoreCanceling)
                    {
                        if (w.CancellationPending)
                        {
                            throw new Exception("Действие отменено");
                        }
                    }
                    if (c++ > maxCycle)
                    {
                        throw new Exception("Нет ответа от регистратора");
                    }

                    Thread.Sleep(sleep);
                }
            }
        }
        #endregion




        #region button events
        public void MTReceiveSet_button_Click()
        {
            StartReceiveTuning();


        }

        /// <summary>
        /// A manual read always sends the tool command first, unlike the read started automatically
        /// by an incoming table frame.
        /// </summary>
        public void GetAsmSettings_button_Click()
        {
            StartReadAsm(true);
        }
       

       


        /// <summary>
        /// The editor gets an XML clone, so cancelling leaves Config untouched. Only a non-null
        /// Lannolix2AutoConfig result replaces Config and is saved.
        /// </summary>
        public async Task Config_button_Click()
        {
            var configNew = await GlobalUI.UI.EditObjectProps(this.Config.CloneXml(), "Параметры", false, this.MainWindow) as Lannolix2AutoConfig;
            if (configNew != null)
            {
                Config = configNew;
                Config.Save(ConfigFile);

            }
        }

        /// <summary>
        /// Set by the cancel button and cleared by DoAll at its start; DoAll checks it between
        /// modules.
        /// </summary>
        private bool CancelPressed;

        /// <summary>
        /// Requests cancellation of all three workers. Each one stops only at its next WaitNewData
        /// poll that honours cancellation, and open/close cleanup ignores it on purpose.
        /// </summary>
        public void Cancel_button_Click()
        {
            CancelPressed = true;
            if (MTBGW != null)
            {
                MTBGW.CancelAsync();
            }
            if (ASMBGW != null)
            {
                ASMBGW.CancelAsync();
            }


            if (OpenClose_BGW != null)
            {
                OpenClose_BGW.CancelAsync();
            }
        }


        #region UIcontrol
        BackgroundWorker ASMBGW;
        /// <summary>
        /// The table frame of the current read. It is set to null before each read and after a
        /// failure, and ReadAsmComplited applies a table only when it is non-null.
        /// </summary>
        private RegData AsmData;
        /// <summary>
        /// True from StartReadAsm until ReadAsmComplited finishes, including while the assembly
        /// editor is open, so table frames don't start a second read.
        /// </summary>
        private bool SuspendTable;
        /// <summary>
        /// Set only when the table frame carries the expected marker in word 49 and never reset, so
        /// a version from an earlier read persists.
        /// </summary>
        public int MTVersion { get; set; }
        /// <summary>
        /// The previous read is cancelled but not waited for, and a new worker takes its place. In
        /// ReadAsmWork, SendToolCmd only adds an initial two-frame wait and an extra message; the
        /// table request is sent in both cases. Plugins are suspended until the read completes.
        /// </summary>
        private void StartReadAsm(bool sendCmd)
        {
            Lannolix2AutoStatus.SendToolCmd = sendCmd;

            SuspendTable = true;

            Lannolix2AutoStatus.SuspendPlugins = true;


            if (ASMBGW != null)
            {
                ASMBGW.CancelAsync();
            }

            ASMBGW = new BackgroundWorker();
            ASMBGW.WorkerReportsProgress = true;
            ASMBGW.WorkerSupportsCancellation = true;
            ASMBGW.DoWork += ReadAsmWork;
            ASMBGW.ProgressChanged += OnMTProgress;
            ASMBGW.RunWorkerCompleted += async (s, e) =>
            {


                await ReadAsmComplited(s, e);

            };

            AsmData = null;

            CancelButtonVisible = true;
            ActionsPanelEnabled = false;
            ASMBGW.RunWorkerAsync();
        }
        private bool IsTableEqual(RegData r1, RegData r2)
        {
            for (int i = 0x11; i < r1.DataB.Length; i++)
            {
                if (r1.DataB[i] == 0 && r1.DataB[i] == 0)
                {
                    break;
                }
                else if (r1.DataB[i] == 0 || r1.DataB[i] == 0)
                {
                    return false;
                }
                else if (r1.DataB[i] != r2.DataB[i])
                {
                    return false;
                }
            }
            return true;

        }

        /// <summary>
        /// Размер зоны приёма МТ, null - если не определён
        /// </summary>
        private int? DataZoneSize = null;
        /// <summary>
        /// Sends the table request, then samples two frames per round until a good non-table frame
        /// follows at least one good table frame. It then settles on the last collected table
        /// frame, reads the version, waits for work mode and reads the receive-zone size from the
        /// frame.
        /// </summary>
        void ReadAsmWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DataZoneSize = null;

                string logStr = "@Определение состава сборки\r\n";

                RegCommand readTabCmd = new RegCommand("VulcanComandB 0xC6 0x2 0x0 0x0 0x0 0x1 0x0A 0xFF 0x01");

                CollectMTTableData = true;
                MtTableDataCollection.Clear();
                if (Lannolix2AutoStatus.SendToolCmd)
                {
                    WaitNewData(ASMBGW, 100, 20, 2);
                    ASMBGW.ReportProgress(0, logStr + "Отправка команды в МТ" + "\r\nОжидание данных");
                }

                ASMBGW.ReportProgress(0, logStr + "Ожидание данных");



                int c = 0;
                var ol = new List<RegData>();
                ASMBGW.ReportProgress(0, readTabCmd);
                // Runs at most 16 rounds, since the 17th throws. The loop continues while
                // reception is bad, while table frames keep coming, or while no table frame has
                // been captured.
                do
                {
                    if (c++ > 15)
                    {
                        throw new Exception("Нет ответа на запрос таблицы");
                    }
                    WaitNewData(ASMBGW, 100, 40, 2);

                    if (SetV3GainOnError(CurrentFrame, ASMBGW))
                    {
                        if (Lannolix2AutoStatus.IsTableData(CurrentFrame) && CurMtOk)
                        {
                            AsmData = CurrentFrame.Clone();
                            ol.Add(CurrentFrame.Clone());

                        }
                    }

                } while (!CurMtOk || Lannolix2AutoStatus.IsTableData(CurrentFrame) || AsmData == null);
                CollectMTTableData = false;
                // SetData collected every good table frame, while this loop only saw every second
                // one, so the last collected frame is preferred over the sampled one.
                if (MtTableDataCollection.Count > 0)
                {
                    AsmData = MtTableDataCollection[MtTableDataCollection.Count - 1];
                }
                if (AsmData.DataB[49] == 30600)
                {
                    MTVersion = AsmData.DataB[50];
                }


                ASMBGW.ReportProgress(0, logStr + "Таблица получена" + "\r\nПереход в рабочий режим");
                c = 0;
                // Up to 21 rounds of two frames each, waiting for table frames to stop; usually
                // the first round passes, because the previous loop already ended on a non-table
                // frame.
                do
                {
                    if (c++ > 20)
                    {
                        throw new Exception("Не удалось перейти в рабочий режим");
                    }
                    WaitNewData(ASMBGW, 100, 40, 2);
                } while (Lannolix2AutoStatus.IsTableData(CurrentFrame));
                // Only frames of 2048 words or more carry the zone size at word 2045. Values
                // 601–2001 are accepted and others ignored; SetAsmState subtracts one, so 1001
                // gives a frame size of 1000.
                if (CurrentFrame.DataB.Length >= 2048)
                {
                    var w = CurrentFrame.DataB[2045];
                    if (w >= 600 + 1 && w <= 2000 + 1)
                    {
                        DataZoneSize = w;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed read clears AsmData so completion applies nothing, then rethrows so the
                // worker reports the error.
                AsmData = null;
                ASMBGW.ReportProgress(0, "Не удалось получить состав сборки\r\n" + ex.Message);
                throw ex;
            }
            finally
            {
                // Collection stops and the buffer is emptied on success and on failure alike.
                CollectMTTableData = false;
                MtTableDataCollection.Clear();
            }

        }
        /// <summary>
        /// Runs after success, failure or cancellation. Suspension is lifted only after
        /// SetAsmState, and with it the assembly editor, has finished, so frames arriving meanwhile
        /// cannot start another read.
        /// </summary>
        async Task ReadAsmComplited(object sender, RunWorkerCompletedEventArgs e)
        {
            ActionsPanelEnabled = true;
            CancelButtonVisible = false;
            if (AsmData != null)
            {

                await SetAsmState(AsmData);

            }
            Lannolix2AutoStatus.SuspendPlugins = false;
            SuspendTable = false;
            if (MTVersion > 0)
            {
                MTVersionLabelVisible = true;
                MTVersionLabelText = "Версия МТ: " + MTVersion.ToString();
            }
        }

        /// <summary>
        /// Получает информацию о составе сборки
        /// </summary>
        /// <param name="data">Таблица данных, полученная с регистратора</param>
        /// <param name="asm">Данные информации о составе сборки</param>
        static public async Task<Lannolix2AutoTablesData> GetAsmAutoDetectEntries(ushort[] data, Brideno.Registration.Asm asm, int mtVersion, int mtFrameSize)
        {
            Lannolix2AutoTablesData res = new Lannolix2AutoTablesData();
            // The MT device is found by a fixed upper-case planshet name prefix among the
            // available entries; when it is missing, offsets start at 0 for the first table
            // module.
            var mt = asm.Available.FirstOrDefault(a => a is Brideno.Registration.PltAsmEntry && (a as Brideno.Registration.PltAsmEntry).Planshet.Name.ToUpper().StartsWith("МАГИС-МТ"));

            int startWord = 0;
            int realStartWord = 0;
            if (mt != null)
            {
                res.Add(new MtAsmAutoEntry(0, 32, true, mt as Brideno.Registration.PltAsmEntry));
                startWord = res[0].WordCount;
                realStartWord = res[0].RealWordCount;
            }

            // Walks the table as (address/status, length) word pairs starting at word 17; a zero
            // address or the end of the data ends it, and a last word without its pair is not read.
            for (int i = 17; i + 1 < data.Length;) // Пропуск секции информации о состоянии датчиков
            {
                // Each pair is read as: low byte the address, high byte the status, next word the
                // data length. Example: 0xA005 followed by 120 gives address 5, status 0xA0
                // (receive OK) and length 120.
                var adr = data[i] & 0xff;
                var st = (data[i] & 0xff00) >> 8;
                var len = data[i + 1];
                if (adr == 0)
                {
                    break;
                }



                var plts = asm.Available.Where(a => a is Brideno.Registration.PltAsmEntry).Select(a => a as Brideno.Registration.PltAsmEntry).Where(a => a.Adress == adr).ToList();
                Brideno.Registration.PltAsmEntry plt = null;
                // One match is used directly. Several matches ask the user; the chosen device
                // moves to the front of Available and the assembly is saved, so a later cancelled
                // choice falls back to it as plts[0]. No match leaves plt null.
                if (plts.Count == 1)
                {
                    plt = plts[0];
                }
                else if (plts.Count > 1)
                {
                    var toSel = plts.ToArray();

                    var plt2 = await Brideno.GlobalUI.UI.OneItemSelectionAsync(toSel, null, "Необходимо указать тип прибора с адресом " + adr.ToString()) as Brideno.Registration.PltAsmEntry;
                    if (plt2 != null)
                    {
                        plt = plt2;
                        asm.Available.Remove(plt);
                        asm.Available.Insert(0, plt);
                        asm.Save();
                    }
                    else
                    {
                        plt = plts[0];
                    }
                }
                AsmAutoDetectEntry en = null;

                // Four exact upper-case planshet names get specialised entry types and everything
                // else the base type; only one of them receives mtFrameSize, which is why
                // SetAsmState may call this again with another size.
                if (plt != null && plt.Planshet.Name.ToUpper() == "МАГИС-ГК-С")
                {
                    en = new GksAsmAutoEntry();
                }
                else if (plt != null && plt.Planshet.Name.ToUpper() == "МАГИС-АК")
                {
                    en = new MakAsmAutoEntry() { FullFrameSize = mtFrameSize };
                }
                else if (plt != null && plt.Planshet.Name.ToUpper() == "МАГИС-ГГК-ЛП")
                {
                    en = new GGKLPAsmAutoEntry();
                }
                else if (plt != null && plt.Planshet.Name.ToUpper() == "КОМБИ_РК_ГКС")
                {
                    en = new CombiGKSAsmAutoEntry();
                }
                else
                {
                    en = new AsmAutoDetectEntry();
                }
                en.Adress = adr;
                en.DataLength = len;
                en.ReceiveOK = st == 0xa0;
                en.PltEntry = plt;
                en.RealStartWord = realStartWord;
                // StartWord is assigned before the running totals advance, and PreparePltEntry
                // runs only after address, length and offsets are all set.
                en.StartWord = startWord;
                startWord += en.WordCount;
                realStartWord += en.RealWordCount;
                en.PreparePltEntry(mtVersion);
                res.Add(en);

                i += 2;
            }
            return res;
        }
        /// <summary>
        /// Does nothing, not even storing the table, unless an .asmbl file named by the planshet
        /// exists next to the planshet file. It then builds the module list, shifts channel sources
        /// by module offsets, merges the assembly selection, lets the user edit it and rewrites the
        /// device config and planshet.
        /// </summary>
        private async Task SetAsmState(RegData rd)
        {
            var file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Lannolix2AutoStatus.Planshet.FileName), Lannolix2AutoStatus.Planshet.AssemblyFile + ".asmbl");
            if (System.IO.File.Exists(file))
            {
                var asm = Brideno.Registration.Asm.FromFile<Brideno.Registration.Asm>(file);

                int MtFrameSize = 600;

                Lannolix2AutoTablesData autoEn;
                // With a known zone the frame size is zone minus one; otherwise it is 600, or 2000
                // when a frame exists and the version is 20 or higher.
                if (DataZoneSize.HasValue)
                {
                    MtFrameSize = DataZoneSize.Value - 1;
                    autoEn = await GetAsmAutoDetectEntries(AsmData.DataB, asm, MTVersion, MtFrameSize);

                }
                else
                {
                    if (CurrentFrame != null && MTVersion >= 20)
                    {
                        MtFrameSize = 2000;
                    }
                    autoEn = await GetAsmAutoDetectEntries(AsmData.DataB, asm, MTVersion, MtFrameSize);


                    // Для магис-ак, при неопределённом основном буфере
                    if (MTVersion >= 25 && autoEn.Count > 0)
                    {
                        var makCount = autoEn.Where(a => a is MakAsmAutoEntry).Count();

                        if (makCount > 0)
                        {
                            // Non-specialised data length plus 64, halved. Example: lengths
                            // summing to 200 give 132, leaving 468 of 600, so 600 is used. A sum
                            // of 1000 gives 532, leaving only 68, so the earlier size stays. The
                            // table is rebuilt with the chosen size in either case.
                            int dataSize = (autoEn.Where(a => !(a is MakAsmAutoEntry)).Sum(a => a.DataLength) + 64) / 2;
                            if (600 - dataSize >= 100)
                            {
                                MtFrameSize = 600;
                            }

                            autoEn = await GetAsmAutoDetectEntries(AsmData.DataB, asm, MTVersion, MtFrameSize);
                        }
                    }


                }


                var sb = new StringBuilder("Таблица приборов:\r\n");
                foreach (var i in autoEn)
                {
                    sb.AppendFormat("Прибор: {0} ({1}), длина данных: {2}\r\n", i.PltEntry == null ? "Не определён" : i.PltEntry.Planshet.Name, i.Adress, i.DataLength);
                }
                StatusLabelText = sb.ToString();
                AddLog(sb.ToString());

                // wpos counts words over every entry, recognised or not. A channel source such as
                // "DB5" with a numeric tail after two characters becomes "DB37" when wpos is 32.
                // The planshet's channels are cloned before editing, so the originals keep their
                // unshifted sources.
                int wpos = 0;
                foreach (var en in autoEn)
                {
                    if (en.PltEntry != null)
                    {
                        var chl = (en.PltEntry.Planshet.Channels.CloneXml() as ChanelInfoCollection);
                        foreach (var chanell in chl)
                        {


                            if (chanell.ChanelSource.Length > 2)
                            {
                                var source = chanell.ChanelSource;
                                var sourcePre = source.Substring(0, 2);

                                var subStr = source.Substring(2, source.Length - 2);
                                int subN = 0;
                                if (int.TryParse(subStr, out subN))
                                {
                                    chanell.ChanelSource = sourcePre + (subN + wpos).ToString();
                                }
                            }
                        }
                        en.PltEntry.Channels.Clear();
                        en.PltEntry.Channels.AddRange(chl);
                    }
                    wpos += en.WordCount;

                }
                // Channels whose names end in "_num" are paired by position with the planshet's
                // variable device names, or with the planshet name when there are none. Channels
                // beyond the number of names get no decoder.
                Brideno.NumberDecoderCollection numCol = new Brideno.NumberDecoderCollection();
                foreach (var en in autoEn)
                {
                    if (en.PltEntry != null)
                    {
                        var deviceChan = en.PltEntry.Channels.Where(c => c.ChanelName.ToLower().EndsWith("_num")).ToArray();

                        var variblePriborNames = en.PltEntry.Planshet.GetVariblePribors();
                        if (variblePriborNames.Length == 0)
                        {
                            variblePriborNames = new[] { en.PltEntry.Planshet.Name };
                        }
                        for (int i = 0; i < deviceChan.Length; i++)
                        {
                            if (i < variblePriborNames.Length)
                            {
                                var name = variblePriborNames[i];
                                var chanInfo = deviceChan[i];
                                numCol.Add(new Brideno.DeviceNumberDecoder() { ModuleName = name, DecodeType = Brideno.NumberDecodeType.Channel, ChannelNumber = chanInfo.ChanelName.ToLower() });
                            }
                        }


                    }
                }


                // Selected is merged with the detected devices: planshet entries whose name was
                // not detected are removed, the remaining ones take the detected channels of the
                // device with the same address, and detected devices with a new address are
                // appended. Other entry types are kept as they are.
                var toAdd = autoEn.Where(en => en.PltEntry != null).Select(en => en.PltEntry).ToArray();
                asm.Selected.RemoveAll(sel =>
                {
                    return sel is Brideno.Registration.PltAsmEntry && toAdd.Count(add => add.Planshet.Name == (sel as Brideno.Registration.PltAsmEntry).Planshet.Name) == 0;
                });
                for (int i = 0; i < asm.Selected.Count; i++)
                {
                    var sel = asm.Selected[i] as Brideno.Registration.PltAsmEntry;
                    if (sel != null)
                    {
                        var item = toAdd.FirstOrDefault(ta => ta.Adress == sel.Adress);
                        if (item != null)
                        {
                            sel.Channels = item.Channels;
                        }
                    }

                }
                asm.Selected.AddRange(toAdd.Where(ta => asm.Selected.Where(a => a is Brideno.Registration.PltAsmEntry).Count(a => (a as Brideno.Registration.PltAsmEntry).Adress == ta.Adress) == 0).ToArray());

                var cfgFile = Brideno.RegPaths.CfgPath + asm.PriborName + ".pcfg";
                var cfg = Brideno.PriborConfig.FromFile(cfgFile);

                // The channel list of the device config is cleared and saved before the assembly
                // editor opens; the detected channels are added back only if the editor returns an
                // assembly, otherwise the previous list is restored.
                var savedChanels = cfg.Chanels.CloneXml<ChanelInfoCollection>();
                // The cleared list is saved before the editor opens.
                cfg.Chanels.Clear();
                cfg.Save();

                // A null result means the user closed the editor without an assembly.
                Brideno.Registration.Asm asmFromL = await Brideno.GlobalUI.UI.EditAsm(asm, this.MainWindow);
                asm = asmFromL;

                if (asm != null)
                {
                    // The current planshet is saved before CreatePlanshet uses it as the base for
                    // the new one.
                    var plt = Lannolix2AutoStatus.Planshet;
                    plt.Save();

                    var newPlt = asm.CreatePlanshet(plt);

                    var list = new List<string>();


                    // The library list always starts with the status plugin entry, followed by
                    // each entry's non-empty library string in table order.
                    list.Add("Brideno : Plugins.Lannolix2AutoStatus : 0");
                    foreach (var en in autoEn)
                    {
                        if (en.GetLibString().Length > 0)
                        {
                            list.Add(en.GetLibString());
                        }
                    }

                    // The config is re-read from the file as it stands after the editor closed,
                    // before detected channels are added.
                    cfg = Brideno.PriborConfig.FromFile(cfgFile);

                    // Detected channels are added only if no channel with the same name, compared
                    // without case, is already in the re-read config.
                    var chans = toAdd.SelectMany(e => e.Planshet.Channels).Where(ch => cfg.Chanels.Count(c => c.ChanelName.ToLower() == ch.ChanelName.ToLower()) == 0).ToArray();
                    cfg.Chanels.AddRange(chans);


                    cfg.Libs = list.ToArray();
                    cfg.NumberDecoderCollection = numCol;

                    cfg.Save();

                    // The new planshet gets an XML copy of the final channel list, so later edits
                    // to cfg do not change it.
                    newPlt.Channels = cfg.Chanels.CloneXml<ChanelInfoCollection>();




                    foreach (var en in autoEn)
                    {
                        en.PrepareAsmPlt(newPlt);

                    }
                    if (newPlt != null)
                    {
                        // The new planshet takes over the current planshet's file name,
                        // overwriting it, and is then handed to the status plugin.
                        newPlt.FileName = Lannolix2AutoStatus.Planshet.FileName;
                        newPlt.Save();
                        Lannolix2AutoStatus.SendNewPlanshet(newPlt);
                    }
                }
                else
                {
                    // The editor returned nothing, so the channel list saved before it opened is
                    // put back.
                    cfg.Chanels.AddRange(savedChanels);
                    cfg.Save();
                }
                // The detected table is stored and saved whether or not the editor was accepted.
                this.Lannolix2AutoStatus.Table = autoEn;
                this.Config.Table = autoEn;
                Config.Save(ConfigFile);

            }





        }
        #endregion







        #region Open-Close

        BackgroundWorker OpenClose_BGW;
        /// <summary>
        /// Cleared at the start of each open/close run; when it is true, each cleanup loop stops
        /// after sending its command once.
        /// </summary>
        private bool FastStopOpenClose;
        /// <summary>
        /// Counts consecutive bad-reception frames across every call to SetV3GainOnError, from
        /// whichever worker made it.
        /// </summary>
        private int MtGainTestErrorCount;

        /// <summary>
        /// Returns silently when there is no table or the module has no entry. Otherwise prms gets
        /// the module's offset, address, planshet and config, the voltage for the chosen direction
        /// and the power type, and a running open/close worker is cancelled without waiting before
        /// the new one starts.
        /// </summary>
        private void OpenClose(bool open, OpenCloseParams prms)
        {

            if (Config.Table == null)
            {
                return;
            }
            var tableEntry = GetAsmEntry(prms);
            if (tableEntry == null)
            {
                return;
            }
            prms.SetPlanshetName(tableEntry.PltEntry.Planshet.Name);
            prms.TableEntry = tableEntry;
            prms.Planshet = this.Lannolix2AutoStatus.Planshet;
            prms.Config = this.Lannolix2AutoStatus.PriborConfig;
            prms.Voltage = open ? Config.OpenVoltage : Config.CloseVoltage;
            prms.DataOffset = tableEntry.StartWord;
            prms.Adress = tableEntry.Adress;
            prms.Action = open ? OpenCloseAction.Открытие : OpenCloseAction.Закрытие;
            prms.PowerType = Config.PowerType;


                ActionsPanelEnabled = false;
                    CancelButtonVisible = true;
                if (OpenClose_BGW != null)
                {
                    OpenClose_BGW.CancelAsync();
                }
                OpenClose_BGW = new BackgroundWorker();
                OpenClose_BGW.WorkerReportsProgress = true;
                OpenClose_BGW.WorkerSupportsCancellation = true;
                OpenClose_BGW.DoWork += async (s, e) => await OpenCloseWork(s, e);
                OpenClose_BGW.ProgressChanged += OnMTProgress;
                OpenClose_BGW.RunWorkerCompleted += OpenCloseComplited;
                OpenClose_BGW.RunWorkerAsync(prms);
          
           
        }
        /// <summary>
        /// Logs the time since OpenCloseWork began; 95 s is written as "1 мин. 35 сек.".
        /// </summary>
        void OpenCloseComplited(object sender, RunWorkerCompletedEventArgs e)
        {
            AddLog("Время выполнения: " + GetSpanString(DateTime.Now - ModuleOpenCloseStartTime));
            ActionsPanelEnabled = true;
            CancelButtonVisible = false;
                UIPanelVisible = false;
        }




        /// <summary>
        /// In Vulcan power a UI command is queued through the worker, and OnMTProgress sends it and
        /// shows or hides the UI panel. With external power on a non-V6 registrator the operator
        /// gets a modal prompt, which for zero volts asks them to switch the source off. Other
        /// combinations do nothing.
        /// </summary>
        private async Task PerformSetUI(int u, int i, OpenCloseParams prms)
        {
            var isV6 = Registrator.Current is V6Registrator;
            if (prms.PowerType == OpenClosePowerType.Vulcan)
            {
                this.OpenClose_BGW.ReportProgress(0, new RegCommand(RegCommandType.UI, (decimal)u, (decimal)i));
            }
            else if (prms.PowerType == OpenClosePowerType.Ext && !isV6)
            {
                var str = "Установите на внешнем источнике питания напряжение " + u.ToString() + " В, после этого нажмите ОК";
                if (u == 0)
                {
                    str = "Отключите внешний источник питания, после этого нажмите ОК";
                }
                await Brideno.GlobalUI.UI.ShowMessageBoxAsync(str, "Управление внешним источником");
            }

        }

        /// <summary>
        /// Sequence: relay to motor, motor on, supply off, relay set, voltage on, then polling
        /// until the module reaches the target state. The finally block cuts voltage, resets the
        /// relay, switches the motor off and returns the relay to PS, with retries. Errors are
        /// logged and reported but not rethrown, so completion never sees e.Error.
        /// </summary>
        async Task OpenCloseWork(object sender, DoWorkEventArgs e)
        {
            FastStopOpenClose = false;

            ModuleOpenCloseStartTime = DateTime.Now;
            Exception error = null;



            var prms = e.Argument as OpenCloseParams;


            if (prms == null)
            {
                // Thrown before the try block, so no cleanup commands are sent for bad parameters.
                throw new Exception("Неверные параметры");
            }
            var actionName = prms.Action.ToString() + " '" + prms.ModuleName + "'";
            var complStr = actionName + " завершено";

            bool isV6 = Registrator.Current is V6Registrator;

            // Each check waits one frame first, then tries up to 10 rounds of two frames.
            int controlCount = 10;

            try
            {
                SetText("@" + actionName + "\r\nПереключение реле в состояние 'МОТОР'", OpenClose_BGW);
                OpenClose_BGW.ReportProgress(0, new RegCommand("VulcanComandB 0xC6 0x2 0x0 0x0 0x00 0x1 0x04 0xFF 0x01"));
                Thread.Sleep(500);
                // SetV3GainOnError always returns true; here it only counts errors and may switch
                // S1, so the check rests on reception and the relay bit.
                ControlDataState(rd => SetV3GainOnError(rd, OpenClose_BGW) && Lannolix2AutoStatus.ReceiveOK(rd) && !IsPSState(rd), controlCount, "Реле не в состоянии 'МОТОР'", null);



                SetText("@" + actionName + "\r\nВключение мотора", OpenClose_BGW);

                OpenClose_BGW.ReportProgress(0, new RegCommand(prms.MotorOnCmd));
                if (prms.DoControlMotor)
                {
                    ControlDataState(rd =>
                    {
                        return SetV3GainOnError(rd, OpenClose_BGW) && Lannolix2AutoStatus.ReceiveOK(rd) && !prms.ReceiveErr(rd) && prms.IsMotorOn(rd);
                    }, controlCount, "Мотор не включен", null);
                }

                var startTime = DateTime.Now;
                int rele = prms.Rele;
                long rele64 = prms.Rele64;
                OpenCloseState upOrClosedState = OpenCloseState.Opened;
                if (prms.Action == OpenCloseAction.Закрытие)
                {
                    upOrClosedState = OpenCloseState.Closed;
                }

                // With external power the relay code sent to non-V6 registrators is one higher;
                // for example 0x10 becomes 0x11.
                if (prms.PowerType == OpenClosePowerType.Ext)
                {
                    rele += 1;
                }

                SetText("@" + actionName + "\r\nПодача напряжения на мотор", OpenClose_BGW);
                await PerformSetUI(0, 0, prms);
                System.Threading.Thread.Sleep(1000);

                // V6 registrators take the 64-bit relay word, while others take the int relay code
                // with two fixed 30 parameters.
                if (isV6)
                {
                   
                    OpenClose_BGW.ReportProgress(0, new RegCommand(RegCommandType.Rele64, rele64));
                }
                else
                {
                    OpenClose_BGW.ReportProgress(0, new RegCommand(RegCommandType.ReleUI, rele, 30, 30));

                }

                System.Threading.Thread.Sleep(500);
                await PerformSetUI(prms.Voltage, 500, prms);
                System.Threading.Thread.Sleep(500);


                // The limit is in seconds, since IsTimeExeed compares TotalSeconds.
                double maxTimeMinut = Config.MaxOpenTimeS;



                int maxAttemp = 10000;
                WaitNewData(OpenClose_BGW, 500, 20, 1);
                for (int i = 0; i < maxAttemp; i++)
                {
                    // Each iteration consumes two new frames, so polling runs at the frame rate
                    // and is bounded both by the attempt count and by the time limit.
                    WaitNewData(OpenClose_BGW, 500, 20, 2);
                    var rd = CurrentFrame;
                    SetV3GainOnError(rd, OpenClose_BGW);
                    if (i >= maxAttemp - 1)
                    {
                        throw new Exception("Истёк интервал ожидания");
                    }
                    SetText(actionName + "\r\n" + GetOpenCloseStateString(rd, prms, startTime), OpenClose_BGW);
                    if (!prms.ReceiveErr(rd))
                    {
                        // The target is reached only on a frame with no module receive error, good
                        // reception, current below 25 and the target state. For example Opened
                        // with I = 12 stops polling, while Opened with I = 40 keeps waiting.
                        if (Lannolix2AutoStatus.ReceiveOK(rd) && rd.I < 25)
                        {
                            var gState = prms.GetState(rd);
                            if (gState == upOrClosedState)
                            {
                                break;
                            }
                        }
                    }
                    // The time limit is checked after the state, so success on the last allowed
                    // frame still wins.
                    if (IsTimeExeed(startTime, maxTimeMinut))
                    {
                        throw new Exception("Истекло максимальное время операции (" + maxTimeMinut.ToString() + " c)");
                    }
                }

                System.Threading.Thread.Sleep(1000);

                OpenClose_BGW.ReportProgress(0, complStr);

            }
            catch (Exception er)
            {
                // The error is kept for the final message and the completion text changes, so
                // every cleanup message reports the failure.
                error = er;
                complStr = actionName + " не удалось\r\n" + er.Message;
                Brideno.Logger.LogError(er, complStr);

            }
            finally
            {
                // Cleanup runs after success, failure or cancellation.
                SetText("@" + complStr + "\r\nОтключение напряжения",OpenClose_BGW );
                PerformSetUI(0, 0, prms);

                System.Threading.Thread.Sleep(2000);
                if (isV6)
                {
                
                    OpenClose_BGW.ReportProgress(0, new RegCommand(RegCommandType.Rele64, (long)0x11802064111L));
                }
                else
                {
                    OpenClose_BGW.ReportProgress(0, new RegCommand(RegCommandType.ReleUI, 0x82201, 30, 30));
                }

                System.Threading.Thread.Sleep(500);
                // Both cleanup loops make at most two attempts; a final failure only shows a
                // message and waits one second, without throwing.
                int attempCount = 2;









                SetText("@" + complStr + "\r\nОтключение мотора", OpenClose_BGW);

                for (int i = 0; i < attempCount; i++)
                {
                    if (i > 0)
                    {
                        SetText("@" + complStr + "\r\nОтключение мотора\r\nПопытка№ " + (i + 1).ToString(), OpenClose_BGW);
                    }
                    OpenClose_BGW.ReportProgress(0, new RegCommand(prms.MotorOffCmd));
                    if (FastStopOpenClose)
                    {
                        break;
                    }

                    // Confirmation ignores cancellation so cleanup can finish after the cancel
                    // button; without motor control the command is sent once and not checked.
                    if (prms.DoControlMotor)
                    {
                        if (TryControlState((rd) => SetV3GainOnError(rd, OpenClose_BGW) && Lannolix2AutoStatus.ReceiveOK(rd) && !prms.ReceiveErr(rd) && !prms.IsMotorOn(rd), controlCount))
                        {
                            break;
                        }
                    
                        System.Threading.Thread.Sleep(500);

                        if (i == attempCount - 1)
                        {
                            SetText("@" + complStr + "\r\nНе удалось отключить мотор!", OpenClose_BGW);
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    else
                    {
                        break;
                    }

                }

                System.Threading.Thread.Sleep(500);

                SetText("@" + complStr + "\r\nПереключение реле в состояние 'ПС'", OpenClose_BGW);
                System.Threading.Thread.Sleep(1000);
                OpenClose_BGW.ReportProgress(0, new RegCommand("VulcanComandB 0xC6 0x2 0x0 0x0 0x00 0x1 0x05 0xFF 0x01"));

                // The PS command is sent once before this loop and again on each attempt.
                for (int i = 0; i < attempCount; i++)
                {
                    if (i > 0)
                    {
                        SetText("@" + complStr + "\r\nПереключение реле в состояние 'ПС'" + "\r\nПопытка№ " + (i + 1).ToString(), OpenClose_BGW);
                    }
                    OpenClose_BGW.ReportProgress(0, new RegCommand("VulcanComandB 0xC6 0x2 0x0 0x0 0x00 0x1 0x05 0xFF 0x01"));
                    if (FastStopOpenClose)
                    {
                        break;
                    }

                    if (TryControlState((rd) => SetV3GainOnError(rd, OpenClose_BGW) && Lannolix2AutoStatus.ReceiveOK(rd) && IsPSState(rd), controlCount))
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(500);

                    if (i == attempCount - 1)
                    {
                        SetText("@" + complStr + "\r\nНе удалось перевести реле в состояние 'ПС'!", OpenClose_BGW);
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }

            // Both final messages start with '@', so the outcome is also written to the log.
            if (error != null)
            {
                SetText("@" + actionName + " не удалось\r\n" + error.Message, OpenClose_BGW);
            }
            else
            {
                SetText("@" + actionName + " успешно завершено", OpenClose_BGW);
            }
        }
        /// <summary>
        /// Resets the counter on a good frame and increments it on a bad one. On a Vulcan
        /// registrator, three bad frames in a row (for example bad, bad, bad) send the S1 switch
        /// and reset the count, while bad, bad, good does not. It always returns true, so callers
        /// can chain it into conditions.
        /// </summary>
        private bool SetV3GainOnError(RegData rd, BackgroundWorker bgw)
        {
            if (!Lannolix2AutoStatus.ReceiveOK(rd))
            {
                MtGainTestErrorCount++;

            }
            else
            {
                MtGainTestErrorCount = 0;
            }

            if (Registrator.Current is VulcanRegistrator)
            {
                // Переключить S1
                if (MtGainTestErrorCount >= 3)
                {
                    bgw.ReportProgress(0, new RegCommand(RegCommandType.V3SwitchS1ToExPower));
                    MtGainTestErrorCount = 0;
                }
            }
            return true;
        }
        /// <summary>
        /// Было ли истечено макс. время операции
        /// </summary>
        /// <param name="startTime">Время начала операции</param>
        /// <param name="maxTimeSec">Максимальное время на выполнение</param>
        private bool IsTimeExeed(DateTime startTime, double maxTimeSec)
        {
            // Uses a strict comparison, so exactly the limit still counts as in time.
            return (DateTime.Now - startTime).TotalSeconds > maxTimeSec;
        }

        /// <summary>
        /// The state name is blank on a module receive error. Elapsed time uses only the Minutes
        /// and Seconds components, so 75 s shows as "1:15" and hours are not shown.
        /// </summary>
        private string GetOpenCloseStateString(RegData rd, OpenCloseParams prms, DateTime startTime)
        {

            var state = EnumTypeConverter.GetEnumName(prms.GetState(rd));
            if (prms.ReceiveErr(rd))
            {
                state = "";
            }
            return "Состояние: '" + state + "'\r\nU = " + rd.U.ToString() + " В, I = " + rd.I.ToString() + " мА\r\n" + (DateTime.Now - startTime).Minutes.ToString() + ":" + (DateTime.Now - startTime).Seconds.ToString("00");
        }

        /// <summary>
        /// Bit 0 of word 3 clear means the relay is in PS; set means it is in motor mode.
        /// </summary>
        private bool IsPSState(RegData rd)
        {
            return (rd.DataB[3] & 1) == 0;
        }
        /// <summary>
        /// Always returns true, so it can sit inside boolean conditions; the text is shown through
        /// the given worker.
        /// </summary>
        bool SetText(string txt, BackgroundWorker w)
        {
            w.ReportProgress(0, txt);
            return true;
        }
        /// <summary>
        /// Reads word 5 past the module offset: bit 0 clear means Closed; otherwise bit 1 clear
        /// means Opened; otherwise Intermediate. Values 2, 1 and 3 give Closed, Opened and
        /// Intermediate.
        /// </summary>
        private OpenCloseState GetGGkState(RegData rd, OpenCloseParams prms)
        {
            int v = rd.DataB[5 + prms.DataOffset];
            if ((v & 1) == 0)
            {
                return OpenCloseState.Closed;
            }
            if (((v >> 1) & 1) == 0)
            {
                return OpenCloseState.Opened;
            }
            return OpenCloseState.Intermediate;
        }
        private void ControlDataState(Func<RegData, bool> cond, int controlCount, string errorText, Func<RegData, bool> action)
        {
            ControlDataState(cond, controlCount, errorText, action, false);
        }
        /// <summary>
        /// Always waits on OpenClose_BGW, so it belongs to open/close work. It waits one frame,
        /// then for each of controlCount rounds waits two frames, runs the action and tests the
        /// condition on the current frame, throwing errorText if no round succeeds.
        /// </summary>
        private void ControlDataState(Func<RegData, bool> cond, int controlCount, string errorText, Func<RegData, bool> action, bool ignoreCanceling)
        {
            WaitNewData(OpenClose_BGW, 500, 20, 1, ignoreCanceling);
            for (int i = 0; i < controlCount; i++)
            {
                WaitNewData(OpenClose_BGW, 500, 20, 2, ignoreCanceling);
                if (action != null)
                {
                    action(this.CurrentFrame);
                }
                if (cond(this.CurrentFrame))
                {
                    return;
                }
            }
            throw new Exception(errorText);
        }

        /// <summary>
        /// Пробует контроллировать состояние, возвращает удача или нет
        /// </summary>
        private bool TryControlState(Func<RegData, bool> cond, int controlCount)
        {
            // Ignores cancellation and turns any failure, timeout included, into false, so cleanup
            // steps cannot throw out of the finally block.
            try
            {
                ControlDataState(cond, controlCount, "", null, true);
                return true;
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Sent on the caller's thread without a worker and without waiting for a frame; nothing is
        /// sent when no registrator is connected.
        /// </summary>
        private void SendV3Cmd(string cmd)
        {
            if (Registrator.CurrentConnected)
            {
                Registrator.Current.PerformComand(new RegCommand(cmd), null);
            }
        }
        #endregion

        public void GGKLP_Mono_button_Click()
        {
            SendV3Cmd("LannolixCmd 0x1200 0x52");
        }

        public void FullMode_button_Click()
        {
            SendV3Cmd("LannolixCmd 0x1200 0");
        }

        /// <summary>
        /// Each click creates new params; starting a new open/close cancels any running one without
        /// waiting.
        /// </summary>
        public void GGKOpen_button_Click()
        {
            OpenClose(true, new GGKOpenCloseParams());
        }

        public void GGKClose_button_Click()
        {
            OpenClose(false, new GGKOpenCloseParams());

        }

        public void PFOPen_button_Click()
        {
            OpenClose(true, new PfOpenCloseParams());
        }

        public void PFClose_button_Click()
        {
            OpenClose(false, new PfOpenCloseParams());

        }

        public void MKOpen_button_Click()
        {
            OpenClose(true, new MKOpenCloseParams());
        }

        public void MKClose_button_Click()
        {
            OpenClose(false, new MKOpenCloseParams());

        }

        public void GGKLPOpen_button_Click()
        {
            OpenClose(true, new GGKLPOpenCloseParams());
        }

        public void GGKLPClose_button_Click()
        {
            OpenClose(false, new GGKLPOpenCloseParams());

        }

        public void OpenAll_button_Click()
        {
            DoAll(true);
        }

        public void CloseAll_button_Click()
        {
            
                DoAll(false);
        }

        /// <summary>
        /// Sends the selected speed command, waits 500 ms on the calling thread, then sends the
        /// same command RunMtReceiveSet sends after its work-mode message.
        /// </summary>
        public void SetSpeed_button_Click()
        {
            if (SpdCmd.ContainsKey(SelectedSpeed))
            {
                Registrator.Current.PerformComand(new RegCommand(SpdCmd[SelectedSpeed]), null);
                Thread.Sleep(500);
                Registrator.Current.PerformComand(new RegCommand("VulcanComandB 0xC6 0x2 0x0 0x0 0x00 0x1 0x03 0xFF 0x01"), null);
            }
        }

        #endregion

        #region Вкладка Управление


        /// <summary>
        /// Reset by OpenCloseWork at its start and read by OpenCloseComplited for the elapsed time.
        /// </summary>
        DateTime ModuleOpenCloseStartTime = DateTime.Now;

        /// <summary>
        /// Keeps the UI responsive by pumping events every 50 ms while the worker is busy, so
        /// progress handlers run while this method is still on the stack. When OpenClose returns
        /// early, the field may hold a finished worker, and the loop exits at once.
        /// </summary>
        private void OpenCloseAndWait(bool open, OpenCloseParams prms)
        {
            OpenClose(open, prms);
            if (OpenClose_BGW == null)
            {
                return;
            }
            while (OpenClose_BGW.IsBusy)
            {
                System.Threading.Thread.Sleep(50);
                Brideno.GlobalUI.UI.DoEvents();
            }
        }

        /// <summary>
        /// Runs the four modules in a fixed order and stops after any module once cancel is
        /// pressed; a module that fails does not stop the rest. The total time is logged only when
        /// all four ran.
        /// </summary>
        private void DoAll(bool open)
        {
            var actionName = open ? "Раскрытие" : "Закрытие";
            AddLog(actionName + " всех модулей");
            var allTime = DateTime.Now;
            CancelPressed = false;
            OpenCloseAndWait(open, new GGKOpenCloseParams());
            if (CancelPressed)
            {
                return;
            }
            OpenCloseAndWait(open, new PfOpenCloseParams());
            if (CancelPressed)
            {
                return;
            }
            OpenCloseAndWait(open, new MKOpenCloseParams());
            if (CancelPressed)
            {
                return;
            }
            OpenCloseAndWait(open, new GGKLPOpenCloseParams());
            var span = DateTime.Now - allTime;
            AddLog(actionName + " всех модулей завершено за " + GetSpanString(span));
        }

        /// <summary>
        /// Uses only the Minutes and Seconds components, so 3725 s (1 h 2 min 5 s) is written as "2
        /// мин. 05 сек.".
        /// </summary>
        private string GetSpanString(TimeSpan sp)
        {
            return sp.Minutes.ToString() + " мин. " + sp.Seconds.ToString("00") + " сек.";
        }
        #endregion




    }
}
