using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Brideno;
using Brideno.Registration;
using Brideno.Registrators;

namespace Registration3
{
    /// <summary>
    /// The registration the WPF main window (MainReg3Window), its commands and the plug-ins run
    /// through Instance: it connects the registrator set in Reg3Config, takes its frames through
    /// the plug-ins into channels and curves step by step, stores each step in the session while
    /// registering and writes the recorded interval when recording stops. Registration32 creates
    /// it at its start; Registration3 puts its own registration in Instance.
    /// </summary>
    public class Registration : IRegistration, INotifyPropertyChanged
    {
        public static IRegistration Instance { get; set; }

        private readonly TauProcessor tauProcessor = new TauProcessor();
        private readonly DelayProcessor delayProcessor = new DelayProcessor();
        private OneStepRecord oneStepRec = new OneStepRecord(0);
        private ChanelInfoCollection timerChanels;
        private ITimerUI calcTimer;
        private bool calcByTimer;
        private long recordStartIndex;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<NewDataAtDepthEventArgs> ChannelsCalculated;
        public event EventHandler<NewDataAtDepthEventArgs> DataCalcByTimer;
        public event EventHandler<NewDataAtDepthEventArgs> NewDataAtDepth;
        public event EventHandler<EventArgs> PlanshetChanged;
        public event EventHandler<RawDataReceivedEventArgs> RawDataReceived;
        /// <summary>The main window's state follows these: a registrator connected (the sender) or disconnected, registering started or stopped.</summary>
        public event EventHandler RegistratorConnected, RegistratorDisconnected, Started, Stopped;

        void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        public IMainRegWindow MainForm { get; set; }
        public bool TimeRegistring { get; set; }
        public DateTime StartRecordTime { get; set; } = DateTime.Now;
        public DataProcessor DataProcessor { get; set; } = new DataProcessor();
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public RegData LastDepthData { get; set; }
        public bool Triger { get; set; }

        /// <summary>Depth imitation: while not Off, every frame takes ImmDepth (cm) and, when not 0, ImmSpeed.</summary>
        public DepthImitationMode DepthImitation { get; set; }
        public decimal ImmDepth { get; set; }
        public decimal ImmSpeed { get; set; }

        private RecSession session;
        public RecSession Session => session ?? (session = new RecSession(Reg3Config.Instance.Step));
        public RecSession GetSession() => Session;

        private bool registring;
        public bool Registring
        {
            get => registring;
            set
            {
                registring = value;
                // Marks and timed calculations never span two registrations.
                Session.PrevSkDepth = null;
                if (!value)
                    delayProcessor.Stop();
                MainForm?.SetRegistring(value);
                MainForm?.EnableMenues();
                OnPropertyChanged();
            }
        }

        private bool recording;
        public bool Recording
        {
            get => recording;
            set
            {
                if (value && !recording)
                    StartRecordTime = DateTime.Now;
                recording = value;
                MainForm?.EnableMenues();
                OnPropertyChanged();
            }
        }

        public Planshet Planshet { get; private set; }

        /// <summary>
        /// The plug-ins and the main window get the new planshet; the device configuration is read
        /// again for it, and on a new name the plug-ins are loaded again.
        /// </summary>
        public async Task SetPlanshet(Planshet planshet)
        {
            bool changed = Planshet == null || planshet.Name != Planshet.Name;
            foreach (var plugin in Plugins.OfType<BasePlugin>())
                plugin.Planshet = planshet;
            Planshet = planshet;
            Reg3Config.Instance.LastPlanshet = planshet.FileName;
            priborCfg = null;
            MainForm?.SetPriborNumber(planshet.PriborNumber.ToString());
            MainForm?.SetPlanshet(planshet);
            MainForm?.SetCaptionText($"{MainForm.WindowCaption} - {planshet.Name} [{Path.GetFileName(Path.GetDirectoryName(planshet.FileName))}]");
            OnPropertyChanged(nameof(Planshet));
            if (changed)
            {
                MainForm?.CloseChannelsView();
                MainForm?.CloseRegByTimeWindow();
                await LoadPlugins();
                PlanshetChanged?.Invoke(planshet, EventArgs.Empty);
            }
            MainForm?.UpdateBigDepth();
        }

