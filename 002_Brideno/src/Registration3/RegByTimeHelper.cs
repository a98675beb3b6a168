/*
 * Records logging data against time while the tool stands at one depth, alongside ordinary depth
 * recording. Each frame enters through AddData and is gathered into a step record. That step is
 * flushed either on every frame with new data or on a timer, and each flushed record feeds the
 * graph callback, the movement detector and, while a time run is open, the current run. Start and
 * Stop open and close a run, either at the user's request or, in automatic modes, from the
 * detector's stop- and start-moving events. Stop turns the run into session records or a stored
 * interval, depending on the mode, and WriteTimeSession saves them as an interval file with a raw
 * .rd copy. A TimeLASAutoWriter held in a static field also cuts the flushed records into LAS
 * files every set number of minutes.
 */
using Brideno;
using Brideno.Registration;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Registration3
{
    /// <summary>
    /// Computed properties such as StatusLabelText and CurrentDepthStr have no setters, so their
    /// change notifications are raised by name wherever their inputs change.
    /// </summary>
    public class RegByTimeHelper : INotifyPropertyChanged
    {
        public Planshet Planshet { get; set; }
        public PriborConfig Cfg { get; set; }
        /// <summary>
        /// Holds one wrapper per line curve of the planshet, filled in the constructor. AddRecord
        /// writes the latest values into them while no cursor is set, and SaveValue picks the ones
        /// whose curve is visible in reg-by-time.
        /// </summary>
        public ObservableCollection<CurveChecketItem> Curves { get; set; } = new ObservableCollection<CurveChecketItem>();

        /// <summary>
        /// Flushes the gathered step every Interval ms through OnSkTimer. It is stopped when TimeSK
        /// is zero, and AddData then flushes on each frame with new data.
        /// </summary>
        ITimerUI SkTimer = GlobalUI.UI.CreateTimer(100);
        
        string Caption = "";

        string _TitleText;
        public string TitleText
        {
            get { return _TitleText; }
            set
            {
                _TitleText = value;
                OnPropertyChanged();
            }
        }

        string _RecTimeText;
        public string RecTimeText
        {
            get { return _RecTimeText; }
            set
            {
                _RecTimeText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Depth captured when the tool stops moving; Stop uses it as the depth of the averaged
        /// record or of the stored run.
        /// </summary>
        long StopDepth { get; set; }

        long _CurrentDepth;
        public long CurrentDepth
        {
            get { return _CurrentDepth; }
            set
            {
                _CurrentDepth = value;
                OnPropertyChanged();
                OnPropertyChanged("CurrentDepthStr");
            }
        }

        /// <summary>
        /// CurrentDepth is in hundredths of a metre, so 12345 shows as 123.45 with the metre
        /// suffix.
        /// </summary>
        public string CurrentDepthStr { get { return StringExtentions.Loc("Depth: ", "Глубина: ", "Dərinlik: ") + (CurrentDepth / 100m).ToString("0.00") + " м"; } }
        public string StatusLabelText
        {
            get
            {
                // Derived from Registration.TimeRegistring, so Start and Stop raise its change by
                // name.
                if (!Registration.TimeRegistring)
                    return "";
                return StringExtentions.Loc("Recording", "Запись", "Yazı");
            }
        }

        /// <summary>
        /// Read from the shared config on every access, so a change of mode applies at the next
        /// check.
        /// </summary>
        public RegByTimeMode Mode { get { return Reg3Config.Instance.RegByTimeMode; } }

        /// <summary>
        /// Buffers the records that WriteTimeSession turns into an interval file; its step is the
        /// static ImmStep.
        /// </summary>
        RecSession TimeRecordSession = new RecSession(ImmStep);

        /// <summary>
        /// Gets each flushed record's depth and time from AddRecord; its StartMoving and StopMoving
        /// events drive the automatic Start and Stop.
        /// </summary>
        MovementDetector MovementDetector = new MovementDetector();

        public int TimeSkMs
        {
            get { return SkTimer.Interval; }
            set
            {
                SkTimer.Interval = value;
                OnPropertyChanged();
            }
        }

        public int StabTimeSec
        {
            get { return MovementDetector.StabTimeSec; }
            set { MovementDetector.StabTimeSec = value;}
        }


        decimal _TimeSK = 1;
        public decimal TimeSK
        {
            get { return _TimeSK; }
            set
            {
                _TimeSK = value;
                // Converts seconds to milliseconds with truncation: 0.5 gives 500, and anything
                // under 0.001 gives 0, which stops the timer so that AddData flushes on new frames
                // instead.
                int ms = (int)(TimeSK * 1000);
                if (ms != 0)
                {
                    SkTimer.Interval = ms;
                    SkTimer.Start();
                }
                else
                {
                    SkTimer.Stop();
                }
                OnPropertyChanged();
            }
        }

        decimal _TimeDiffSecs = 30;
        public decimal TimeDiffSecs
        {
            get { return _TimeDiffSecs; }
            set
            {
                _TimeDiffSecs = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Converts TimeDiffSecs to an OLE date span to match the x values of graph points, which
        /// are record times from ToOADate. The cast drops fractional seconds, so 30.7 becomes 30.
        /// For spans under one day ToOADate yields a fraction of a day: 30 s gives about 0.000347.
        /// </summary>
        public double TimeDiff => new DateTime((long)TimeDiffSecs * 10 * 1000 * 1000).ToOADate();

        public DateTime LastGraphPointTime { get; set; } = DateTime.Now;

        public IRegistration Registration { get; }

        public Action<string, double, double> OnAddPoint { get; }
        

        /// <summary>
        /// Runs stored by Stop in AutoOneFile mode, one per stop; WriteTimeSession writes them
        /// together and clears the list.
        /// </summary>
        List<RegistredOnPoint> Intervals = new List<RegistredOnPoint>();
        
        bool _IsStretch;
        /// <summary>
        /// Depth at the previous Stop; with IsStretch on, it bounds the span between consecutive
        /// stops.
        /// </summary>
        long PrevIntervalDepth;


        double? _CurrentCursor;
        /// <summary>
        /// While this has a value, AddRecord stops writing live values into Curves.
        /// </summary>
        public double? CurrentCursor
        {
            get { return _CurrentCursor; }
            set
            {
                _CurrentCursor = value;
                OnPropertyChanged();
            }
        }


        public bool IsStretch
        {
            get { return _IsStretch; }
            set
            {
                _IsStretch = value;
                // Stretch mode uses a step of 10 index units instead of 100. The choice is saved
                // to the config and reaches the LAS writer through ImmStep.
                if (IsStretch)
                    ImmStep = 10;
                else 
                    ImmStep = 100;
                Reg3Config.Instance.RegByTimeStretchToDepth = value;
                Reg3Config.Save();
                OnPropertyChanged();
            }
        }

        public bool IsWatchGraph
        {
            get { return _IsWatchGraph; }
            set
            {
                _IsWatchGraph = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Static, so every helper and the shared TimeLASAutoWriter use one step; the setter pushes
        /// it to the writer for the sessions and indexes it creates afterwards.
        /// </summary>
        public static int ImmStep
        {
            get { return _ImmStep; }
            set
            { 
                _ImmStep = value;
                TimeLASAutoWriter.ImmStep = ImmStep;
            }
        }
        static int _ImmStep = 100;
        
        public ObservableCollection<OneStepRecord> TableRecords { get; set; } = new ObservableCollection<OneStepRecord>();

        /// <summary>
        /// Gathers frames until WriteSKData flushes it and replaces it with a fresh one.
        /// </summary>
        OneStepRecord currentStep = new OneStepRecord(0);
        /// <summary>
        /// Set by Stop while a run is being drained, so AddData drops frames that would change
        /// currentStep or the run.
        /// </summary>
        bool SuspendDataReceive = false;
        /// <summary>
        /// Records collected during the open time run; Start and Stop replace it with a new one.
        /// </summary>
        RegistredOnPoint CurrentRegistred = new RegistredOnPoint();
        bool _CanSaveValues;

        bool _IsWatchGraph = true;

        ITimerUI BeepTimer = GlobalUI.UI.CreateTimer(1000);
        ITimerUI ClockTimer = GlobalUI.UI.CreateTimer(1000);
        DateTime RecordStartTime = DateTime.Now;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event EventHandler<EventArgs> AllPointsAdded;
        public event EventHandler<EventArgs> ForceShowWindow;
        public event EventHandler<EventArgs> ForceHideWinow;

        /// <summary>
        /// Wires the detector events and the timers, takes the stab time from the device config and
        /// restores the stretch setting, which also sets ImmStep. SkTimer starts at 1000 ms, which
        /// matches the default TimeSK of 1 second without going through its setter.
        /// </summary>
        public RegByTimeHelper(Planshet plt, PriborConfig cfg, IRegistration registration, Action<string, double, double> onAddPoint)
        {
            MovementDetector.StartMoving += OnStartMoving;
            MovementDetector.StopMoving += OnStopMoving;
            this.Planshet = plt;
            this.Cfg = cfg;
            this.Registration = registration;
            this.OnAddPoint = onAddPoint;

            SkTimer.Tick += OnSkTimer;
            SkTimer.Interval = 1000;
            SkTimer.Start();

            foreach (var c in plt.LineCurves)
            {
                 Curves.Add(new CurveChecketItem(c));
            }


            // Backs the session with a temp file in the application folder before any record is
            // added to it.
            TimeRecordSession.Start(RegPaths.App + "TimeRecordSession.temp", false);

            StabTimeSec = Cfg.StabTime;

            IsStretch = Reg3Config.Instance.RegByTimeStretchToDepth;

            BeepTimer.Tick += OnBeepTimer;
            // A StopBeepTime of zero disables the stop beep. Otherwise the timer fires once that
            // many seconds after it starts, and OnBeepTimer stops it again.
            if (Reg3Config.Instance.StopBeepTime != 0)
            {
                BeepTimer.Interval = Reg3Config.Instance.StopBeepTime * 1000;
                BeepTimer.Start();
            }
            else
            {
                BeepTimer.Stop();
            }
            ClockTimer.Tick += ClockTimerTick;
            ClockTimer.Start();
        }

        /// <summary>
        /// Works as a one-shot: it plays the sound and stops, so the beep sounds once per stop
        /// until OnStopMoving restarts the timer.
        /// </summary>
        private void OnBeepTimer(object sender, EventArgs e)
        {
            GlobalUI.UI.PlaySound(Path.Combine(RegPaths.SoundsPath, "TimeMsg.wav"));

            BeepTimer.Stop();
        }

        /// <summary>
        /// Puts the mode name in the title. In automatic modes an open run is closed at once, and
        /// later runs are left to the movement events.
        /// </summary>
        public async Task ApplyRegMode()
        {
            TitleText = Caption + " : " + EnumTypeConverter.GetEnumName(Mode);
            if (Mode != RegByTimeMode.Manual)
            {
                await Stop();
            }
        }

        private void ClockTimerTick(object sender, EventArgs e)
        {
            if (Registration.TimeRegistring)
            {
                // TimeSpan.Hours leaves out whole days, so 1 h 5 min 7 s shows as 1:05:07 and 25 h
                // 3 min 9 s shows as 1:03:09.
                var span = DateTime.Now - RecordStartTime;
                var txt = $"{span.Hours.ToString()}:{span.Minutes.ToString("00")}:{span.Seconds.ToString("00")}";
                RecTimeText = txt;
            }
            else
                RecTimeText = "0:00:00";
        }

        /// <summary>
        /// Leaving a stop cancels the pending beep. In automatic modes during depth recording, it
        /// also ends the time run and hides the window.
        /// </summary>
        private async void OnStartMoving(object sender, EventArgs e)
        {
            if (Reg3Config.Instance.StopBeepTime != 0)
            {
                BeepTimer.Stop();
            }

            if (Registration.Recording && Mode != RegByTimeMode.Manual)
            {
                await Stop();
                ForceHideWinow?.Invoke(this, EventArgs.Empty);
            }
        }

        private async void OnStopMoving(object sender, EventArgs e)
        {
            // Captured before Start so that the later Stop can tag the run with the depth where
            // the tool halted, even though CurrentDepth keeps updating.
            StopDepth = CurrentDepth;

            if (Reg3Config.Instance.StopBeepTime != 0)
            {
                // Stopping and then starting the timer resets the countdown, so the beep sounds
                // StopBeepTime seconds after the tool last came to rest.
                BeepTimer.Stop();
                BeepTimer.Start();
            }
            if (Registration.Recording && Mode != RegByTimeMode.Manual)
            {
                await Start();
                ForceShowWindow?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The raw frame goes to the .rd stream first, and then the depth and data join
        /// currentStep. With TimeSK at zero, a step is flushed only when hasNewData is set;
        /// otherwise OnSkTimer flushes it on its interval.
        /// </summary>
        public void AddData(RegData rd, RegistredData d, bool hasNewData)
        {
            if (SuspendDataReceive)
                return;

            AddFrameToIntervalRD(rd);

            CurrentDepth = d.DepthCM;
            currentStep.AddData(d);

            if (TimeSK == 0 && hasNewData)
            {
                WriteSKData();
            }
        }

        /// <summary>
        /// Turns the gathered frames into channel and curve values and stamps the record with the
        /// current depth as both DestIndex and TrueDepth. It then passes the record to AddRecord
        /// and starts a fresh accumulator.
        /// </summary>
        private void WriteSKData() //data sended SK-mode
        {
            currentStep.CalculateChanels(Cfg, Planshet);
            currentStep.CalculateCurves(Planshet);

            currentStep.DestIndex = CurrentDepth;
            currentStep.TrueDepth = CurrentDepth;
            AddRecord(currentStep);

            currentStep = new OneStepRecord(0);
        }

        private void OnSkTimer(object sender, EventArgs e)
        {
            // Skips while the device exchange is suspended, as it is during Stop, so no step is
            // flushed while a run is being saved.
            if (Registrator.CurrentConnected && Registrator.Current.SuspendExchange)
                return;

            if (TimeSK != 0)
                WriteSKData();
        }

        public void AddPoint(string curveName, double x, double y)
        {
            if (OnAddPoint != null)
                OnAddPoint(curveName, x, y);
        }

        OneStepRecord LastRecord;
        static TimeLASAutoWriter TimeLASAutoWriter = new TimeLASAutoWriter();
        

        /// <summary>
        /// Sends one flushed record to the LAS auto-writer, the movement detector, the open run,
        /// the graph callback (record time as an OLE date on x), AllPointsAdded listeners and the
        /// Curves values. It then keeps the record as LastRecord for the table.
        /// </summary>
        void AddRecord(OneStepRecord r)
        {
            if (Reg3Config.Instance.AutoWriteTimeLas)
                TimeLASAutoWriter.AddData(r);
            
            // DestIndex holds the depth at this point, so the detector sees depth against time.
            MovementDetector.SetDepth(r.DestIndex, r.Time);

            if (Registration.TimeRegistring)
            {
                // currentStep is the same record r that WriteSKData, the only caller, passes in.
                CurrentRegistred.Add(currentStep);
            }

            if ((currentStep.Time - LastGraphPointTime).TotalMilliseconds > 200)
            {
                LastGraphPointTime = currentStep.Time;
            }
            foreach (var c in currentStep.CurvesData.Keys)                
                AddPoint(c, currentStep.Time.ToOADate(), currentStep.CurvesData[c]);                


            if (AllPointsAdded != null)
                AllPointsAdded(this, EventArgs.Empty);

            if (!CurrentCursor.HasValue)
                foreach (var c in Curves)
                {
                    if (c !=null && r.CurvesData.ContainsKey(c.Curve.Name))
                    {
                        c.Value = r.CurvesData[c.Curve.Name];
                    }
                }

            LastRecord = r;
        }
        static int logCnt = 0;
        static System.IO.StreamWriter LogStreamWriter = null;

        /// <summary>
        /// Appends a timestamped line to TimeRec.log in the backup folder. The writer is opened
        /// once, in code page 1251, and kept in a static field. Flushing after each line keeps the
        /// file current.
        /// </summary>
        static void AddLogRecord(string txt)
        {
            var fileName = RegPaths.BackUpPath+"TimeRec.log";
            if (LogStreamWriter == null)
                LogStreamWriter = new StreamWriter(fileName, true, Encoding.GetEncoding(1251));
            LogStreamWriter.WriteLine(StringExtentions.GetDateString(false) + ": " + txt);

            LogStreamWriter.Flush();
        }

        /// <summary>
        /// The LAS auto-writer starts first. Then, unless manual mode forbids it during depth
        /// recording, the run state is set, a fresh run begins at the current depth and the raw .rd
        /// stream opens.
        /// </summary>
        public async Task Start()
        {
            if (Reg3Config.Instance.AutoWriteTimeLas)
            {
                TimeLASAutoWriter.WriteInterval = Reg3Config.Instance.AutoWriteTimeLasInterval;
                TimeLASAutoWriter.Start(Planshet);
            }
            // Only manual starts are checked, since automatic starts come from OnStopMoving during
            // depth recording itself.
            if (Mode == RegByTimeMode.Manual && Registration.Recording && Reg3Config.Instance.BlockTimeAndDepthRecord)
            {
                var msg = "Одновременная запись по глубине и по времени запрещена.\r\nЗавершите запись по глубине сначала.";
                await GlobalUI.UI.ShowWarningMessageBoxAsync(msg, TitleText);

                return;
            }

            RecordStartTime = DateTime.Now;
            this.Registration.StartRecordTime = DateTime.Now;
            Registration.TimeRegistring = true;

            OnPropertyChanged("StatusLabelText");
            CurrentRegistred = new RegistredOnPoint();
            CurrentRegistred.Diapason = new DepthDiapason(CurrentDepth, CurrentDepth);


            // Reads the stab time again so that a config change applies from this run on.
            MovementDetector.StabTimeSec = Cfg.StabTime;

            StartWritingIntervalRd();
        }

        /// <summary>
        /// Numbers records in arrival order: with ImmStep 100 the indexes are 0, 100, 200 and so
        /// on. The count carries on across stops until WriteTimeSession resets ImmDepthIndex.
        /// </summary>
        private void AddRecToTimeSession(OneStepRecord r)
        {
            r.DestIndex = ImmDepthIndex;
            TimeRecordSession.AddRecord(r);
            ImmDepthIndex += ImmStep;
        }

        int ImmDepthIndex = 0;


        /// <summary>
        /// Ends the run and stores it according to the mode. Incoming data, the step timer and the
        /// device exchange are paused so the run isn't changed while it is drained. The finally
        /// block restores all three and closes the progress window, even on failure.
        /// </summary>
        public async Task Stop()
        {
            AddLogRecord("Stoping");
            if (Reg3Config.Instance.AutoWriteTimeLas)
            {
                TimeLASAutoWriter.Stop();
            }

            var prShown = Progress.Show("Сохранение данных");
            SuspendDataReceive = true;
            SkTimer.Stop();
            // Restored in finally; it stays false when there is no current registrator.
            var oldSuspend = false;
            
            try
            {
                if (Registrator.Current != null)
                {
                    oldSuspend = Registrator.Current.SuspendExchange;
                    Registrator.Current.SuspendExchange = true;
                }

                // Example: with PrevIntervalDepth 800 and CurrentDepth 1000, the previous interval
                // gets 1000 to 800. This run gets 1000 to 1200, which is the larger depth plus the
                // distance between stops.
                if (IsStretch)
                {
                    if (Intervals.Count > 0)
                        Intervals.Last().Diapason = new DepthDiapason(CurrentDepth, PrevIntervalDepth);

                    CurrentRegistred.Diapason = new DepthDiapason(CurrentDepth, Math.Max(CurrentDepth, PrevIntervalDepth) + Math.Abs(CurrentDepth - PrevIntervalDepth));
                }
                // Kept for the next stop's stretch ranges.
                PrevIntervalDepth = CurrentDepth;
                Registration.TimeRegistring = false;

                OnPropertyChanged("StatusLabelText");

                if (CurrentRegistred.Count > 0)
                {
                    // AutoOneFileAvg adds one averaged record per stop to the session, and
                    // AutoOneFile keeps the whole run in Intervals. Neither writes a file here.
                    if (Mode == RegByTimeMode.AutoOneFileAvg)
                    {
                        var avg = CurrentRegistred.GetAvgRecord();
                        avg.TrueDepth = StopDepth;
                        AddRecToTimeSession(avg);
                    }
                    else if (Mode == RegByTimeMode.AutoOneFile)
                    {
                        CurrentRegistred.SetDepth(StopDepth);
                        Intervals.Add(CurrentRegistred);
                    }
                    if (Mode == RegByTimeMode.Manual || Mode == RegByTimeMode.Auto)
                    {
                        AddLogRecord("CurrentRegistred.Data.Count=" + CurrentRegistred.Data.Count);
                        // Indexes restart at 0 for each run, ImmStep apart, because
                        // WriteTimeSession writes and clears the session right after.
                        long curDepthIndex = 0;
                        var data_cnt = CurrentRegistred.Data.Count;
                        for (int di = 0; di < data_cnt; di++)
                        {
                            OneStepRecord ssrt = CurrentRegistred.Data.GetData(di);

                            
                            ssrt.DestIndex = curDepthIndex;
                            TimeRecordSession.AddRecord(ssrt);
                            curDepthIndex += ImmStep;

                            // logCnt is static and shared, so the log gets a line every 1000
                            // records counted over all runs, not per run.
                            if (logCnt++ % 1000 == 0)
                            {
                                AddLogRecord("i=" + di);
                            }

                            // Progress is updated every 100 records to limit UI calls.
                            if (di%100==0)
                                Progress.SetValue(di, data_cnt);
                        }
                        await WriteTimeSession();
                    }
                    CurrentRegistred = new RegistredOnPoint();
                }
            }
            finally
            {
                SuspendDataReceive = false;

                SkTimer.Start();
                if (prShown)
                    Progress.Close();
                if (Registrator.Current != null)
                {
                    Registrator.Current.SuspendExchange = oldSuspend;
                }
            }
        }


        /// <summary>
        /// AutoOneFileAvg needs at least two averaged records, and AutoOneFile at least two stored
        /// runs, before anything is written; until then the data waits for a later call such as
        /// Close. Manual and Auto find the session already filled by Stop.
        /// </summary>
        public async Task WriteTimeSession()
        {
            AddLogRecord("WriteTimeSession");

            if (Mode == RegByTimeMode.AutoOneFileAvg)
            {
                if (TimeRecordSession.Count < 2) return;
            }
            else if (Mode == RegByTimeMode.AutoOneFile)
            {
                if (Intervals.Count < 2) return;
                // In stretch mode, each run is spread over the depths from its own stop to the
                // next run's, or to the current depth for the last run, at one record per 10 index
                // units.
                if (IsStretch)
                {
                    int indexStep = 10;
                    for (int k = 0; k < Intervals.Count; k++)
                    {
                        var interval = Intervals[k];
                        var h = interval.Depth;
                        var toH = interval.Depth + 100;
                        if (k + 1 < Intervals.Count)
                            toH = Intervals[k + 1].Depth;
                        else
                            toH = CurrentDepth;
                        // A range shorter than one step would make intervalCount zero and the division
                        // below would fail, so the interval gets a default span of 100 instead.
                        if (Math.Abs(h - toH) < indexStep)
                            toH = interval.Depth + 100;

                        var b = Math.Min(h, toH);
                        var e = Math.Max(h, toH);
                        h = b;
                        toH = e;
                        int intervalCount = (int)(Math.Abs(h - toH) / indexStep);
                        int intervalIndex = 0;
                        for (long dp = h; dp <= toH; dp += indexStep)
                        {
                            // Samples the run evenly, scaled to Count - 3. Example: a span of 200
                            // gives intervalCount 20 and 21 depths, and with 103 records the
                            // indexes are 0, 5, 10 up to 100. Indexes outside the data are skipped
                            // below.
                            var ii = (int)((decimal)(intervalIndex) / intervalCount * (interval.Count - 3));
                            intervalIndex++;

                            if (ii >= 0 && ii < interval.Data.Count)
                            {
                                var s = interval.Data.GetData(ii);
                                // Rounding to the 10-unit step puts each record on the session
                                // grid.
                                int ind = (int)RecSession.RoundToStep(dp, indexStep);
                                s.DestIndex = ind;
                                s.TrueDepth = interval.Depth;
                                if (dp == h)
                                {
                                    // The first depth of each run carries a manual mark, flagging
                                    // where that stop begins.
                                    s.MM = new MMark() { MMPresent = true, IsManual = true };
                                }
                                TimeRecordSession.AddRecord(s);
                            }
                        }

                    }
                }
                else
                {
                    // Without stretch, runs are appended back to back in time order, and each
                    // record keeps its run's depth as TrueDepth.
                    foreach (var interval in Intervals)
                    {
                        for (int k = 0; k < interval.Data.Count; k++)
                        {
                            var s = interval.Data.GetData(k);
                            s.TrueDepth = interval.Depth;
                            AddRecToTimeSession(s);
                        }
                    }
                }
            }

            // Returning here leaves the .rd temp file, ImmDepthIndex and Intervals as they are.
            if (TimeRecordSession.Count == 0) return;


            // The file range spans the indexes actually recorded, at the session step.
            var diap = new DepthDiapason(TimeRecordSession.MinIndex, TimeRecordSession.MaxIndex, TimeRecordSession.Step);
            
            IntervalInfo info = new IntervalInfo(Planshet, diap, TimeRecordSession, Brideno.WellInfo.CurrentWellInfo);

            if (Registrator.Current != null)
                info.RegistratorInfo = Registrator.Current.GetRecordInfo();
            info.RegistredByTime = true;

            var fileName = FileNameFormatter.GetName(info, Reg3Config.Instance.FileNameMask);

            // Averaged files are named by date, planshet and a fixed suffix instead of the mask.
            // Their depths are replaced by each record's TrueDepth, which is the stop depth.
            if (Mode == RegByTimeMode.AutoOneFileAvg)
            {
                info.ReplaceDepthToTrueDepth = true;
                fileName = "[" + StringExtentions.GetDateString(true) + "] " + Planshet.Name + " [по времени, усреднение ]";
            }
            var intervalsPath = Path.Combine(RegPaths.IntervalsPath, Reg3Config.Instance.IntervalsFolder);
            if (!Directory.Exists(intervalsPath))
                Directory.CreateDirectory(intervalsPath);
            var intervalFileName = Path.Combine(intervalsPath, fileName + ".interval");
            // A session with a single record isn't written as an interval, but the backup and .rd
            // steps below still run.
            if (TimeRecordSession.Count > 1)
            {
                AddLogRecord("Before RecordInterval.WriteInterval");
                await RecordInterval.WriteIntervalAsync(TimeRecordSession, info, intervalFileName);

                foreach (var plg in Registration.Plugins)
                {
                    plg.WritingInterval(intervalFileName, info, Registration.Session);
                }
                AddLogRecord("After RecordInterval.WriteInterval");
            }
            var backUpName = Path.Combine(RegPaths.BackUpIntervalsPath, Reg3Config.Instance.IntervalsFolder, fileName) + ".interval";
            if (!Directory.Exists(Path.GetDirectoryName(backUpName)))
                Directory.CreateDirectory(Path.GetDirectoryName(backUpName));

            AddLogRecord("Utils.CopyFileProgress");
            if (File.Exists(intervalFileName))
            {
                // Only a written interval file gets a backup copy.
                FileUtils.CopyFileProgress(intervalFileName, backUpName);
            }

            // The .rd file takes the interval's path with the extension swapped, so name.interval
            // becomes name.rd.
            await StopWritingIntervalRd(Path.Combine(Path.GetDirectoryName(intervalFileName), Path.GetFileNameWithoutExtension(intervalFileName)) + ".rd");


            // Resets the session, the running index and the stored runs for the next file.
            TimeRecordSession.Clear();
            ImmDepthIndex = 0;
            Intervals.Clear();

        }

        /// <summary>
        /// Writes whatever AutoOneFile or AutoOneFileAvg has gathered, then stops the step timer
        /// and disposes the session.
        /// </summary>
        public async Task Close()
        {
            await WriteTimeSession();
            SkTimer.Stop();
            TimeRecordSession.Dispose();
        }

        public void NewActivation()
        {
        }

        #region Table_Implementation

        public bool CanSaveValues
        {
            get { return _CanSaveValues; }
            set
            {
                _CanSaveValues = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Adds the most recently flushed record; if there is none yet, only CanSaveValues is
        /// refreshed.
        /// </summary>
        public void AddValues()
        {
            if (LastRecord!=null)
                TableRecords.Add(LastRecord);

            CanSaveValues = TableRecords.Count > 0;
        }

        /// <summary>
        /// Writes the table as fixed-width text: the depth column, then the mnemonics of curves
        /// visible in reg-by-time. The file is dated and named after the planshet in the
        /// recorded-data folder, and an existing file of that name is overwritten.
        /// </summary>
        public async Task SaveValue()
        {
            if (TableRecords.Count > 0)
            {
                StringBuilder sb = new StringBuilder();

                List<Brideno.Registration.LineCurve> curvesToRecord = new List<Brideno.Registration.LineCurve>();

                foreach (var c in Curves.Where(c => c.Curve.VisibleInRegByTime))
                {
                    var curveCheketItem = c;
                    if (curveCheketItem != null)
                    {
                        curvesToRecord.Add(curveCheketItem.Curve);
                    }
                }

                sb.AppendFormat(" {0 ,5:S}", "Depth");
                foreach (var c in curvesToRecord)
                    sb.AppendFormat(" {0 ,12:S}", c.Mnemonic);
                sb.Append("\r\n");
                foreach (var rec in TableRecords)
                {
                    // DestIndex / 100 gives metres, so 12345 prints as 123.450. A curve missing
                    // from a record prints -9999.
                    sb.AppendFormat("{0 ,6:F3}", rec.DestIndex / 100.0);
                    foreach (var c in curvesToRecord)
                    {
                        double val = -9999;
                        if (!rec.CurvesData.TryGetValue(c.Name, out val))
                            val = -9999;
                        sb.AppendFormat(" {0 ,12:F3}", val);
                    }
                    sb.Append("\r\n");
                }

                string fileName = RegPaths.RecordedDataPath + "[" + StringExtentions.GetDateString(true) + "] " + Planshet.Name + ".txt";
                using (StreamWriter sw = new StreamWriter(fileName, false))
                {
                    sw.Write(sb.ToString());
                }
                await GlobalUI.UI.ShowMessageBoxAsync("Файл сохранен:\r\n" + fileName, TitleText);
            }

            // The table is cleared whether or not anything was written.
            TableRecords.Clear();
            CanSaveValues = TableRecords.Count > 0;
        }
        #endregion

        FileStream IntervalRdStream;
        string IntervalRdFileName;
        /// <summary>
        /// Opens the temp file that gathers the run's raw frames for the .rd copy.
        /// </summary>
        private void StartWritingIntervalRd()
        {
            // A stream left open from an earlier start is closed. A temporary file that
            // StopWritingIntervalRd has not moved yet is reopened, so its frames are kept.
            if (IntervalRdStream != null)
                IntervalRdStream.Close();

            if (IntervalRdFileName != null && File.Exists(IntervalRdFileName))
            {
                IntervalRdStream = new FileStream(IntervalRdFileName, FileMode.Append);
                return;
            }
            // GetTempFileName creates an empty file, which FileMode.Create then opens from its
            // start.
            IntervalRdFileName = Path.GetTempFileName();
            IntervalRdStream = new FileStream(IntervalRdFileName, FileMode.Create);
        }

        /// <summary>
        /// Copies the gathered frames to newName with progress and deletes the temp file. The next
        /// StartWritingIntervalRd then finds no file under the old name and starts a new one.
        /// </summary>
        private async Task StopWritingIntervalRd(string newName)
        {
            if (IntervalRdStream != null)
                IntervalRdStream.Close();

            if (IntervalRdFileName == null)
                return;

            if (!File.Exists(IntervalRdFileName))
                return;

            if (!Directory.Exists(Path.GetDirectoryName(newName)))
                Directory.CreateDirectory(Path.GetDirectoryName(newName));

            
            await FileUtils.CopyFileProgressAsync(IntervalRdFileName, newName);


            File.Delete(IntervalRdFileName);
        }

        private void AddFrameToIntervalRD(RegData rd)
        {
            // Frames are kept only during a run, and only while the stream is open.
            if (Registration.TimeRegistring && IntervalRdStream != null && IntervalRdStream.CanWrite)
            {
                rd.Serrialize(IntervalRdStream);
            }
        }

    }

    /// <summary>
    /// Cuts the stream of flushed records into LAS files of WriteInterval minutes each, under
    /// AutoLas, in one folder per day and planshet. Each file is saved on its own thread from a
    /// session swapped out of use, so recording continues into a fresh session.
    /// </summary>
    public class TimeLASAutoWriter
    {
        private string MainPath { get { return Path.Combine(RegPaths.TimeRecordsPath, "AutoLas"); } }

        Planshet Plt;
        string WorkingPath;
        bool Recording;
        int ImmIndex;
        DateTime LastWriteTime = DateTime.Now;
        RecSession AuotWritedSession;

        /// <summary>
        /// Length of each file in minutes.
        /// </summary>
        public int WriteInterval { get; set; } = 30;
        public int ImmStep { get; set; } = 100;

        public void Start(Planshet plt)
        {
            ImmIndex = 0;
            this.Plt = plt;
            Directory.CreateDirectory(MainPath);
            // The folder name is the current day as yyyy_MM_dd in brackets, followed by the
            // planshet name.
            WorkingPath = Path.Combine(MainPath, "[" + DateTime.Now.ToString("yyyy_MM_dd") + "] " + plt.Name);
            Directory.CreateDirectory(WorkingPath);
            OpenNewSession();
            Recording = true;
        }

        public void Stop()
        {
            Recording = false;
            WriteLAS();
        }

        private void OpenNewSession()
        {
            AuotWritedSession = new RecSession(ImmStep);
            AuotWritedSession.Start(Path.GetTempFileName(), false);
        }

        public void AddData(OneStepRecord r)
        {
            if (Recording)
            {
                // The first record of a session sets the start time, which names its file and
                // starts its WriteInterval countdown.
                if (AuotWritedSession.Count == 0)
                    LastWriteTime = r.Time;

                // With WriteInterval 30, a session started at 10:00:00 is written when a record
                // arrives at 10:30:01, and that record opens the next session at index 0.
                if ((r.Time - LastWriteTime).TotalMinutes > WriteInterval)
                {
                    WriteLAS();
                    LastWriteTime = r.Time;
                    ImmIndex = 0;
                }

                // Stores GetClone's result, with its own index counting from 0 in steps of
                // ImmStep.
                r = r.GetClone();
                r.DestIndex = ImmIndex;
                AuotWritedSession.AddRecord(r);
                ImmIndex += ImmStep;
            }
        }

        /// <summary>
        /// Swaps in a fresh session before writing, so AddData never adds to the one being saved.
        /// The old session and its start time go to a background thread.
        /// </summary>
        public void WriteLAS()
        {
            var s = AuotWritedSession;
            OpenNewSession();
            Thread t = new Thread(new ParameterizedThreadStart(WriteLAS));
            t.Start(Tuple.Create(s, LastWriteTime));
        }

        public void WriteLAS(object prm)
        {
            // Accepts the tuple from WriteLAS() or a bare session; for a bare session the name
            // falls back to LastWriteTime.
            var sessInfo = prm as Tuple<RecSession, DateTime>;
            var sess = sessInfo != null ? sessInfo.Item1 : prm as RecSession;
            var writeTime = sessInfo != null ? sessInfo.Item2 : LastWriteTime;
            // An empty session produces no file.
            if (sess == null || sess.Count == 0)
                return;
            try
            {
                var diap = new DepthDiapason(sess.MinIndex, sess.MaxIndex, sess.Step);

                IntervalInfo info = new IntervalInfo(Plt, diap, sess, Brideno.WellInfo.CurrentWellInfo);
                if (Registrator.Current != null)
                    info.RegistratorInfo = Registrator.Current.GetRecordInfo();
                info.RegistredByTime = true;
                string fileName = Path.Combine(WorkingPath, "[" + StringExtentions.GetDateString(writeTime, true) + "] " + Plt.Name + ".las");
                {
                    string tempFileName = Path.GetTempFileName();
                    // Makes save errors throw so the catch below sees them; the setting is static
                    // and stays on for every session.
                    RecSession.ThrowSavingException = true;
                    sess.ShowLASSavingProgress = false;
                    var lwp = Plt.LasWritingParams.CloneXml() as Brideno.LasWritingParams;
                    lwp.Sk = null;
                    // Saves only the curves flagged SaveCurveToLas, into a temp file first.
                    sess.SaveCurvesToLAS(diap, Plt.LineCurves.Where(l => l.SaveCurveToLas).ToArray(), tempFileName, false, info, lwp);

                    // The file is moved into place only after a full save, so a partial LAS never
                    // carries the final name. Move fails if that name already exists, and the
                    // error goes to the console.
                    File.Move(tempFileName, fileName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // The swapped-out session is disposed after its save, whether the save worked or
                // failed.
                if(sess!=null) sess.Dispose();
            }
        }
    }
}
