/*
 * Keeps the program-wide registration state in static members: the current planshet, the device
 * config derived from it, the loaded plugins, the record session and the recording flags. Receive
 * handles each incoming frame. It turns a RegData into a RegistredData, adds computed channels,
 * and passes the result to plugins, processors, the time dialog and remote listeners. It then
 * gathers frames into a OneStepRecord for the current depth step. When a frame's index leaves that
 * step, the gathered record's channels and curves are computed and, while Registring, the record
 * is stored in Session and drawn. A two-second timer only raises a flag, and the next Receive
 * turns that flag into a preview built from the latest frames of the open step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Media;
using Brideno;
using Brideno.Registration;
using Brideno.Parser;
using Brideno.Registrators;
using System.Linq;
using Brideno.Controls;
using Brideno.Controls.Registration;

namespace Registration3
{
    public abstract partial class Registration
    {
        public static List<int> M_Marks = new List<int>();

        /// <summary>
        /// Ticks every 2000 ms, as set in the static constructor; the tick only sets m_bDelay,
        /// which Receive consumes. Receive restarts the timer on each step change while Registring,
        /// so steady step changes postpone the previews.
        /// </summary>
        private static Timer m_Timer = new Timer();
        /// <summary>
        /// Set by the timer tick and cleared by Receive after a preview or on a step change, so one
        /// tick yields at most one preview.
        /// </summary>
        private static bool m_bDelay = false;


        private static TauProcessor m_TauProcessor = new TauProcessor();
        private static DelayProcessor m_DelayProcessor = new DelayProcessor();

        private static long m_iStopIndex = 0;
        private static ExpressionParser m_Parser = new ExpressionParser();

        /// <summary>
        /// Tolerance in DepthCM units for moving m_iStopIndex: with stop index 100, depth 115
        /// leaves it unchanged and depth 121 moves it to 121.
        /// </summary>
        private static long m_destIndex = 20;

        public static bool ResearchMode = false;
        public static ResearchForm ResearchForm = new ResearchForm();

        public static DateTime StartRecordTime;

        /// <summary>
        /// Runs once before any static member is used; it starts the timer, restores the last task
        /// into ResearchForm and optionally starts remoting.
        /// </summary>
        static Registration()
        {
            m_oneStepRec = new OneStepRecord(0);

            m_DataProcessor = new DataProcessor();

            m_bRegistring = false;

            StartRecordTime = DateTime.Now;

            m_bRecording = false;

            m_PerfCounter = new PerfCounter();

            m_Dict = new Dictionary<string, string>();

            m_last_time = DateTime.Now;

            m_Timer.Interval = 2000;
            m_Timer.Tick += new EventHandler(k_Timer_Tick);
            m_Timer.Start();

            ResearchForm = new ResearchForm();

            // Only an existing task file is deserialized; otherwise ResearchForm keeps the
            // Research it was created with.
            if (Reg3Config.Instance.CurrentTask != null && File.Exists(Reg3Config.Instance.CurrentTask))
            {
                ResearchForm.Research = XmlSerrializedObject.FromFile<Research>(Reg3Config.Instance.CurrentTask);
            }

            ResearchForm.LoadPlanshet += new System.EventHandler<EventArgs>(ResearchForm_LoadPlanshet);

            if (Reg3Config.Instance.DoStartRemoting)
            {
                // Any exception from starting remoting is swallowed, so the class still
                // initialises without it.
                try
                {
                    RemotingRegData.StartRemoting();
                }
                catch { }
            }
        }


        /// <summary>
        /// The sender carries the planshet file path; a sender of any other type is ignored.
        /// </summary>
        static void ResearchForm_LoadPlanshet(object sender, EventArgs e)
        {
            if (sender is string)
            {
                MainForm.LoadPlanshet(Planshet.FromFile(sender as string));
            }
        }

        /// <summary>
        /// SetPlanshet calls this directly when the planshet object changes; a sender that is not a
        /// Planshet is ignored.
        /// </summary>
        static void planshet_PriborNumberChanged(object sender, EventArgs e)
        {
            string number = null;
            if (sender is Planshet)
            {
                number = (sender as Planshet).PriborNumber.ToString();

                MainForm.SetPriborNumber(number);
            }
        }



        #region Отладочные флаги
        private static bool m_bTriger = false;
        #endregion


        public static bool Triger
        {
            get { return m_bTriger; }
            set { m_bTriger = value; }
        }
        private static RegByTimeDlg m_regOnPointDlg;

        public static RegByTimeDlg RegOnPoint
        {
            get { return m_regOnPointDlg; }
            set { m_regOnPointDlg = value; }
        }

        private static DataProcessor m_DataProcessor;

        public static DataProcessor DataProcessor
        {
            get { return m_DataProcessor; }
            set { m_DataProcessor = value; }
        }



        private static RecSession m_session;

        /// <summary>
        /// Created on first access with the configured Step; later changes of that setting do not
        /// rebuild an existing session.
        /// </summary>
        public static RecSession Session
        {
            get
            {
                if (m_session == null)
                {
                    m_session = new RecSession(Reg3Config.Instance.Step);
                }

                return m_session;
            }
        }




        private static bool m_bRegistring;
        /// <summary>
        /// Every assignment, even of the same value, clears the ReportErrors snapshot, forgets the
        /// last completed step depth used by SetManualMM, and updates the panel and menus.
        /// MainPanel and MainForm must already be assigned.
        /// </summary>
        public static bool Registring
        {
            get { return m_bRegistring; }
            set
            {
                // ReportErrors compares only keys found in the previous snapshot, so nothing is
                // reported until a fresh snapshot has been taken.
                m_Dict.Clear();

                m_bRegistring = value;

                Session.PrevSkDepth = null;

                m_MainPanel.Registring = value;

                MainForm.EnableMenues();

                if (!m_bRegistring)
                {
                    // Turning registration off stops the delay processor; Receive feeds it only
                    // while Registring.
                    m_DelayProcessor.Stop();
                }
            }
        }
        static private bool m_bRecording = false;
        /// <summary>
        /// Side effects run only on a real transition; assigning the current value again just
        /// refreshes the menus.
        /// </summary>
        public static bool Recording
        {
            get { return m_bRecording; }
            set
            {

                if (value && value != m_bRecording)
                {
                    // Restarts the stopwatch that Receive writes into the SECUNDOMER channel.
                    StartRecordTime = DateTime.Now;

                    if (RegOnPoint == null || RegOnPoint.IsDisposed)
                        RegOnPoint = new RegByTimeDlg(Planshet, Utils.CloneXml(PriborCfg) as PriborConfig, Instance);
                    RegOnPoint.ApplyRegMode();
                }

                if (!value && value != m_bRecording)
                {
                    // In manual mode, stopping recording leaves the time dialog running and does
                    // not write its session.
                    if (Reg3Config.Instance.RegByTimeMode != RegByTimeMode.Manual)
                    {
                        if (RegOnPoint != null && !RegOnPoint.IsDisposed)
                        {
                            RegOnPoint.Stop();
                            RegOnPoint.WriteTimeSession();
                        }
                    }
                }

                m_bRecording = value;

                MainForm.EnableMenues();
            }
        }


        private static NotifyProc m_Notify = new NotifyProc();

        /// <summary>
        /// Icon-based overloads go through NotifyProc, while NotifyIconType overloads go through
        /// the main form.
        /// </summary>
        public static void ShowNotifyMessage(string title, string msg, Icon icon, int time)
        {
            m_Notify.ShowMessage(title, msg, icon, time);
        }

        public static void ShowNotifyMessage(string title, string msg, NotifyIconType icon, int time)
        {
            MainForm.ShowNotifyMessage(title, msg, icon, time);
        }

        public static void ShowNotifyMessage(string title, string msg, NotifyIconType icon)
        {
            // Error notifications stay for 10000 ms and all others for 5000 ms.
            int time = 5000;
            if (icon == NotifyIconType.Error)
                time = 10000;
            ShowNotifyMessage(title, msg, icon, time);
        }

        public static void ShowNotifyMessage(string title, string msg, Icon icon)
        {
            int time = 5000;
            // Applies the same timing rule as the NotifyIconType overload by comparing the icon
            // against SystemIcons.Error.
            if (icon == SystemIcons.Error)
                time = 10000;
            ShowNotifyMessage(title, msg, icon, time);
        }



        static private Main_Form m_MainForm;

        public static Main_Form MainForm
        {
            get { return m_MainForm; }
            // Also hands the form to NotifyProc, so the Icon-based notifications can use it.
            set
            {
                m_MainForm = value;
                m_Notify.MainForm = m_MainForm;
            }
        }

        static private GraphPaneControl m_MainPanel;

        public static GraphPaneControl MainPanel
        {
            get { return m_MainPanel; }
            // Applies the high-quality graphics setting and binds the panel to Session, creating
            // the session if needed.
            set
            {
                m_MainPanel = value;
                m_MainPanel.MainGraph.HQ = Reg3Config.Instance.GraphicsHQ;
                m_MainPanel.RecordSession = Session;
            }
        }



        private static Planshet m_Planshet;


        public static event System.EventHandler<System.EventArgs> PlanshetChanged;

        public static Planshet Planshet
        {
            get { return m_Planshet; }
            set { SetPlanshet(value); }
        }

        /// <summary>
        /// Takes a new planshet: the plugins and the main form get it, the config cache is reset so
        /// PriborCfg reloads the device file; on a new name the plugins are reloaded.
        /// </summary>
        public static void SetPlanshet(Planshet value)
        {
            // Computed before m_Planshet is replaced. A different planshet object with the same
            // Name counts as unchanged, so the plugins are not reloaded and PlanshetChanged is not
            // raised. value must not be null.
            bool changed = m_Planshet == null || value.Name != m_Planshet.Name;
            MobileAppServer.SetPlanshet(value);
            // Reference comparison: the device number is pushed for any new object, even one with
            // the same name.
            if (value != m_Planshet)
                planshet_PriborNumberChanged(value, EventArgs.Empty);
            foreach (var plugin in Plugins)
                if (plugin is BasePlugin)
                    (plugin as BasePlugin).Planshet = value;
            // Assigned before LoadPlugins runs below, so new plugins are created for this
            // planshet.
            m_Planshet = value;
            Reg3Config.Instance.LastPlanshet = value.FileName;
            // Drops the cached config; the next PriborCfg read loads the device file named by this
            // planshet's PriborName.
            m_priborCfg = null;
            if (MainForm != null)
                MainForm.SetPlanshet(value);
            if (changed)
            {
                LoadPlugins();
                PlanshetChanged?.Invoke(value, EventArgs.Empty);
            }
        }

        public static string SynchroMapDir => Reg3Config.Instance.SynchroMapDir;

        /// <summary>
        /// Builds the config lazily on first read. An empty PriborName stores a default config
        /// directly, bypassing the setter, so there is no plugin reload and no channel merge. A
        /// missing or loaded file goes through the setter instead.
        /// </summary>
        public static PriborConfig PriborCfg
        {
            get
            {
                if (m_priborCfg != null)
                    return m_priborCfg;


                if (Planshet.PriborName == string.Empty)
                {
                    ShowNotifyMessage("Ошибка", "Прибор не задан, задаётся конфигурация по умолчанию" + Planshet.PriborName, SystemIcons.Error);
                    m_priborCfg = new PriborConfig();
                    return m_priborCfg;
                }



                string fileName = Brideno.RegPaths.CfgPath + Planshet.PriborName + @".pcfg";

                if (!File.Exists(fileName))
                {
                    // Assigning through the property runs the setter, which merges channels and
                    // reloads plugins.
                    PriborCfg = new PriborConfig();
                    ShowNotifyMessage("Ошибка", "Не найден файл конфигурации " + Planshet.PriborName, SystemIcons.Error);
                }
                else
                {
                    PriborCfg = PriborConfig.FromFile(fileName);
                }

                return m_priborCfg;

            }
            set
            {

                // The field is set first, so reads of PriborCfg inside this setter, including the
                // one in LoadPlugins, return this value instead of reloading.
                m_priborCfg = value;

                if (m_regOnPointDlg != null)
                    m_regOnPointDlg.StabTimeSec = value.StabTime;

                LoadPlugins();

                if (Registrator.CurrentConnected)
                {
                    Registrator.Current.CurrentConfig = value;
                }

                // Invalidates the channel clone that the timer preview in Receive uses.
                m_chanels = null;

                ChanelInfoCollection planshetChanels = Planshet.Channels;

                // Planshet channels replace device channels with the same name regardless of case,
                // and afterwards every name is lowercased. Example: the device has GR and SP and
                // the planshet has gr; GR is removed and gr appended, leaving sp and gr.
                PriborCfg.Chanels.RemoveAll(ch => planshetChanels.FirstOrDefault(ut => ut.ChanelName.ToLower() == ch.ChanelName.ToLower()) != null);
                PriborCfg.Chanels.AddRange(planshetChanels.ToArray());

                foreach (var chanel in PriborCfg.Chanels)
                {
                    chanel.ChanelName = chanel.ChanelName.ToLower();
                }
            }
        }



        private static PriborConfig m_priborCfg;



        private static IRegPlugin[] m_Plugins = new IRegPlugin[0];



        public static IRegPlugin[] Plugins
        {
            get { return m_Plugins; }
            // Also pushes the new list to the connected registrator.
            set
            {
                m_Plugins = value;
                if (Registrator.CurrentConnected)
                    Registrator.Current.Plugins = value;
            }
        }


        /// <summary>
        /// Creates one plugin per nonblank entry of the device libs followed by the common libs,
        /// wiring each plugin's events to this class. A library that fails to load is reported and
        /// skipped, so the others still load.
        /// </summary>
        public static void LoadPlugins()
        {
            var ps = Plugins;

            // Reading PriborCfg may load the config through its setter, which loads the plugins
            // itself; they are then not loaded a second time.
            List<string> libs = PriborCfg.Libs.ToList();
            if (Plugins != ps)
                return;

            // The old plugins are closed before the new ones are created, yet they stay in Plugins
            // until the final assignment.
            for (int pIndex = 0; pIndex < ps.Length; pIndex++)
            {
                ps[pIndex].Close();
            }

            List<IRegPlugin> l = new List<IRegPlugin>();

            // Common libraries are appended after the device's, so their plugins come later in
            // every plugin pass.
            libs.AddRange(Reg3Config.Instance.CommonLibs);


            for (int i = 0; i < libs.Count; i++)
            {
                try
                {
                    if (libs[i].Trim().Length == 0)
                        continue;

                    // Each plugin is created with the current planshet and device config.
                    IRegPlugin plugin = Utils.CreateRegPlugin(libs[i], Planshet, PriborCfg);

                    plugin.TextMessage += (a, b) =>
                        {
                            ShowNotifyMessage(b.Title, b.Message, b.Icon);
                        };

                    // Empties Session and the open step record, then redraws.
                    plugin.ClearAllData += (a, b) =>
                        {
                            ClearData();

                            MainPanel.Render();
                        };

                    plugin.SetNewPlanshet += (a, b) =>
                    {
                        // A request carrying no planshet is ignored.
                        if (b.Planshet != null)
                        {
                            SetPlanshet(b.Planshet);
                        }
                    };

                    plugin.UpdateSidePanel += (a, b) => { MainForm.ResetSidePanel(); };
                    plugin.ReRenderMainPanel += (a, b) =>
                    {
                        MainPanel.Render();
                        MainPanel.TablePane.Render();
                    };
                    plugin.SendRegCommand += (a, b) =>
                        {
                            // Commands are dropped when no registrator is connected.
                            if (Registrator.CurrentConnected)
                                Registrator.Current.PerformComand(b.Command, null);
                        };

                    l.Add(plugin);
                }
                catch (System.Exception ex)
                {
                    ShowNotifyMessage("Ошибка!", "Ошибка загрузки " + libs[i] + ":" + ex.Message, SystemIcons.Error);
                }
            }

            // Assigning through Plugins also pushes the list to the connected registrator.
            Plugins = l.ToArray();
        }





        #region APPEARENSE



        static PerfCounter m_PerfCounter;



        /// <summary>
        /// Only raises the flag; the preview itself is computed on the next frame in Receive.
        /// </summary>
        static void k_Timer_Tick(object sender, EventArgs e)
        {

            m_bDelay = true;
        }



        #endregion

        /// <summary>
        /// Clone of the config's channels, used only for timer previews; made on first need and
        /// dropped on each step change and each config assignment.
        /// </summary>
        private static ChanelInfoCollection m_chanels;



        public static RecSession GetSession()
        {

            return Session;
        }



        public static void ClearData()
        {
            // Also resets the open step record, so frames gathered before clearing never reach the
            // session.
            Registration.Session.Clear();

            m_oneStepRec = new OneStepRecord(0);
        }


        public static event EventHandler<NewDataAtDepthEventArgs> NewDataAtDepth;
        public static event EventHandler<RawDataReceivedEventArgs> RawDataReceived;


        public static void LoadPlanshet(string fileName)
        {
            SetPlanshet(Planshet.FromFile(fileName));
        }



        public static event EventHandler<NewDataAtDepthEventArgs> ChannelsCalculated;
        public static event EventHandler<NewDataAtDepthEventArgs> DataCalcByTimer;

        public static void ReCalculateAll()
        {

            // Recomputes the stored session against the current planshet.
            if (Registration.Session != null)
                Registration.Session.ReCalculateAll(Planshet);

        }


        public static void StartRegOnPoint()
        {

            // Reuses a live dialog; a missing or disposed one is recreated with the shared
            // PriborCfg.
            if (RegOnPoint == null || RegOnPoint.IsDisposed)
                RegOnPoint = new RegByTimeDlg(Planshet, PriborCfg, Instance);


            RegOnPoint.Show();
            RegOnPoint.NewActivation();
            Utils.ActivateWindow(RegOnPoint);
        }



        private static OneStepRecord m_oneStepRec;


        /// <summary>
        /// Flags MM as present and manual on the stored records at the last completed step depth
        /// and one step on either side, re-adds them to Session and redraws. It also flags the
        /// frames already gathered for the open step. Example: PrevSkDepth 1000 and Step 10 give
        /// 990, 1000 and 1010, and missing records are skipped.
        /// </summary>
        public static void SetManualMM()
        {
            var prevSkDepth = Session.PrevSkDepth;

            // PrevSkDepth is null until a step completes after Registring was last set, and in
            // that case only the open step is marked.
            if (prevSkDepth.HasValue)
            {
                var skDepth = prevSkDepth.Value;

                var step = Session.Step;
                var mms = new long[] { skDepth - step, skDepth, skDepth + step };

                for (int i = 0; i < mms.Length; i++)
                {
                    var mm = Session.GetData(mms[i]) as OneStepRecord;

                    if (mm != null)
                    {
                        mm.MM.MMPresent = true;
                        mm.MM.IsManual = true;

                        Session.AddRecord(mm);
                    }
                }

                MainPanel.Render();
            }

            if (m_oneStepRec == null)
                return;

            // Only frames gathered so far are flagged; frames added to this step later are not.
            foreach (var item in m_oneStepRec.RawData)
            {
                item.MM.MMPresent = true;
                item.MM.IsManual = true;
            }
        }



        /// <summary>
        /// The order of the stages matters: the calculated channels are filled before the plugins'
        /// ChannelsCalculated pass, and Ps is set before RawDataReceived and ChannelsCalculated2.
        /// </summary>
        public static void Receive(RegData r)
        {
            ReportErrors(r);

            if (Math.Abs(m_iStopIndex - r.DepthCM) > m_destIndex)
                m_iStopIndex = r.DepthCM;

            // Plugins is read again before each plugin pass, because a handler such as
            // SetNewPlanshet can replace the list during processing.
            var plugins = Plugins;
            for (int i = 0; i < plugins.Length; i++)
            {
                plugins[i].RegDataReceived(r);
            }

            RegistredData registredData = new RegistredData(r, PriborCfg, Planshet);

            Dictionary<string, double> dict = new Dictionary<string, double>();

            foreach (var item in Reg3Config.Instance.TenseConstants.Collection)
            {
                // Constant names are lowercased before being passed to the expression parser.
                Utils.Set(dict, item.Name.ToLower(), item.Value);
            }

            string tenseChannel = Reg3Config.Instance.TenseResultChannel.ToLower();
            // TenseACPNum is 1-based: 3 reads r.DataA[2], while 0 or a number beyond the array
            // disables the expression.
            int acpIndex = Reg3Config.Instance.TenseACPNum - 1;

            if (Reg3Config.Instance.TenseExpression.Trim().Length > 0 && acpIndex >= 0 && acpIndex < r.DataA.Length)
            {
                try
                {
                    // The ADC reading is cast to short before being passed to the expression as
                    // iACk.
                    Utils.Set(dict, "iACk", (short)r.DataA[acpIndex]);

                    double tense = m_Parser.Parse(Reg3Config.Instance.TenseExpression, dict);

                    Utils.Set(registredData.Chanels, tenseChannel, tense);
                }
                catch
                { }
            }

            bool timeRegistring = RegOnPoint != null && !RegOnPoint.IsDisposed && RegOnPoint.TimeRegistring;

            // Seconds since the last start of recording, while recording or while the time dialog
            // is registering; otherwise 0.
            if (timeRegistring || Recording)
                Utils.Set(registredData.Chanels, "SECUNDOMER", (DateTime.Now - StartRecordTime).TotalSeconds);
            else
                Utils.Set(registredData.Chanels, "SECUNDOMER", 0d);

            Utils.Set(registredData.Chanels, "timetrig", Triger ? 1d : 0d);

            Talrezo.SetChannels(registredData.Chanels);
            BluetoothACPower.SetUIChannels(registredData.Chanels);
            AktorGekatControlerBase.SetUIChannels(registredData);

            m_TauProcessor.Process(registredData, PriborCfg);

            // Only frames with new data are written to the user file, and only while recording in
            // every-frame mode.
            if (r.HasNewData && Recording && Planshet.UserFormat.Enabled)
            {
                if (Planshet.UserFormat.RecMode == UserDataRocordMode.EveryFrame)
                    Planshet.UserFormat.AddFrameToCurrentFile(registredData);
            }

            plugins = Plugins;
            for (int i = 0; i < plugins.Length; i++)
            {
                plugins[i].ChannelsCalculated(registredData, r);
            }

            // The delay processor gets only new data, and only while Registring.
            if (Registring && r.HasNewData)
                m_DelayProcessor.Process(registredData, PriborCfg);

            // Ps is the acoustic gain for a Vulcan registrator. For an analog setup,
            // V3AcGainNumber is a 1-based index into CurrentGain. The value is then multiplied by
            // Pp when present: gain 4 with Pp 0.5 gives Ps 2. For a digital acoustic the base gain
            // is 1, so Ps equals Pp, or 1 when Pp is absent.
            if (r.HasNewData && Planshet.Acoustics.Count > 0 && Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
            {
                var vulcan = Registrator.Current as VulcanRegistrator;

                double gain = 1d;

                if (!Planshet.AcWinsParams.IsDigitalAcoustic)
                    gain = vulcan.CurrentGain[PriborCfg.V3AcGainNumber - 1];

                if (registredData.Chanels.ContainsKey("Pp"))
                    gain *= registredData.Chanels["Pp"];

                Utils.Set(registredData.Chanels, "Ps", gain);
            }

            if (RawDataReceived != null)
                RawDataReceived(null, new RawDataReceivedEventArgs(r, registredData));

            plugins = Plugins;
            for (int i = 0; i < plugins.Length; i++)
            {
                plugins[i].ChannelsCalculated2(registredData, r);
            }

            // Remote listeners get channels only for frames with new data.
            if (Reg3Config.Instance.DoStartRemoting && WcfDataProvider.Startred && r.HasNewData)
                WcfDataProvider.SetChannelsData(registredData.Chanels);

            // The time dialog gets every frame, along with whether it carries new data.
            if (RegOnPoint != null && !RegOnPoint.IsDisposed)
                RegOnPoint.AddData(r, registredData, r.HasNewData);

            long index = Session.GetIndex(registredData);

            // The frame stays in the open step when its index is in [DestIndex, DestIndex + Step).
            // With DestIndex 500 and Step 10, indexes 500 to 509 stay, while 499 or 510 close the
            // step.
            bool sameStep = index >= m_oneStepRec.DestIndex && index < m_oneStepRec.DestIndex + Session.Step;

            // The preview is not stored in Session. It runs before the step check, so if this
            // frame also closes the step, the preview still uses the old step's frames.
            if (m_bDelay)
            {
                var timeRecord = new OneStepRecord(m_oneStepRec.DestIndex);

                // Uses at most the last five frames: with 3 gathered frames, start clamps from -2
                // to 0; with 12, frames 7 to 11 are used.
                int start = m_oneStepRec.RawData.Count - 5;
                if (start < 0)
                    start = 0;

                for (int i = start; i < m_oneStepRec.RawData.Count; i++)
                {
                    timeRecord.AddData(m_oneStepRec.RawData[i]);
                }

                if (m_chanels == null)
                    m_chanels = Utils.CloneXml(PriborCfg.Chanels) as ChanelInfoCollection;

                // Computed on the cloned channel list, unlike the closed step, which uses
                // PriborCfg.
                timeRecord.CalculateChanels(m_chanels, PriborCfg.DeviceCicle, Planshet);

                if (ChannelsCalculated != null)
                    ChannelsCalculated(null, new NewDataAtDepthEventArgs(timeRecord));

                timeRecord.CalculateCurves(Planshet);

                if (DataCalcByTimer != null)
                    DataCalcByTimer(null, new NewDataAtDepthEventArgs(timeRecord));

                MainPanel.TablePane.DrawDataToTable(timeRecord);

                plugins = Plugins;
                for (int i = 0; i < plugins.Length; i++)
                {
                    plugins[i].CurvesCalcByTime(timeRecord);
                }

                m_bDelay = false;
            }

            if (!sameStep)
            {
                if (Registring)
                {
                    // Stopping and starting restarts the interval, so the next preview comes a
                    // full interval after this step change.
                    m_Timer.Stop();
                    m_Timer.Start();
                }

                // A record with no frames, such as the first one after start or ClearData, is
                // discarded without events.
                if (m_oneStepRec.RawData.Count > 0)
                {
                    m_oneStepRec.CalculateChanels(PriborCfg, Planshet);

                    if (ChannelsCalculated != null)
                        ChannelsCalculated(null, new NewDataAtDepthEventArgs(m_oneStepRec));

                    // Plugin step and curve callbacks, as well as storing and drawing, happen only
                    // while Registring, whereas ChannelsCalculated and NewDataAtDepth fire
                    // regardless.
                    if (Registring)
                    {
                        plugins = Plugins;
                        for (int i = 0; i < plugins.Length; i++)
                        {
                            plugins[i].SkDataReceived(m_oneStepRec);
                        }
                    }

                    m_oneStepRec.CalculateCurves(Planshet);

                    if (Registring)
                    {
                        plugins = Plugins;
                        for (int i = 0; i < plugins.Length; i++)
                        {
                            plugins[i].CurvesCalculated(m_oneStepRec);
                        }
                    }

                    if (Reg3Config.Instance.DoStartRemoting && WcfDataProvider.Startred)
                        WcfDataProvider.SetCurvesData(m_oneStepRec.CurvesData);

                    if (Registring)
                    {
                        Session.AddRecord(m_oneStepRec);
                        MainPanel.DrawData(m_oneStepRec, Session);
                        // Remembers the completed step depth, which SetManualMM uses to mark this
                        // step and its neighbours.
                        Session.PrevSkDepth = m_oneStepRec.DestIndex;
                    }

                    if (NewDataAtDepth != null)
                        NewDataAtDepth(null, new NewDataAtDepthEventArgs(m_oneStepRec));
                }

                // The new step starts at this frame's index, and the frame that closed the
                // previous step becomes the first frame of this one.
                m_oneStepRec = new OneStepRecord(index);
                // A tick pending from the previous step is discarded.
                m_bDelay = false;
                m_chanels = null;
            }

            m_oneStepRec.AddData(registredData);

            // Caps the open step at 1000 frames by dropping the oldest, so a long stay at one
            // depth keeps only the latest frames.
            while (m_oneStepRec.RawData.Count > 1000)
            {
                m_oneStepRec.RawData.RemoveAt(0);
            }
        }

        private static DateTime m_last_time;
        private static Dictionary<string, string> m_Dict;

        /// <summary>
        /// Compares the error channels against the previous frame's snapshot. Only keys that are
        /// variable pribors of the planshet, present in both snapshots and with a changed value are
        /// reported. Any exception is swallowed.
        /// </summary>
        internal static void ReportErrors(object ms)
        {
            try
            {
                if (Reg3Config.Instance.ShowExchangeErrorsMessage == false)
                {
                    // When disabled, the snapshot is not updated either.
                    return;
                }

                var dict = PriborCfg.GetErrorChannels(ms as RegData);

                if (Registring)
                {
                    List<string> chns = Planshet.GetVariblePribors().Select(n => n.ToLower()).ToList();

                    string h2 = "";

                    foreach (var key in dict.Keys)
                    {
                        if (chns.Contains(key.ToLower()) && m_Dict.ContainsKey(key))
                        {
                            if (m_Dict[key] != dict[key])
                            {
                                h2 += key + "=" + dict[key] + "\n";
                            }
                        }
                    }

                    var message = Utils.Loc("Превышен лимит ошибок в канале!", "ExchangeErrorLimit", "parameters");

                    var ts = DateTime.Now - m_last_time;
                    // Within one second after a report, the state is not refreshed and nothing new
                    // is shown. Because the snapshot is replaced on every frame, a change seen in
                    // that window is not reported later either.
                    if (ts.TotalSeconds > 1)
                    {
                        // The second argument is whether the current second is even, a value that
                        // alternates each second.
                        MainForm.SetReceiveErrorState(h2.Length > 0 ? message : "", DateTime.Now.Second % 2 == 0);

                        if (h2.Length > 0)
                        {
                            ShowNotifyMessage(message, h2, SystemIcons.Warning);

                            SystemSounds.Beep.Play();

                            // The one-second window restarts only when a message is actually
                            // shown.
                            m_last_time = DateTime.Now;
                        }
                    }
                }

                // The snapshot is replaced on every call, even while not Registring.
                m_Dict = dict;
            }
            catch
            {
            }
        }
    }
}