        public Task LoadPlanshet(string fileName) => SetPlanshet(Planshet.FromFile(fileName));

        private PriborConfig priborCfg;

        /// <summary>The planshet's device configuration, read from CfgPath + PriborName + ".pcfg" (a default one when missing).</summary>
        public PriborConfig PriborCfg
        {
            get
            {
                if (priborCfg == null)
                {
                    string fileName = RegPaths.CfgPath + Planshet.PriborName + ".pcfg";
                    if (Planshet.PriborName == string.Empty || !File.Exists(fileName))
                    {
                        ShowNotifyMessage("Ошибка", "Не найден файл конфигурации " + Planshet.PriborName, NotifyIconType.Error);
                        ApplyPriborConfig(new PriborConfig());
                    }
                    else
                        ApplyPriborConfig(PriborConfig.FromFile(fileName));
                }
                return priborCfg;
            }
        }

        public async Task SetPriborConfig(PriborConfig cfg)
        {
            ApplyPriborConfig(cfg);
            await LoadPlugins();
        }

        /// <summary>The planshet's channels replace the configuration's channels of the same name; channel names are kept lower-case.</summary>
        void ApplyPriborConfig(PriborConfig cfg)
        {
            priborCfg = cfg;
            if (Registrator.CurrentConnected)
                Registrator.Current.CurrentConfig = cfg;
            timerChanels = null;
            var planshetChanels = Planshet.Channels;
            cfg.Chanels.RemoveAll(ch => planshetChanels.Any(p => p.ChanelName.ToLower() == ch.ChanelName.ToLower()));
            cfg.Chanels.AddRange(planshetChanels.ToArray());
            foreach (var chanel in cfg.Chanels)
                chanel.ChanelName = chanel.ChanelName.ToLower();
        }

        private IRegPlugin[] plugins = new IRegPlugin[0];
        public IRegPlugin[] Plugins
        {
            get => plugins;
            set
            {
                plugins = value;
                if (Registrator.CurrentConnected)
                    Registrator.Current.Plugins = value;
            }
        }

        /// <summary>
        /// Closes the current plug-ins and makes new ones from the configuration's libraries and
        /// the common ones; a library that fails is reported and the others still load.
        /// </summary>
        public async Task LoadPlugins()
        {
            foreach (var plugin in Plugins)
                plugin.Close();
            var list = new List<IRegPlugin>();
            foreach (string lib in PriborCfg.Libs.Concat(Reg3Config.Instance.CommonLibs))
            {
                if (lib.Trim().Length == 0)
                    continue;
                try
                {
                    IRegPlugin plugin = Utils.CreateRegPlugin(lib, Planshet, PriborCfg);
                    plugin.TextMessage += (s, e) => ShowNotifyMessage(e.Title, e.Message, e.Icon);
                    plugin.ClearAllData += (s, e) => { ClearData(); MainForm?.MainPanelRender(); };
                    plugin.SetNewPlanshet += async (s, e) => { if (e.Planshet != null) await SetPlanshet(e.Planshet); };
                    plugin.UpdateSidePanel += (s, e) => MainForm?.ResetSidePanel();
                    plugin.ReRenderMainPanel += (s, e) => { MainForm?.MainPanelRender(); MainForm?.MainPanelTablePaneRender(); };
                    plugin.SendRegCommand += (s, e) => { if (Registrator.CurrentConnected) Registrator.Current.PerformComand(e.Command, null); };
                    list.Add(plugin);
                }
                catch (Exception ex)
                {
                    ShowNotifyMessage("Ошибка!", "Ошибка загрузки " + lib + ":" + ex.Message, NotifyIconType.Error);
                }
            }
            Plugins = list.ToArray();
        }

        public void ShowNotifyMessage(string title, string msg, NotifyIconType icon) =>
            ShowNotifyMessage(title, msg, icon, icon == NotifyIconType.Error ? 10000 : 5000);

        public void ShowNotifyMessage(string title, string msg, NotifyIconType icon, int time)
        {
            if (MainForm != null)
                MainForm.ShowNotifyMessage(title, msg, icon, time);
            else
                Logger.LogError(title + ": " + msg);
        }

