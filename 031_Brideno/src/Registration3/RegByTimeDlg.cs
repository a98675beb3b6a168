/*
 * Shows live curves against wall-clock time and records them into time-based interval files,
 * either while a tool stands still or when the user starts recording by hand. Incoming frames
 * arrive through AddData, which also appends raw frames to a temporary .rd stream while recording.
 * Each step is finalised by WriteSKData, either once per frame or on each SkTimer tick, and passed
 * to AddRecord, which plots its points, feeds the MovementDetector and, during recording, collects
 * it in CurrentRegistred. Start and Stop bracket a recording: Stop turns the collected steps into
 * session records according to RegByTimeMode, and for Manual and Auto it calls WriteTimeSession,
 * which writes the .interval file, its backup and the .rd file, then clears the session. In the
 * automatic modes the detector's StopMoving and StartMoving events call Start/Show and Stop/Hide.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Text;
using System.Windows.Forms;
using Brideno;
using ZedGraph;

namespace Registration3
{
    public partial class RegByTimeDlg : Form
    {
        /// <summary>
        /// Latest depth set by AddData from DepthCM; the property setter also refreshes the toolbar
        /// label.
        /// </summary>
        long _CurrentDepth; 
        /// <summary>
        /// Step most recently finalised by WriteSKData; AddValues_button copies it into
        /// TableRecords, and it stays null until the first step is written.
        /// </summary>
        OneStepRecord LastRecord; 
        bool _TimeRegistring;
        Brideno.Registration.Planshet _Planshet;
        PriborConfig _Cfg;

        /// <summary>
        /// The setter shows the value divided by 100 with two decimals, so 12345 is shown as 123.45
        /// followed by the metre suffix.
        /// </summary>
        public long CurrentDepth 
        {
            get { return _CurrentDepth; }
            set
            {
                _CurrentDepth = value;
                Depth_toolStripLabel.Text = StringExtentions.Loc("Depth: ", "Глубина: ", "Dərinlik: ") + (value / (decimal)100).ToString("0.00") + "м";
            }
        }

        /// <summary>
        /// True between Start and Stop; the setter also swaps the enabled Start/Stop buttons and
        /// locks the mode selector and step input so they cannot change mid-recording.
        /// </summary>
        public bool TimeRegistring 
        { 
            get { return _TimeRegistring; }
            set
            {
                _TimeRegistring = value;
                StartRecord_StripButton.Enabled = !value;
                StopRecord_StripButton.Enabled = value;
                Status_toolStripLabel.Text = value ? StringExtentions.Loc("Recording", "Запись","Yazı") : "";
                RecTime_toolStripLabel.Enabled = value;
                RegType_enumCombpBox.Enabled = TimeSk_numericUpDown.Enabled = !value;
            }
        }


        public Brideno.Registration.Planshet Planshet
        {
            get { return _Planshet; }
            set { _Planshet = value; }
        }
        
        public PriborConfig Cfg
        {
            get { return _Cfg; }
            set { _Cfg = value; }
        }

        /// <summary>
        /// Read from the shared Reg3Config on every access, so a mode saved elsewhere takes effect
        /// at the next check.
        /// </summary>
        private RegByTimeMode Mode
        {
            get { return Reg3Config.Instance.RegByTimeMode; }
        }

        /// <summary>
        /// Drives periodic step writing through OnSkTimer while the step input is non-zero; its
        /// interval is in milliseconds.
        /// </summary>
        System.Windows.Forms.Timer SkTimer = new System.Windows.Forms.Timer();


        /// <summary>
        /// Setting this also writes the seconds value into TimeSk_numericUpDown, so 2500 becomes
        /// 2.5, and that control's ValueChanged handler sets the same interval again and restarts
        /// SkTimer; values above 3,600,000 exceed the control's Maximum of 3600, which
        /// NumericUpDown rejects with an exception.
        /// </summary>
        public int TimeSkMs
        {
            get { return SkTimer.Interval; }
            set
            {
                SkTimer.Interval = value;
                TimeSk_numericUpDown.Value = (decimal)value / 1000;
            }
        }

        /// <summary>
        /// Passes through to MovementDetector.StabTimeSec; the constructor and Start both load it
        /// from Cfg.StabTime.
        /// </summary>
        public int StabTimeSec
        {
            get { return MovementDetector.StabTimeSec; }
            set
            {
                MovementDetector.StabTimeSec = value;
            }
        }

        /// <summary>
        /// Depth captured in OnStopMoving; Stop stamps the averaged record or the AutoOneFile
        /// collection with it instead of the depth at the moment Stop runs.
        /// </summary>
        private long StopDepth { get; set; }

        /// <summary>
        /// Destination for finished records, built with the static ImmStep as its step;
        /// Stretch_checkBox_CheckedChanged replaces it with a session of the new step.
        /// </summary>
        Brideno.Registration.RecSession TimeRecordSession = new Brideno.Registration.RecSession(ImmStep);

        MovementDetector MovementDetector = new MovementDetector();

        /// <summary>
        /// Form title as designed, kept so ApplyRegMode can append the mode name without piling it
        /// up.
        /// </summary>
        string Caption = "";

        /// <summary>
        /// Raised by Stop while saving so AddData drops incoming frames; the finally block in Stop
        /// clears it again.
        /// </summary>
        bool SuspendDataReceive = false;

        /// <summary>
        /// Wires the movement events, sets up the time axis and grids, builds one plotted curve per
        /// planshet curve, selects the configured mode, then starts the temporary session and the
        /// step and beep timers.
        /// </summary>
        public RegByTimeDlg(Brideno.Registration.Planshet plt, PriborConfig cfg, IRegistration registration)
        {
            InitializeComponent();
            Status_toolStripLabel.Text = "";
            MovementDetector.StartMoving += OnStartMoving;
            MovementDetector.StopMoving += OnStopMoving;
            Caption = Text;
            Planshet = plt;
            Cfg = cfg;
            Registration = registration;

            // The X axis holds OLE Automation dates with manual limits; the first window starts
            // now and spans twice TimeDiff, and XScaleFormatEvent renders tick values as clock
            // times.
            Pane.IsFontsScaled = false;
            Pane.XAxis.ScaleFormatEvent += XScaleFormatEvent;
            Pane.XAxis.Scale.MinAuto = false;
            Pane.XAxis.Scale.MaxAuto = false;
            Pane.XAxis.Scale.Min = DateTime.Now.ToOADate();
            Pane.XAxis.Scale.Max = DateTime.Now.ToOADate() + TimeDiff * 2;
            Pane.XAxis.Title.IsVisible = false;
            Pane.YAxis.Title.IsVisible = false;
            Pane.Title.IsVisible = false;
            // A cursor can only be placed on the graph while Control is held.
            Graph_Control.CursorModiferKeys = Keys.Control;

            ZedGraphControl zc = Graph_Control;
            zc.GraphPane.XAxis.MinorGrid.IsVisible = true;
            zc.GraphPane.XAxis.MinorGrid.DashOn = 2000;
            zc.GraphPane.XAxis.MinorGrid.Color = Color.FromArgb(128, 180, 180, 180);

            zc.GraphPane.XAxis.MajorGrid.IsVisible = true;
            zc.GraphPane.XAxis.MajorGrid.DashOn = 2000;
            zc.GraphPane.XAxis.MajorGrid.Color = Color.FromArgb(128, 130, 130, 140);

            zc.GraphPane.YAxis.MajorGrid.IsVisible = true;
            zc.GraphPane.YAxis.MajorGrid.DashOn = 2000;
            zc.GraphPane.YAxis.MajorGrid.Color = Color.FromArgb(128, 130, 130, 150);

            zc.GraphPane.YAxis.MinorGrid.IsVisible = true;
            zc.GraphPane.YAxis.MinorGrid.DashOn = 2000;
            zc.GraphPane.YAxis.MinorGrid.Color = Color.FromArgb(128, 210, 210, 230);


            // SkTimer starts at one second whatever the step input shows; changing the input
            // retunes it.
            SkTimer.Tick += OnSkTimer;
            SkTimer.Interval = 1000;
            SkTimer.Start();

            foreach (Brideno.Registration.LineCurve i in plt.LineCurves)
            {
                // Capacity 10000; AddRecord trims each list once it passes 9900 points, keeping
                // the count below capacity.
                RollingPointPairList pts = new RollingPointPairList(10000);
                LineItem li = Graph_Control.GraphPane.AddCurve(i.Name, pts, i.LineColor, SymbolType.None);
                
                li.IsVisible = i.VisibleInRegByTime;
                // Only the first curve with a given name is tracked; a later duplicate still gets
                // a LineItem on the pane but no entry in Points, so it never receives data.
                if (!Points.ContainsKey(i.Name))
                {
                    Points.Add(i.Name, pts);
                    LineItems.Add(i.Name, li);
                    // The list check state needs both SaveCurveToLas and VisibleInRegByTime, while
                    // the line's visibility is then reset to SaveCurveToLas alone.
                    Curves_checkedListBox.Items.Add(new CurveChecketItem(i), i.SaveCurveToLas && i.VisibleInRegByTime);
                    li.IsVisible = i.SaveCurveToLas ;
                }
            }

            RegByTimeMode initMode = Reg3Config.Instance.RegByTimeMode;

            // The combo lists every RegByTimeMode value and preselects the configured one.
            RegType_enumCombpBox.SetItems(typeof(RegByTimeMode));
            RegType_enumCombpBox.Selected = initMode;

            TimeRecordSession.Start(RegPaths.App + "TimeRecordSession.temp", false);
            Graph_Control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            
            StabTimeSec = cfg.StabTime;
            Stretch_checkBox.Checked = Reg3Config.Instance.RegByTimeStretchToDepth;

            // BeepTimer plays TimeMsg.wav once StopBeepTime seconds have passed; a setting of zero
            // leaves it disabled, and the movement handlers touch it only when the setting is
            // non-zero.
            BeepTimer.Tick += OnBeepTimer;
            if (Reg3Config.Instance.StopBeepTime != 0)
            {
                BeepTimer.Enabled = true;
                BeepTimer.Interval = Reg3Config.Instance.StopBeepTime * 1000;
                BeepTimer.Start();
            }
            else
            {
                BeepTimer.Enabled = false;
            }
        }


        /// <summary>
        /// Re-reads the stretch setting and shows the mode in the caption. In any mode except
        /// Manual it stops a running recording and disables the Start/Stop toolbar, because
        /// movement events control recording then.
        /// </summary>
        public void ApplyRegMode()
        {
            Stretch_checkBox.Checked = Reg3Config.Instance.RegByTimeStretchToDepth;

            Text = Caption + " : " + EnumTypeConverter.GetEnumName(Mode);
            if (Mode == RegByTimeMode.Manual)
            {
                StartStop_toolStrip.Enabled = true;
            }
            else
            {
                Stop();
                StartStop_toolStrip.Enabled = false;
            }
        }

        System.Windows.Forms.Timer BeepTimer = new System.Windows.Forms.Timer();
        SoundPlayer MsgPlayer = new SoundPlayer(RegPaths.SoundsPath + "TimeMsg.wav");
        /// <summary>
        /// One-shot: plays the sound and stops itself, so it sounds once per stop until
        /// OnStopMoving restarts the countdown.
        /// </summary>
        private void OnBeepTimer(object sender, EventArgs e)
        {
            MsgPlayer.Play();
            BeepTimer.Stop();
        }

        /// <summary>
        /// Movement cancels a pending beep; in automatic modes, while depth registration is
        /// recording, it also ends the time recording and hides the window.
        /// </summary>
        void OnStartMoving(object sender, EventArgs e)
        {
            if (Reg3Config.Instance.StopBeepTime != 0)
            {
                BeepTimer.Stop();
            }
            if (Registration.Recording)
            {
                if (Mode != RegByTimeMode.Manual)
                {
                    Stop();
                    Hide();
                }
            }
        }

        /// <summary>
        /// Captures the stop depth before anything else so Stop can use it, restarts the beep
        /// countdown, and in automatic modes during depth recording starts a time recording and
        /// shows the window.
        /// </summary>
        void OnStopMoving(object sender, EventArgs e)
        {
            StopDepth = CurrentDepth;
            if (Reg3Config.Instance.StopBeepTime != 0)
            {
                BeepTimer.Stop();
                BeepTimer.Start();
            }
            if (Registration.Recording)
            {
                if (Mode != RegByTimeMode.Manual)
                {
                    Start();
                    Show();
                }
            }
            
        }

        private GraphPane Pane
        {
            get { return Graph_Control.GraphPane; }
        }

        /// <summary>
        /// Tick labels: each OA date value is shown as a local long time string.
        /// </summary>
        public string XScaleFormatEvent(GraphPane pane, Axis axis, double val, int index)
        {
            return DateTime.FromOADate(val).ToLongTimeString();
        }

        /// <summary>
        /// Entry point for every data frame. The raw frame goes to the .rd stream, the status label
        /// blinks by alternating colours on FrameCounter parity, the depth is updated and the frame
        /// is accumulated into currentStep. With a step input of zero, each frame flagged
        /// hasNewData finalises a step at once; otherwise OnSkTimer does it.
        /// </summary>
        public void AddData(RegData rd, RegistredData d, bool hasNewData)
        {
            if (IsDisposed || SuspendDataReceive)
            {
                return;
            }
            AddFrameToIntervalRD(rd);
            Status_toolStripLabel.ForeColor = FrameCounter++ % 2 == 0 ? Color.Red : Color.IndianRed;
            CurrentDepth = d.DepthCM;
            currentStep.AddData(d);
            if ((TimeSk_numericUpDown.Value == 0) & hasNewData)
            {
                WriteSKData();
            }


        }
        /// <summary>
        /// Step being accumulated from frames; WriteSKData replaces it with a fresh one after
        /// finalising it.
        /// </summary>
        OneStepRecord currentStep = new OneStepRecord(0);

        Dictionary<string, RollingPointPairList> Points = new Dictionary<string, RollingPointPairList>();
        Dictionary<string, LineItem> LineItems = new Dictionary<string, LineItem>();

        /// <summary>
        /// Half-width of the visible time window, in seconds, from the spin box (5 to 7200).
        /// </summary>
        private double TimeDiffSecs { get
            { return (double)TimeDiff_numericUpDown.Value; } }

        /// <summary>
        /// Converts seconds to OA days. The seconds are cast to long before being turned into
        /// ticks, and because the resulting DateTime lies within the first day, ToOADate returns
        /// only the day fraction, so 5 s gives 5/86400, about 0.0000579; the 7200 s maximum keeps
        /// it under a day.
        /// </summary>
        private double TimeDiff { get { return new DateTime((long)TimeDiffSecs * 10 * 1000 * 1000).ToOADate(); } }

        public IRegistration Registration { get; }

        /// <summary>
        /// Time of the last graph redraw, which limits redraws to one every 200 ms; TimeDiff
        /// changes also re-centre the window on it.
        /// </summary>
        DateTime LastGraphPointTime = DateTime.Now;
        DateTime RecordStartTime = DateTime.Now;
        int FrameCounter = 0;
        /// <summary>
        /// Called from WriteSKData with currentStep as r, so r and currentStep are the same object
        /// here. It feeds the auto LAS writer and the MovementDetector, keeps the step while
        /// recording, appends a point to each tracked curve, moves the window when following is on,
        /// and refreshes the value list and the graph at most once every 200 ms.
        /// </summary>
        private void AddRecord(OneStepRecord r)
        {
            if (Reg3Config.Instance.AutoWriteTimeLas)
            {
                TimeLASAutoWriter.AddData(r);
            }
            MovementDetector.SetDepth(r.DestIndex, r.Time);
            if (TimeRegistring)
            {
                CurrentRegistred.Add(currentStep);
            }

            TimeSpan timeFromPrevPoint = currentStep.Time - LastGraphPointTime;
            bool needUpdateGraph = false;
            if (timeFromPrevPoint.TotalMilliseconds > 200)
            {
                needUpdateGraph = true;
                LastGraphPointTime = currentStep.Time;
            }
            foreach (var k in currentStep.CurvesData.Keys)
            {
                if (Points.ContainsKey(k))
                {
                    Points[k].Add(currentStep.Time.ToOADate(), currentStep.CurvesData[k]);
                    // Drops the oldest point once a list passes 9900, keeping it below its 10000
                    // capacity.
                    if (Points[k].Count > 9900)
                    {
                        Points[k].Remove();
                    }
                }
            }

            Pane.XAxis.Scale.MinAuto = false;
            Pane.XAxis.Scale.MaxAuto = false;
            var scale = Pane.XAxis.Scale;

            if (WatchGraph_checkBox.Checked)
            {
                // When the new time leaves the visible range, the window is re-centred on it, so
                // the view jumps instead of scrolling.
                if ((r.Time.ToOADate() > scale.Max) || (r.Time.ToOADate() < scale.Min))
                {
                    UpdateScale(r.Time);
                }
            }
            if (Graph_Control.CurrentCursor == null)
            {
                // если в данный момент нет курсора
                // обновляем значения в списке
                foreach (var i in Curves_checkedListBox.Items)
                {
                    var ci = i as CurveChecketItem;
                    if (ci != null)
                    {
                        if (r.CurvesData.ContainsKey(ci.Curve.Name))
                        {
                            ci.Value = r.CurvesData[ci.Curve.Name];
                        }
                    }
                }
                // The list repaint follows the same 200 ms limit as the graph.
                if (needUpdateGraph)
                {
                    Curves_checkedListBox.SuspendLayout();
                    Curves_checkedListBox.Invalidate();
                    Curves_checkedListBox.ResumeLayout();
                }
            }

            if (needUpdateGraph)
            {
                Graph_Control.UpdateCurves();
            }

        }

        /// <summary>
        /// Centres the X window on time with TimeDiff on each side; a 60 s setting gives a
        /// two-minute window.
        /// </summary>
        private void UpdateScale(DateTime time)
        {
            var scale = Pane.XAxis.Scale;
            scale.Min = time.ToOADate() - TimeDiff;
            scale.Max = time.ToOADate() + TimeDiff;
        }

        /// <summary>
        /// Steps collected during the current recording; Start replaces it and Stop consumes it.
        /// </summary>
        RegistredOnPoint CurrentRegistred = new RegistredOnPoint();


        /// <summary>
        /// Finalises currentStep: channels are calculated from Cfg and the planshet, then curves,
        /// and the current depth becomes both the destination index and the true depth. It then
        /// goes to AddRecord, is kept as LastRecord, and a new accumulator takes its place.
        /// </summary>
        void WriteSKData()
        {
            currentStep.CalculateChanels(Cfg, Planshet);
            currentStep.CalculateCurves(Planshet);
            currentStep.DestIndex = CurrentDepth;
            currentStep.TrueDepth = CurrentDepth;
            AddRecord(currentStep);

            LastRecord = currentStep;
            currentStep = new OneStepRecord(0);
        }

        /// <summary>
        /// Periodic step writer. It skips ticks while the connected registrator has its exchange
        /// suspended, after disposal, and when the step input is zero, because AddData handles that
        /// case frame by frame.
        /// </summary>
        void OnSkTimer(object sender, EventArgs e)
        {
            if (Registrator.CurrentConnected && Registrator.Current.SuspendExchange)
            {
                return;
            }
            if (IsDisposed)
            {
                return;
            }

            if (TimeSk_numericUpDown.Value != 0)
            {
                WriteSKData();
            }
        }

        /// <summary>
        /// Starts the auto LAS writer if enabled and refuses a manual start while depth recording
        /// runs and simultaneous recording is blocked. Otherwise it resets the start time, marks
        /// recording, creates an empty collection whose range starts and ends at the current depth,
        /// and opens the .rd stream.
        /// </summary>
        public void Start()
        {
            if (Reg3Config.Instance.AutoWriteTimeLas)
            {
                TimeLASAutoWriter.WriteInterval = Reg3Config.Instance.AutoWriteTimeLasInterval;
                TimeLASAutoWriter.Start(Planshet);
            }

            if ((Mode == RegByTimeMode.Manual) && Registration.Recording)
            {
                if (Reg3Config.Instance.BlockTimeAndDepthRecord)
                {
                    MessageBox.Show("Одновременная запись по глубине и по времени запрещена.\r\nЗавершите запись по глубине сначала.", Text);
                    return;
                }
            }

            RecordStartTime = DateTime.Now;
            Registration.StartRecordTime = DateTime.Now;
            TimeRegistring = true;
            CurrentRegistred = new RegistredOnPoint();
            CurrentRegistred.Diapason = new Brideno.Registration.DepthDiapason(this.CurrentDepth, this.CurrentDepth);
            MovementDetector.StabTimeSec = Cfg.StabTime;
            StartWritingIntervalRd();
        }

        static int _ImmStep = 100;

        /// <summary>
        /// Index increment between consecutive session records: 100 normally, 10 with stretching.
        /// It is static, so every instance shares it, and the setter mirrors it to the shared auto
        /// LAS writer.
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

        /// <summary>
        /// Next destination index handed out by AddRecToTimeSession; WriteTimeSession resets it to
        /// 0 after writing.
        /// </summary>
        int ImmDepthIndex = 0;
        /// <summary>
        /// Appends r with increasing indices 0, ImmStep, 2*ImmStep and so on, whatever its real
        /// depth.
        /// </summary>
        void AddRecToTimeSession(OneStepRecord r)
        {
            r.DestIndex = ImmDepthIndex;
            TimeRecordSession.AddRecord(r);
            ImmDepthIndex += ImmStep;
        }

        /// <summary>
        /// Shared log writer, opened on first use in append mode with code page 1251 and flushed
        /// after each line; nothing in this class closes it.
        /// </summary>
        private static StreamWriter LogStreamWriter = null;
        /// <summary>
        /// Counts loop iterations across all Stop calls, so the one-in-1000 log line keeps its
        /// rhythm between recordings.
        /// </summary>
        private static int logCnt = 0;
        private static void AddLogRecord(string txt)
        {
            string filename = RegPaths.BackUpPath + "TimeRec.log";
            if (LogStreamWriter == null)
            {
                LogStreamWriter = new StreamWriter(filename, true, Encoding.GetEncoding(1251));
            }
            LogStreamWriter.WriteLine(StringExtentions.GetDateString(false) + ": " + txt);
            LogStreamWriter.Flush();
        }

        /// <summary>
        /// Depth at the previous Stop; the stretch branch builds depth ranges from it.
        /// </summary>
        long PrevIntervalDepth;
        /// <summary>
        /// Per-stop collections kept in AutoOneFile mode until WriteTimeSession merges them.
        /// </summary>
        List<RegistredOnPoint> Intervals = new List<RegistredOnPoint>();

        /// <summary>
        /// Ends a recording and saves it. Frame intake, SkTimer and the registrator exchange are
        /// paused while saving and restored in finally, even if saving throws.
        /// </summary>
        public void Stop()
        {
            AddLogRecord("Stoping");
            if (Reg3Config.Instance.AutoWriteTimeLas)
            {
                TimeLASAutoWriter.Stop();
            }

            bool Progressed = Progress.Show("Сохранение данных", false, false);
            SuspendDataReceive = true;
            SkTimer.Stop();
            bool savedExch = false;
            try
            {
                if (Brideno.Registrator.Current != null)
                {
                    savedExch = Brideno.Registrator.Current.SuspendExchange;
                    Brideno.Registrator.Current.SuspendExchange = true;
                }
                // With stretching, the previous interval's range runs from the current depth to
                // the previous stop depth, and the new range reaches beyond the larger depth by
                // the distance moved: current 1000 and previous 800 give 1000 to 1200.
                if (Stretch_checkBox.Checked)
                {
                    if (Intervals.Count > 0)
                    {
                        Intervals[Intervals.Count - 1].Diapason = new Brideno.Registration.DepthDiapason(
                            this.CurrentDepth,
                            PrevIntervalDepth);
                    }
                    CurrentRegistred.Diapason = new Brideno.Registration.DepthDiapason(
                        this.CurrentDepth,
                        Math.Max(this.CurrentDepth, PrevIntervalDepth) + Math.Abs(this.CurrentDepth - PrevIntervalDepth));
                    
                }
                PrevIntervalDepth = this.CurrentDepth;
                TimeRegistring = false;

                // When nothing was recorded, CurrentRegistred is kept as it is.
                if (CurrentRegistred.Count > 0)
                {
                    // AutoOneFileAvg keeps one averaged record per stop at StopDepth, and
                    // AutoOneFile keeps the whole collection stamped with StopDepth for
                    // WriteTimeSession; neither writes a file here.
                    if (Mode == RegByTimeMode.AutoOneFileAvg)
                    {
                        OneStepRecord avgRecord = CurrentRegistred.GetAvgRecord();
                        avgRecord.TrueDepth = StopDepth;
                        AddRecToTimeSession(avgRecord);
                    }
                    else if (Mode == RegByTimeMode.AutoOneFile)
                    {
                        CurrentRegistred.SetDepth(StopDepth);
                        Intervals.Add(CurrentRegistred);
                    }


                    // Manual and Auto write each step with indices 0, ImmStep, 2*ImmStep and so
                    // on, then write the file at once; progress is updated every 100 records.
                    if ((Mode == RegByTimeMode.Manual) || (Mode == RegByTimeMode.Auto))
                    {
                        AddLogRecord("CurrentRegistred.Data.Count=" + CurrentRegistred.Data.Count.ToString());
                        long destIndex = 0;
                        int count = CurrentRegistred.Data.Count;
                        for (int i = 0; i < count; i++)
                        {
                            OneStepRecord r = CurrentRegistred.Data.GetData(i);
                            r.DestIndex = destIndex;
                            this.TimeRecordSession.AddRecord(r);
                            destIndex += ImmStep;
                            if ((logCnt++ % 1000) == 0)
                            {
                                AddLogRecord("i=" + i.ToString());
                            }
                            if (i % 100 == 0)
                            {
                                Progress.SetValue(i, count);
                            }
                        }
                        WriteTimeSession();
                    }
                    CurrentRegistred = new RegistredOnPoint();
                }
            }
            finally
            {
                SuspendDataReceive = false;
                SkTimer.Start();
                if (Progressed)
                {
                    Progress.Close();
                }
                if (Brideno.Registrator.Current != null)
                {
                    Brideno.Registrator.Current.SuspendExchange = savedExch;
                }
            }
        }

        /// <summary>
        /// Builds the session for the current mode and writes it out. AutoOneFileAvg waits for at
        /// least two averaged records and AutoOneFile for at least two intervals; both return
        /// without clearing, so data keeps building up. Manual and Auto find the session already
        /// filled by Stop. After writing, it copies the file to the backup folder, moves the .rd
        /// file beside it and resets the session, the index counter and the interval list.
        /// </summary>
        public void WriteTimeSession()
        {
            AddLogRecord("WriteTimeSession");
            if (Mode == RegByTimeMode.AutoOneFileAvg)
            {
                if (TimeRecordSession.Count < 2)
                {
                    return;
                }
            }
            else if (Mode == RegByTimeMode.AutoOneFile)
            {
                if (Intervals.Count < 2)
                {
                    return;
                }

                // Stretching spreads each interval's samples over the depth span up to the next
                // interval's depth, or up to the current depth for the last one, in steps of 10.
                if (Stretch_checkBox.Checked)
                {


                    int outputStep = 10;
                    for (int i = 0; i < Intervals.Count; i++)
                    {
                        RegistredOnPoint interval = Intervals[i];
                        long minDepth = interval.Depth;
                        long maxDepth = minDepth + 100;
                        if (i + 1 < Intervals.Count)
                        {
                            maxDepth = Intervals[i + 1].Depth;
                        }
                        else
                        {
                            maxDepth = CurrentDepth;
                        }
                        // A zero-length interval is widened to 100 units.
                        if (minDepth == maxDepth)
                        {
                            maxDepth = interval.Depth + 100;
                        }

                        long xa = Math.Min(minDepth, maxDepth);
                        long xz = Math.Max(minDepth, maxDepth);
                        minDepth = xa;
                        maxDepth = xz;

                        // diapasonStep is the number of 10-unit steps in the span, at least 1, and
                        // the counter runs from 0 to diapasonStep, so sourceIndex goes from 0 to
                        // Count-3. For a span of 1000 to 1200 with 53 samples, diapasonStep is 20
                        // and the indices are 0, 2, 5 and so on up to 50.
                        int diapasonStep = Math.Max(1, (int)(Math.Abs(minDepth - maxDepth) / outputStep));
                        int diapasonCounter = 0;
                        for (long depth = minDepth; depth <= maxDepth; depth += outputStep)
                        {
                            int sourceIndex = (int)((decimal)diapasonCounter / diapasonStep * (interval.Count - 3));
                            diapasonCounter++;
                            // With fewer than three samples the factor is negative, so only the
                            // first depth gets a sample; indices out of range are skipped.
                            if ((sourceIndex >= 0) && (sourceIndex < interval.Data.Count))
                            {
                                OneStepRecord r = interval.Data.GetData(sourceIndex);
                                r.DestIndex = Brideno.Registration.RecSession.RoundToStep(depth, outputStep);
                                r.TrueDepth = interval.Depth;
                                // The first depth of each interval carries a manual mark, so
                                // interval starts stay visible in the output.
                                if (depth == minDepth)
                                {
                                    r.MM = new MMark() { MMPresent = true, IsManual = true };
                                }
                                TimeRecordSession.AddRecord(r);
                            }
                        }
                    }
                }
                else
                {
                    // Without stretching, all samples are chained with increasing indices, and
                    // each keeps its interval's depth as TrueDepth.
                    foreach (RegistredOnPoint interval in Intervals)
                    {
                        for (int i = 0; i < interval.Data.Count; i++)
                        {
                            OneStepRecord r = interval.Data.GetData(i);
                            r.TrueDepth = interval.Depth;
                            AddRecToTimeSession(r);
                        }
                    }

                }


            }
            // An empty session returns before the clearing steps, leaving Intervals and the .rd
            // file as they are.
            if (TimeRecordSession.Count == 0)
            {
                return;
            }
            Brideno.Registration.DepthDiapason range = new Brideno.Registration.DepthDiapason(
                                                                TimeRecordSession.MinIndex, 
                                                                TimeRecordSession.MaxIndex, 
                                                                TimeRecordSession.Step);
            Brideno.Registration.IntervalInfo t = new Brideno.Registration.IntervalInfo(Planshet, 
                                                                        range,
                                                                        TimeRecordSession,
                                                                        WellInfo.CurrentWellInfo);
            if (Brideno.Registrator.Current != null)
            {
                t.RegistratorInfo = Brideno.Registrator.Current.GetRecordInfo();
            }
            t.RegistredByTime = true;
            t.StartDateTime = RecordStartTime;
            t.EndDateTime = DateTime.Now;
            string name = Brideno.FileNameFormatter.GetName(t, Reg3Config.Instance.FileNameMask);
            // Averaged records carry running indices with their stop depth in TrueDepth, so this
            // interval is flagged ReplaceDepthToTrueDepth and gets its own name from the date and
            // planshet name.
            if (Mode == RegByTimeMode.AutoOneFileAvg)
            {
                t.ReplaceDepthToTrueDepth = true;
                name = "[" + StringExtentions.GetDateString(true) + "] " + Planshet.Name + " [по времени, усреднение ]";
            }
            const string ext = ".interval";
            string IntervalsPath = Path.Combine(RegPaths.IntervalsPath, Reg3Config.Instance.IntervalsFolder);
            if (!Directory.Exists(IntervalsPath))
            {
                Directory.CreateDirectory(IntervalsPath);
            }
            string fileName = Path.Combine(IntervalsPath, name) + ext;
            // A session holding a single record is not written, and plugins are told only when a
            // file is written.
            if (TimeRecordSession.Count > 1)
            {
                AddLogRecord("Before RecordInterval.WriteInterval");
                Brideno.Registration.RecordInterval.WriteInterval(TimeRecordSession, t, fileName);
                foreach (IRegPlugin p in Registration.Plugins)
                {
                    p.WritingInterval(fileName, t, Registration.Session);
                }
                AddLogRecord("After RecordInterval.WriteInterval");
            }
            string backUpFileName = Path.Combine(RegPaths.BackUpIntervalsPath, Reg3Config.Instance.IntervalsFolder, name) + ext;
            if (!Directory.Exists(Path.GetDirectoryName(backUpFileName)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(backUpFileName));
            }
            AddLogRecord("Utils.CopyFileProgress");
            // The backup copy is made only if the interval file exists.
            if (File.Exists(fileName))
            {
                UIUtils.CopyFileProgress(fileName, backUpFileName);
            }
            // The temporary .rd file is moved next to the interval file under the same base name.
            StopWritingIntervalRd(Path.GetDirectoryName(fileName) + "\\" + Path.GetFileNameWithoutExtension(fileName) + ".rd");
            TimeRecordSession.Clear();
            ImmDepthIndex = 0;
            Intervals.Clear();
        }

        /// <summary>
        /// The combo passes the selected enum value as sender; a valid value is saved to the config
        /// and applied. The stretch option is shown only in AutoOneFile, the only mode whose
        /// WriteTimeSession branch reads it.
        /// </summary>
        private void RegType_enumCombpBox_SelectedItemChanged(object sender, EventArgs e)
        {
            if (sender is RegByTimeMode)
            {
                Reg3Config.Instance.RegByTimeMode = (RegByTimeMode)sender;
                ApplyRegMode();
                Reg3Config.Save();
            }
            Stretch_checkBox.Visible = Mode == RegByTimeMode.AutoOneFile;
        }

        /// <summary>
        /// Stops periodic step writing once the form has really closed.
        /// </summary>
        private void RegOnPointDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            SkTimer.Stop();
        }


        private void Curves_checkedListBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// ItemCheck fires before the state changes, so e.NewValue gives the new state; it is
        /// stored both in the curve's VisibleInRegByTime and in the line's visibility.
        /// </summary>
        private void Curves_checkedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var ci = Curves_checkedListBox.Items[e.Index] as CurveChecketItem;
            if (ci != null)
            {
                if (LineItems.ContainsKey(ci.Curve.Name))
                {
                    ci.Curve.VisibleInRegByTime = LineItems[ci.Curve.Name].IsVisible = e.NewValue == CheckState.Checked;
                }
            }
            Graph_Control.UpdateCurves();
        }

        private void StartRecord_StripButton_Click(object sender, EventArgs e)
        {
            Start();
        }

        private void StopRecord_StripButton_Click(object sender, EventArgs e)
        {
            Stop();
        }

        /// <summary>
        /// Converts seconds to milliseconds, so 0.5 gives 500. Zero stops SkTimer and moves step
        /// writing to AddData, frame by frame.
        /// </summary>
        private void TimeSk_numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            int newInterval = (int)(TimeSk_numericUpDown.Value * 1000);
            if (newInterval == 0)
            {
                SkTimer.Stop();
            }
            else
            {
                SkTimer.Interval = newInterval;
                SkTimer.Start();
            }
        }

        bool RealClosing = false;
        /// <summary>
        /// Writes any pending session, then closes for real: RealClosing keeps FormClosing from
        /// cancelling, and the session is disposed only after Close.
        /// </summary>
        public void RealClose()
        {
            RealClosing = true;
            WriteTimeSession();
            Close();
            TimeRecordSession.Dispose();
        }

        /// <summary>
        /// Saves size and location only while the form is visible.
        /// </summary>
        private void Rememberposition()
        {
            if (Visible)
            {
                UserSettings.Set(Name + "_Size", Size);
                UserSettings.Set(Name + "_Location", Location);
            }
        }

        /// <summary>
        /// Re-syncs the combo with the configured mode.
        /// </summary>
        public void NewActivation()
        {
            RegType_enumCombpBox.Selected = Mode;
        }

        /// <summary>
        /// Ordinary closing is turned into hiding, or refused with a warning while recording; only
        /// RealClose lets the form close.
        /// </summary>
        private void RegOnPointDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            Rememberposition();
            if (RealClosing)
            {
                return;
            }
            e.Cancel = true;
            if (TimeRegistring)
            {
                MessageBox.Show(StringExtentions.Loc("Stop recording first", "Остановите запись перед закрытием окна.", "Aynanı bağlamazdan əvvəl, yazını dayandırın."), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                Hide();
            }
        }
        /// <summary>
        /// Snapshot rows collected by AddValues_button and written as a text table by
        /// SaveValues_button.
        /// </summary>
        List<OneStepRecord> TableRecords = new List<OneStepRecord>();

        private void AddValues_button_Click(object sender, EventArgs e)
        {
            if (LastRecord != null)
            {
                TableRecords.Add(LastRecord);
            }
            SaveValues_button.Enabled = TableRecords.Count > 0;
        }

        /// <summary>
        /// Writes a fixed-width table: a Depth column (DestIndex divided by 100, three decimals)
        /// plus one column per checked curve's mnemonic. The collected rows are then cleared
        /// whether or not anything was written.
        /// </summary>
        private void SaveValues_button_Click(object sender, EventArgs e)
        {
            if (TableRecords.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                List<Brideno.Registration.LineCurve> lc = new List<Brideno.Registration.LineCurve>();
                foreach (var i in Curves_checkedListBox.CheckedItems)
                {
                    var x = i as CurveChecketItem;
                    if (x != null)
                    {
                        lc.Add(x.Curve);
                    }
                }
                sb.AppendFormat(" {0 ,5:S}", "Depth");
                foreach (Brideno.Registration.LineCurve i in lc)
                {
                    sb.AppendFormat(" {0 ,12:S}", i.Mnemonic);
                }
                sb.Append("\r\n");
                foreach (var i in TableRecords)
                {
                    sb.AppendFormat("{0 ,6:F3}", (double)i.DestIndex / 100);
                    foreach (Brideno.Registration.LineCurve curve in lc)
                    {
                        double val = -9999;
                        i.CurvesData.TryGetValue(curve.Name, out val);
                        sb.AppendFormat(" {0 ,12:F3}", val);
                    }
                    sb.Append("\r\n");
                }
                using (StreamWriter w = new StreamWriter(RegPaths.RecordedDataPath + "[" + StringExtentions.GetDateString(true) + "] " + Planshet.Name + ".txt", false))
                {
                    w.Write(sb.ToString());
                }
            }
            TableRecords.Clear();
            SaveValues_button.Enabled = TableRecords.Count > 0;

        }

        /// <summary>
        /// Temporary file receiving raw frames while recording; it survives Start/Stop cycles until
        /// WriteTimeSession moves it.
        /// </summary>
        FileStream IntervalRdStream = null;
        string IntervalRdFileName = null;
        /// <summary>
        /// Reopens the existing temp file in append mode, so frames from several AutoOneFile stops
        /// end up together; once StopWritingIntervalRd has deleted it, a new temp file is created.
        /// </summary>
        void StartWritingIntervalRd()
        {
            if (IntervalRdStream != null)
            {
                IntervalRdStream.Close();
            }
            if (IntervalRdFileName != null && File.Exists(IntervalRdFileName))
            {
                IntervalRdStream = new FileStream(IntervalRdFileName, FileMode.Append);
                return;
            }
            IntervalRdFileName = Path.GetTempFileName();
            IntervalRdStream = new FileStream(IntervalRdFileName, FileMode.Create);
        }

        /// <summary>
        /// Closes the stream, copies the temp file to newName after creating its folder, then
        /// deletes the temp file.
        /// </summary>
        void StopWritingIntervalRd(string newName)
        {
            if (IntervalRdStream != null)
            {
                IntervalRdStream.Close();
            }
            if (IntervalRdFileName != null)
            {
                if (File.Exists(IntervalRdFileName))
                {
                    string newPath = Path.GetDirectoryName(newName);
                    if (!Directory.Exists(newPath))
                    {
                        Directory.CreateDirectory(newPath);
                    }
                    UIUtils.CopyFileProgress(IntervalRdFileName, newName);
                    File.Delete(IntervalRdFileName);
                }
            }
        }

        /// <summary>
        /// Serialises frames only while recording and while the stream is writable.
        /// </summary>
        void AddFrameToIntervalRD(RegData rd)
        {
            if (TimeRegistring)
            {
                if (IntervalRdStream != null)
                {
                    if (IntervalRdStream.CanWrite)
                    {
                        rd.Serrialize(IntervalRdStream);
                    }
                }
            }

        }

        private void RegType_enumCombpBox_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Saves the setting and switches the step between 10 and 100, replacing TimeRecordSession
        /// with a new session of that step.
        /// </summary>
        private void Stretch_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            Reg3Config.Instance.RegByTimeStretchToDepth = Stretch_checkBox.Checked;
            ImmStep = Stretch_checkBox.Checked ? 10 : 100;
            TimeRecordSession = new Brideno.Registration.RecSession(ImmStep);
            Reg3Config.Save();
        }

        /// <summary>
        /// Each SetItemChecked raises ItemCheck, so line visibility follows item by item.
        /// </summary>
        private void ClearSelectef_button_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < Curves_checkedListBox.Items.Count; i++)
            {
                Curves_checkedListBox.SetItemChecked(i, false);
            }
        }

        private void SelectAll_button_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < Curves_checkedListBox.Items.Count; i++)
            {
                Curves_checkedListBox.SetItemChecked(i, true);
            }
        }

        /// <summary>
        /// Once per second shows the elapsed recording time as h:mm:ss, so 1 h 2 min 3 s shows
        /// 1:02:03; Hours leaves out whole days.
        /// </summary>
        private void Clock_timer_Tick(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            if (TimeRegistring)
            {
                TimeSpan d = DateTime.Now - RecordStartTime;
                string str = d.Hours.ToString() + ":" + d.Minutes.ToString("00") + ":" + d.Seconds.ToString("00");
                RecTime_toolStripLabel.Text = str;
            }
            else
            {
                RecTime_toolStripLabel.Text = "0:00:00";
            }
        }

        /// <summary>
        /// Re-centres the window on the last redraw time with the new half-width.
        /// </summary>
        private void TimeDiff_numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            UpdateScale(LastGraphPointTime);
        }

        
        /// <summary>
        /// Finds the point in the first tracked curve nearest in time to the cursor, then shows
        /// each curve's value at that same index. It expects at least one tracked curve, because
        /// Keys.First() throws on an empty dictionary.
        /// </summary>
        private void GraphControl_CursorWasSet(object sender, EventArgs e)
        {
            if (Graph_Control.CurrentCursor != null)
            {
                double CursorTime = Graph_Control.CurrentCursor.Location.X;
                string source = Points.Keys.First();
                int foundIndex = 0;
                double minArg = double.MaxValue;
                for (int i = 0; i < Points[source].Count; i++)
                {
                    double value = Math.Abs(Points[source][i].X - CursorTime);
                    if (value < minArg)
                    {
                        minArg = value;
                        foundIndex = i;
                    }
                }
                
                foreach (var i in Curves_checkedListBox.Items)
                {
                    var ci = i as CurveChecketItem;
                    if (ci != null)
                    {
                        if (Points.ContainsKey(ci.Curve.Name))
                        {
                            if (Points[ci.Curve.Name].Count > 0)
                            {
                                ci.Value = Points[ci.Curve.Name][foundIndex].Y;
                            }
                        }
                    }
                        
                }
                Curves_checkedListBox.Invalidate();
                DateTime dt = DateTime.FromOADate(CursorTime);
                Cursor_toolStripStatusLabel.Text = "Курсор: " + dt.ToShortDateString() + "  " + dt.ToLongTimeString();

            }
            else
            {
                Cursor_toolStripStatusLabel.Text = "";
            }
        }

        private void GraphControl_CursorRemoved(object sender, EventArgs e)
        {
            Cursor_toolStripStatusLabel.Text = "";
        }

        /// <summary>
        /// Restores the panel state saved by ShowControl or HideControl, then re-syncs the combo
        /// with the configured mode.
        /// </summary>
        private void RegByTimeDlg_Shown(object sender, EventArgs e)
        {
            bool? ControlPanelVisible = UserSettings.Get(Name + "_ControlPanelVisible") as bool?;
            if (ControlPanelVisible != null)
            {
                if ((bool)!ControlPanelVisible)
                {
                    HideControl();
                }
            }
            RegType_enumCombpBox.Selected = Mode;

        }
        /// <summary>
        /// Puts the graph to the right of the panel, fills the remaining width and remembers the
        /// choice.
        /// </summary>
        private void ShowControl()
        {
            HideLeft_button.Text = ">>";
            Left_panel.Visible = true;
            Graph_Control.Left = Left_panel.Right;
            Graph_Control.Width = this.Width - Left_panel.Width;
            UserSettings.Set(Name + "_ControlPanelVisible", true);
        }

        /// <summary>
        /// Gives the graph the full width and remembers the choice.
        /// </summary>
        private void HideControl()
        {
            Left_panel.Visible = false;
            Graph_Control.Left = 0;
            Graph_Control.Width = this.Width;
            HideLeft_button.Text = "<<";
            UserSettings.Set(Name + "_ControlPanelVisible", false);
        }

        private void HideLeft_button_Click(object sender, EventArgs e)
        {
            if (Left_panel.Visible)
            {
                HideControl();
            }
            else
            {
                ShowControl();
            }
        }

        private void RegByTimeDlg_SizeChanged(object sender, EventArgs e)
        {
            Rememberposition();
        }

        private void RegByTimeDlg_LocationChanged(object sender, EventArgs e)
        {

        }

        private void RegByTimeDlg_Deactivate(object sender, EventArgs e)
        {

        }

        private void Graph_panel_MouseUp(object sender, MouseEventArgs e)
        {
            Rememberposition();
        }

        private void GraphControl_CursorWasSet(object sender, ZedGraphCursorSetEventArgs e)
        {

        }

        #region Автозапись
        /// <summary>
        /// Shared by all instances; Start and Stop drive it, and ImmStep's setter keeps its step in
        /// sync.
        /// </summary>
        static TimeLASAutoWriter TimeLASAutoWriter = new TimeLASAutoWriter();
        #endregion
    }
}