        /// <summary>
        /// Makes the registrator of the configured type current and connects it with the device
        /// configuration; any plug-in may refuse the planshet and configuration first.
        /// </summary>
        public async Task ConnectToRegistrator()
        {
            var cfg = PriborCfg;
            foreach (var plugin in Plugins)
                if (!await plugin.BeforeConnectToRegistrator(Planshet, cfg))
                    return;
            await Stop();
            var config = Reg3Config.Instance;
            object connectParams = null;
            Registrator reg;
            switch (config.RegType)
            {
                case RegistratorType.Gektor:
                    var channels = new ushort[128];
                    channels[0] = 1000;
                    channels[1] = Convert.ToUInt16(config.DistanceBetweenMM_M);
                    reg = new GektorRegistrator();
                    connectParams = new GektorConnectParams(config.ComPort, channels, config.GektorAcpChannelsNumbers);
                    break;
                case RegistratorType.Vulcan3: reg = new VulcanRegistrator(); break;
                case RegistratorType.Vulcan3Train: reg = new VulcanTrainRegistrator(); break;
                case RegistratorType.Vulcan6: reg = new V6Registrator(); break;
                case RegistratorType.Vulcan7: reg = new V7Registrator(); break;
                case RegistratorType.Vulcan8: reg = new V8Registrator(); break;
                case RegistratorType.Spectr:
                case RegistratorType.Spectr6:
                    reg = new SpectrRegistrator();
                    connectParams = new SpectrInitParams(config.RegType == RegistratorType.Spectr ? SpecBGType.BG03 : SpecBGType.BG06, config.ComPort);
                    break;
                case RegistratorType.File:
                    string file = await GlobalUI.UI.OpenFileAsync("", null, config.LastRawDataPath ?? RegPaths.RawDataPath);
                    if (file == null)
                        return;
                    config.LastRawDataPath = Path.GetDirectoryName(file);
                    reg = new FileRegistrator();
                    connectParams = file;
                    break;
                case RegistratorType.Server:
                    reg = new TcpClientRegistrator();
                    connectParams = config.ServerAdress;
                    break;
                case RegistratorType.ECN:
                    reg = new ECNRegistrator();
                    connectParams = new ECNParams(config.ComPort);
                    break;
                case RegistratorType.Lannolix2Test: reg = new A485Registrator(); break;
                case RegistratorType.Horiz: reg = new HorizRegistrator(); break;
                case RegistratorType.HorizMini: reg = new HorizRegistratorMini(); break;
                default:
                    ShowNotifyMessage("Ошибка", "Регистратор " + config.RegType + " не поддерживается", NotifyIconType.Error);
                    return;
            }
            Registrator.Current = reg;
            if (reg is VulcanRegistrator)
                Registrator.CurrentRegTypeCode = 2;
            else if (reg is GektorRegistrator)
                Registrator.CurrentRegTypeCode = 1;
            reg.RegistratorUIHelper = GlobalUI.UI.GetRegistratorUIHelper(reg);
            reg.RecordStepCm = Session.Step;
            reg.SkIn1M = config.DepthUnits == DepthUnits.Ft ? config.SkIn1Unit : config.SkIn1M;
            reg.MMCorrectionEnabled = config.MMDepthCorrect;
            reg.CmBetweenMM = Convert.ToInt32(config.DistanceBetweenMM_M * 100M);
            reg.TextMessage += (s, e) => ShowNotifyMessage(e.Title, e.Message, e.Icon);
            reg.DataReceived += OnDataReceived;
            foreach (var plugin in Plugins)
                plugin.SendRegCommand += reg.OnSendCommand;
            reg.DataReceiveInterval = cfg.DataReceiveInterval;
            await reg.Connect(cfg, connectParams);
            if (!reg.Connected)
                return;
            reg.Plugins = Plugins;
            foreach (var plugin in Plugins)
                plugin.RegistratorConnected();
            MainForm?.EnableMenues();
            RegistratorConnected?.Invoke(reg, EventArgs.Empty);
            if (config.AutoStart)
                await Start();
        }

        public async Task DisconnectFromRegistrator()
        {
            var reg = Registrator.Current;
            if (reg == null)
                return;
            await Stop();
            reg.DataReceived -= OnDataReceived;
            await reg.Close(null);
            foreach (var plugin in Plugins)
                plugin.RegistratorDisconnected();
            MainForm?.EnableMenues();
            RegistratorDisconnected?.Invoke(reg, EventArgs.Empty);
        }

        void OnDataReceived(object sender, DataReceiveEventArgs e) => Receive(e.Data);

        /// <summary>Registering: from now on each finished depth step is stored in the session and drawn.</summary>
        public Task Start()
        {
            foreach (var plugin in Plugins)
                plugin.BeforeGetSerialNumbers();
            Registring = true;
            foreach (var plugin in Plugins)
                plugin.StartRegistring();
            if (calcTimer == null)
            {
                // The timer only flags a timed calculation, which the next frame carries out.
                calcTimer = GlobalUI.UI.CreateTimer(2000);
                calcTimer.Tick += (s, e) => calcByTimer = true;
            }
            calcTimer.Start();
            if (Registrator.CurrentConnected)
                Registrator.Current.OnStartRegistration();
            Started?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        public async Task Stop()
        {
            if (!Registring)
                return;
            await StopRecording();
            Registring = false;
            calcTimer?.Stop();
            foreach (var plugin in Plugins)
                plugin.StopRegistring();
            if (Registrator.CurrentConnected)
                Registrator.Current.OnStopRegistring(null);
            Stopped?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Recording: the steps registered from here on make the interval written when recording stops.</summary>
        public Task StartRecording(int recordDiapasonCm)
        {
            recordStartIndex = Session.GetIndex(new RegistredData(Registrator.Current?.LastReceivedDataFrame ?? new RegData(new ushort[8], new ushort[0]), PriborCfg, Planshet));
            Recording = true;
            foreach (var plugin in Plugins)
                plugin.StartRecord();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Ends recording and writes the recorded depths as an interval (plug-ins' files first) into
        /// the intervals folder.
        /// </summary>
        public Task StopRecording()
        {
            foreach (var plugin in Plugins)
                plugin.StopRecordPressed();
            if (!Recording)
                return Task.CompletedTask;
            Recording = false;
            foreach (var plugin in Plugins)
                plugin.StopRecord();
            var diapason = new DepthDiapason(recordStartIndex, Session.LastDepth);
            if (diapason.Up == diapason.Down)
                return Task.CompletedTask;
            Session.PluginComents = Plugins.Select(p => p.GetDataFilesDescription()).Where(d => d != null).ToList();
            var info = new IntervalInfo(Planshet, diapason, Session, WellInfo.CurrentWellInfo);
            if (Registrator.Current != null)
                info.RegistratorInfo = Registrator.Current.GetRecordInfo();
            string dir = RegPaths.IntervalsPath + Reg3Config.Instance.IntervalsFolder + "\\";
            Directory.CreateDirectory(dir);
            string file = Utils.LimitFileNameLen(dir + FileNameFormatter.GetName(info, Reg3Config.Instance.FileNameMask) + ".interval");
            foreach (var plugin in Plugins)
                plugin.WritingInterval(file, info, Session);
            RecordInterval.WriteInterval(Session, info, file);
            foreach (var plugin in Plugins)
                plugin.AfterWriteInterval(file, info, Session);
            return Task.CompletedTask;
        }

        public void ClearData()
        {
            Session.Clear();
            oneStepRec = new OneStepRecord(0);
        }

        public void ReCalculateAll() => Session.ReCalculateAll(Planshet);

        /// <summary>Marks the last registered step and its two neighbours, and the frames of the step being collected, as manual magnetic marks.</summary>
        public void SetManualMM()
        {
            if (Session.PrevSkDepth.HasValue)
            {
                long skDepth = Session.PrevSkDepth.Value;
                foreach (long d in new[] { skDepth - Session.Step, skDepth, skDepth + Session.Step })
                {
                    if (Session.GetData(d) is OneStepRecord mm)
                    {
                        mm.MM.MMPresent = true;
                        mm.MM.IsManual = true;
                        Session.AddRecord(mm);
                    }
                }
                MainForm?.MainPanelRender();
            }
            foreach (var item in oneStepRec.RawData)
            {
                item.MM.MMPresent = true;
                item.MM.IsManual = true;
            }
        }

        public Task Receive(RegData r)
        {
            if (DepthImitation != DepthImitationMode.Off)
            {
                r.DepthCM = (int)ImmDepth;
                if (ImmSpeed != 0)
                    r.Speed = (double)ImmSpeed;
            }
            LastDepthData = r;
            foreach (var plugin in Plugins)
                plugin.RegDataReceived(r);

            var cfg = PriborCfg;
            var data = new RegistredData(r, cfg, Planshet);
            Utils.Set(data.Chanels, "SECUNDOMER", (MainForm?.IsTimeRegistring() ?? TimeRegistring) || Recording ? (DateTime.Now - StartRecordTime).TotalSeconds : 0d);
            Utils.Set(data.Chanels, "timetrig", Triger ? 1d : 0d);
            Talrezo.SetChannels(data.Chanels);
            tauProcessor.Process(data, cfg);
            foreach (var plugin in Plugins)
                plugin.ChannelsCalculated(data, r);
            if (Registring && r.HasNewData)
                delayProcessor.Process(data, cfg);
            RawDataReceived?.Invoke(this, new RawDataReceivedEventArgs(r, data));
            foreach (var plugin in Plugins)
                plugin.ChannelsCalculated2(data, r);
            MainForm?.AddRegByTimeData(r, data, r.HasNewData);

            long index = Session.GetIndex(data);
            bool sameStep = index >= oneStepRec.DestIndex && index < oneStepRec.DestIndex + Session.Step;
            if (calcByTimer)
            {
                // The last five frames of the step being collected give the timed values.
                var timeRecord = new OneStepRecord(oneStepRec.DestIndex);
                foreach (var frame in oneStepRec.RawData.Skip(Math.Max(0, oneStepRec.RawData.Count - 5)))
                    timeRecord.AddData(frame);
                if (timerChanels == null)
                    timerChanels = Utils.CloneXml(cfg.Chanels) as ChanelInfoCollection;
                timeRecord.CalculateChanels(timerChanels, cfg.DeviceCicle, Planshet);
                ChannelsCalculated?.Invoke(this, new NewDataAtDepthEventArgs(timeRecord));
                timeRecord.CalculateCurves(Planshet);
                DataCalcByTimer?.Invoke(this, new NewDataAtDepthEventArgs(timeRecord));
                MainForm?.MainPanelTablePaneDrawDataToTable(timeRecord);
                foreach (var plugin in Plugins)
                    plugin.CurvesCalcByTime(timeRecord);
                calcByTimer = false;
            }
            if (!sameStep)
            {
                if (Registring)
                {
                    // While depth moves, steps give the values; the timer waits 2 s after the last one.
                    calcTimer?.Stop();
                    calcTimer?.Start();
                }
                if (oneStepRec.RawData.Count > 0)
                    CloseStep(cfg);
                oneStepRec = new OneStepRecord(index);
                calcByTimer = false;
                timerChanels = null;
            }
            oneStepRec.AddData(data);
            // A long stop at one depth keeps at most the last 1000 frames of the step.
            while (oneStepRec.RawData.Count > 1000)
                oneStepRec.RawData.RemoveAt(0);
            return Task.CompletedTask;
        }

        /// <summary>A finished step: channels, curves, plug-ins; while registering it is stored in the session and drawn.</summary>
        void CloseStep(PriborConfig cfg)
        {
            oneStepRec.CalculateChanels(cfg, Planshet);
            ChannelsCalculated?.Invoke(this, new NewDataAtDepthEventArgs(oneStepRec));
            if (Registring)
                foreach (var plugin in Plugins)
                    plugin.SkDataReceived(oneStepRec);
            oneStepRec.CalculateCurves(Planshet);
            if (Registring)
            {
                foreach (var plugin in Plugins)
                    plugin.CurvesCalculated(oneStepRec);
                Session.AddRecord(oneStepRec);
                MainForm?.MainPanelDrawData(oneStepRec, Session);
                Session.PrevSkDepth = oneStepRec.DestIndex;
            }
            NewDataAtDepth?.Invoke(this, new NewDataAtDepthEventArgs(oneStepRec));
        }

        public void OnTestDataReceived(object sender, DataReceiveEventArgs e) => throw new NotSupportedException();
        public Task GetDeviceNumbers() => throw new NotSupportedException();
        public void RegistratorDeviceControl() => throw new NotSupportedException();
        public void StartRegOnPoint() => throw new NotSupportedException();
    }
}
