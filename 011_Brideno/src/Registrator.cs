/*
 * Abstract base for a device "registrator": one static Current instance plus a static type code
 * describe the active device, and each instance holds its connection state, configuration,
 * counters and last commands and raises events for text messages, received data, disconnection and
 * counter changes. Data exchange runs on the BGWoker background worker, which Exchange wires up
 * (work, progress and completion handlers) and StartExchange then launches together with a status
 * timer. Most device-specific behaviour is exposed as virtual members with neutral defaults that
 * derived registrators override. Static helpers build random test data and read a description
 * string out of a driver DLL's file header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;
using AbstractLib;
using System.Collections;

namespace Brideno
{
    public abstract partial class Registrator
    {
        public UserDeviceSettings UserDeviceSettings;
        public static event EventHandler<RegCmdEventArgs> GlobalRegComand;
        public static bool SendRegComand(RegCommand cmd, object sender)
        { return false; }
        static int _CurrentRegTypeCode;
        /// <summary>
        /// Static, so every instance reports the same code, and RegistratorType below is just this
        /// code cast to the enum.
        /// </summary>
        public static int CurrentRegTypeCode
        {
            get { return _CurrentRegTypeCode; }
            set { _CurrentRegTypeCode = value; }
        }
        /// <summary>
        /// False when no Current instance is set, so callers need no separate null check.
        /// </summary>
        public static bool CurrentConnected
        {
            get { return _Registrator != null && _Registrator.Connected; }
        }
        public static void SendParam(decimal v3Cmd, decimal gekAdr, decimal GekCmd)
        {
            RegCommand cmd = new RegCommand(RegCommandType.SetParam);
            cmd.SetParam("V3Cmd", v3Cmd);
            cmd.SetParam("GekAdr", gekAdr);
            cmd.SetParam("GekCmd", GekCmd);
        }
        public Registrator() { }
        public RegistratorType RegistratorType { get { return (RegistratorType)_CurrentRegTypeCode; } }
        public static void CreateInstance(RegistratorType type) { }
        public event EventHandler<EventArgs> MMRaised;
        public static event EventHandler<EventArgs> MMRaisedGlobal;
        public event EventHandler<EventArgs> UIChanged;
        public event EventHandler<TextMessageEventArgs> TextMessage;
        public event EventHandler<DataReceiveEventArgs> DataReceived;
        public event EventHandler<DataReceiveEventArgs> TestDataReceived;
        public event EventHandler<EventArgs> Disconnected;
        public event EventHandler<EventArgs> ActivateWindow;
        public event EventHandler<EventArgs> CounterChanged;

        public List<string> EventsCollection { get; set; }

        /// <summary>
        /// Listeners get the sender and a TextMessageEventArgs carrying the text and icon; nothing
        /// happens when no one is subscribed.
        /// </summary>
        protected void OnTextMessage(string msg, Icon icon)
        {
            if (this.TextMessage != null)
                TextMessage(this, new TextMessageEventArgs(msg, icon));
        }
        /// <summary>
        /// Uses the standard Information system icon when the caller gives none.
        /// </summary>
        protected void OnTextMessage(string msg)
        {
            OnTextMessage(msg, SystemIcons.Information);
        }

        protected void SendDisconnected()
        {
            if (Disconnected != null)
                Disconnected(this, new EventArgs());
        }
        /// <summary>
        /// The counter is stored before CounterChanged fires, so handlers reading CurrentCouner
        /// already see the new value.
        /// </summary>
        public void ChangeCounter(int c)
        {
            CurrentCouner = c;
            if (CounterChanged != null)
                CounterChanged(this, new EventArgs());
        }
        protected void DoActivateWindow()
        {
            if (ActivateWindow != null)
                ActivateWindow(this, new EventArgs());
        }

        /// <summary>
        /// Name-to-value map of device command values; the setter replaces the whole dictionary, so
        /// references taken earlier keep pointing at the old one.
        /// </summary>
        private Dictionary<string, decimal> _DeviceCommandValues = new Dictionary<string, decimal>();
        public Dictionary<string, decimal> DeviceCommandValues
        {
            get { return _DeviceCommandValues; }
            set { _DeviceCommandValues = value; }
        }

        public int CurrentSpecAcumTime { get; set; }

        private IRegPlugin[] _Plugins;
        public IRegPlugin[] Plugins
        {
            get { return _Plugins; }
            set { _Plugins = value; }
        }
        protected bool _DepthEntried;
        public bool DepthEntried
        {
            get { return _DepthEntried; }
            set { _DepthEntried = value; }
        }

        /// <summary>
        /// Backing store for the process-wide Current registrator; Close clears it.
        /// </summary>
        static Registrator _Registrator;
        public static Registrator Current
        {
            get { return _Registrator; }
            set { _Registrator = value; }
        }
        private LogRecorder _LRecorder;
        public string LastDeviceCommand;
        private Form parentForm;
        private int _DataReceiveInterval;
        private MMReceiveType _MMType;

        public Form ParentForm
        {
            get { return parentForm; }
            set { parentForm = value; }
        }

        /// <summary>
        /// Время между приемом данных, мкс
        /// </summary>
        public int DataReceiveInterval
        {
            get { return _DataReceiveInterval; }
            set { _DataReceiveInterval = value; }
        }
        public MMReceiveType MMType
        {
            get { return _MMType; }
            set { _MMType = value; }
        }

        protected bool _Connected = false;
        public bool Connected { get { return _Connected; } }
        private PriborConfig _Config;
        public PriborConfig CurrentConfig
        {
            get { return _Config; }
            set { _Config = value; }
        }
        private string _PriborName = "";
        public string PriborName
        {
            get { return _PriborName; }
            set { _PriborName = value; }
        }
        private int _CurrenCounter = 0;
        public int CurrentCouner
        {
            get { return _CurrenCounter; }
            set { _CurrenCounter = value; }
        }

        public bool ImitationMode { get; set; }
        public virtual bool MMCorrectionEnabled { get; set; }
        public decimal SkIn1M { get; set; }
        public int CmBetweenMM { get; set; }

        private static int _GlobalCounter;

        public virtual string GetTypeName() { return ""; }
        public virtual int GetSN() { return 0; }
        /// <summary>
        /// The base version only stores the value and ignores saveDepth.
        /// </summary>
        public virtual void SetSkIn1M(decimal sk, bool saveDepth) { SkIn1M = sk; }
        /// <summary>
        /// Each call creates a new time-seeded Random, builds a RegData of dataBCount bytes and
        /// fills it with test values: amplitude below 100 in magnitude with a random sign, gain
        /// from 0 up to 50, depth from 0 up to 1500.
        /// </summary>
        public static RegData GetRamdomRegData(int dataBCount)
        {
            RegData d = new RegData(dataBCount);
            Random r = new Random();
            d.Amplitude = (float)r.NextDouble() * 100 * ((r.NextDouble() > 0.5) ? -1 : 1);
            d.Gain = (float)(r.NextDouble() * 50f);
            d.Depth = (float)(r.NextDouble() * 1500f);
            byte[] db = new byte[dataBCount];
            // Samples a sine of period about 1000 indices scaled to ±100; for i = 250 the argument
            // is 250/1000·2·3.14 ≈ 1.57, so the sample is about 100.
            for (int i = 0; i < dataBCount; i++)
            { db[i] = (byte)(Math.Sin((double)((float)i / 1000) * 2 * 3.14) * 100); }
            d.DataB = (db);
            // DataF is always four zero bytes.
            byte[] df = { 0, 0, 0, 0 };
            d.DataF = (df);
            return d;
        }
        /// <summary>
        /// Falls back to "Драйвер " plus the name unless the third dot-separated part is "dll" in
        /// any letter case: "drv.dll" splits into two parts and falls back, while "a.b.dll" is read
        /// as a file.
        /// </summary>
        protected string GetDriverDescription(string driverName)
        {
            string[] s = driverName.Split('.');
            if (s.Length < 3)
                return "Драйвер " + driverName;
            if (s[2].ToLower() == "dll")
            {
                byte[] dv = new byte[100];
                try
                {
                    FileStream fs = new FileStream(driverName,
                        FileMode.Open, FileAccess.Read);
                    fs.Read(dv, 0, dv.Length);
                    // Reads the 4-byte offset stored at 0x3c in the file header, which locates the
                    // PE signature; the whole of dv is read, so the bytes at 0x3c are covered.
                    int i = BitConverter.ToInt32(dv, 0x3c);
                    // From the offset read at 0x3c, these three steps advance 148 bytes in total
                    // to the 8-byte entry read next, which holds a file offset and a size.
                    i += 24;
                    i += 116;
                    i += 8;
                    byte[] dirData = new byte[8];
                    fs.Seek(i, SeekOrigin.Begin);
                    fs.Read(dirData, 0, 8);
                    int dInfo = BitConverter.ToInt32(dirData, 0);
                    int dInfoSize = BitConverter.ToInt32(dirData, 4);

                    byte[] strRes = new byte[dInfoSize];
                    // dInfo is used directly as an absolute file position, and dInfoSize bytes are
                    // read from there.
                    fs.Seek(dInfo, SeekOrigin.Begin);
                    fs.Read(strRes, 0, dInfoSize);

                    // Code page 437 maps every byte to one character, so character positions in
                    // str match byte positions in strRes.
                    Encoding enc = Encoding.GetEncoding(437);
                    fs.Close();
                    string str = enc.GetString(strRes);
                    // Takes 128 characters starting at index 10; if the block holds fewer than 138
                    // bytes, Substring throws and the catch returns the exception text instead.
                    str = str.Substring(10, 128);
                    // The text is cut at the first NUL and trimmed, so padding after the
                    // description is dropped.
                    int end = str.IndexOf("\0");
                    if (end >= 0)
                        str = str.Substring(0, end);
                    str = str.Trim();
                    return str;
                }
                catch (Exception ex)
                {
                    // Any I/O or parsing failure becomes a description carrying the exception
                    // message instead of propagating.
                    return "Драйвер ( " + ex.Message + ")";
                }
            }
            else
                return "Драйвер " + driverName;
        }
        protected virtual bool DoNotSplitFrames { get { return true; } }
        #region События прибора

        public virtual bool StopOnOSC { get { return true; } }

        public virtual void ReloadDriver() { }
        public virtual bool AllowDisconnect()
        {
            return true;
        }
        /// <summary>
        /// Дополнительные действия при запуске регистрации
        /// </summary>
        public virtual void OnStartRegistration()
        {
        }

        /// <summary>
        /// Доступные команды прибора
        /// </summary>
        /// <returns></returns>
        public virtual PriborCommand[] GetCommands()
        {
            // Null means the device publishes no command list.
            return null;
        }
        /// <summary>
        /// Установка глубины в начале регистрации
        /// </summary>
        public virtual bool DepthSetAtStart { get { return true; } }
        /// <summary>
        /// Установка параметров прибора в начале регистрации
        /// </summary>
        public virtual void STI() { }//Начало регистрации
        /// <summary>
        /// Информация для регистрации
        /// </summary>
        public virtual AdditionalRegistratorData AdditionalData { get { return null; } }
        /// <summary>
        /// Информация о регистрации
        /// </summary>
        /// <returns>Строка типа Название;Группа</returns>
        public virtual LasInfoCollection GetRecordInfo() { return null; }
        /// <summary>
        /// Контрол управления усилением
        /// </summary>
        public virtual Brideno.Registrators.Forms.GainControl GetGainControl() { return null; }
        /// <summary>
        /// Максимальное значение выхода АН
        /// </summary>
        public virtual float MaxAcValue { get { return 0; } }
        /// <summary>
        /// Текущее значение выхода АН
        /// </summary>
        public virtual decimal CurrentAcGain { get { return 0; } }
        /// <summary>
        /// Поддержка установки напряжения
        /// </summary>
        public virtual bool VoltageControlSuported { get { return true; } }
        /// <summary>
        /// Поддержкаа теста аппаратуры прибора
        /// </summary>
        public virtual bool DeviceTestSuported { get { return true; } }
        /// <summary>
        /// Поддержка ОСИ
        /// </summary>
        public virtual bool OSCSuported { get { return true; } }
        /// <summary>
        /// Поддержка управления прибором
        /// </summary>
        public virtual bool DeviceControlSuported { get { return true; } }
        /// <summary>
        /// Остановка регистрации
        /// </summary>
        /// <param name="param"></param>
        public virtual void OnStopRegistring(object param)
        {
        }
        /// <summary>
        /// Установка напряжения
        /// </summary>
        /// <param name="param"></param>
        public virtual void VoltageSet(object param)
        {
        }
        /// <summary>
        /// Запуск теста аппаратуры прибора
        /// </summary>
        /// <param name="param"></param>
        public virtual void PriborTest(object param)
        {
        }
        public event EventHandler<EventArgs> LastCommandNameChanged;
        /// <summary>
        /// The group key is overwritten if already present, so LastCommands keeps only the latest
        /// command per group; subscribers are notified after the update.
        /// </summary>
        public void SetLastComandName(string group, string cmd)
        {
            _LastCommands[group] = cmd;
            if (LastCommandNameChanged != null)
                LastCommandNameChanged(this, new EventArgs());
        }

        private Dictionary<string, string> _LastCommands = new Dictionary<string, string>();
        public Dictionary<string, string> LastCommands
        {
            get { return _LastCommands; }
            set { _LastCommands = value; }
        }

        public Brideno.Controls.Registrators.DeviceControlControl GetDeviceControl()
        {
            return null;
        }

        public virtual Control GetSidePanelGainPorogControl()
        {
            return null;
        }
        /// <summary>
        /// Обработка events прибора
        /// </summary>
        /// <param name="param">цвет кнопки названия события</param>
        public virtual void DeviceControl(object param)
        {
        }
        private DeviceControlDlg _DeviceControlDlg;
        private Queue _CommandQueue = new Queue();
        /// <summary>
        /// e.Data must hold a RegCommand; any other type makes the cast throw InvalidCastException.
        /// </summary>
        public void OnDevControlCmd(object sender, PriborCommand e)
        {
            SendCommand((RegCommand)e.Data);
        }

        public virtual void OSC(Object param)
        {
        }
        /// <summary>
        /// Действия, выполняемые по окончании измерения
        /// </summary>
        /// <param name="param"></param>
        public virtual void ExchangeComplited(Object param)
        {
        }

        public void OnSendCommand(object sender, RegCmdEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Stores the configuration and marks the instance connected; derived Connect overrides
        /// rely on this to set Connected.
        /// </summary>
        protected void InitConnect(PriborConfig config)
        {
            _Config = config;
            _Connected = true;
        }

        public virtual void Connect(PriborConfig config, object param)
        {
            InitConnect(config);
        }
        /// <summary>
        /// The argument is only checked to be a BackgroundWorker; the handlers are attached to this
        /// instance's BGWoker, which StartExchange later runs. Cancellation and progress reporting
        /// are enabled here so the work handler can report progress and observe
        /// CancellationPending.
        /// </summary>
        public virtual void Exchange(object param)
        {
            BackgroundWorker bgw = param as BackgroundWorker;
            if (bgw == null)
            {
                return;
            }

            BGWoker.DoWork += new DoWorkEventHandler(RegExchange);
            BGWoker.WorkerReportsProgress = true;
            BGWoker.WorkerSupportsCancellation = true;
            BGWoker.ProgressChanged += new ProgressChangedEventHandler(RegExchangeBGWProgressChanged);
            BGWoker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RegExchangeBGW_RunWorkerCompleted);
        }
        /// <summary>
        /// The base implementation forwards the command as is and ignores param.
        /// </summary>
        public virtual void PerformComand(RegCommand command, object param)
        {
            SendCommand(command);
        }

        /// <summary>
        /// Clears the static Current reference whether or not this instance is the one stored
        /// there.
        /// </summary>
        public virtual void Close(Object param)
        {
            _Registrator = null;
        }

        public virtual string RegistratorName { get { return ""; } }

        private bool _SuspendExchange;
        public bool SuspendExchange
        {
            get { return _SuspendExchange; }
            set { _SuspendExchange = value; }
        }

        public virtual string ReceiveStatus { get; set; }

        public event EventHandler<EventArgs> ReceiveStatusChanged;

        private string _StatusText;
        private string _PrevStatusText;

        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        System.Windows.Forms.Timer dataTimer = new System.Windows.Forms.Timer();
        System.Windows.Forms.Timer statusTimer = new System.Windows.Forms.Timer();

        private DateTime _StatusSetTime;

        #region exchange

        protected virtual void OnReceiveStatusTimer(object sender, EventArgs e)
        {

        }
        bool _Canceled;

        /// <summary>
        /// True when either the local flag or the worker's own cancellation request is set;
        /// StartExchange resets the local flag before each run.
        /// </summary>
        protected bool CancellationPending
        {
            get { return _Canceled || BGWoker.CancellationPending; }
        }

        void timer_Tick(object sender, EventArgs e)
        {

        }
        void timer_TickStatus(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only updates the status text; stopping the worker is left to the cancellation flags.
        /// </summary>
        protected void SetCancelationStatus()
        {
            ReceiveStatus = "Остановка регистрации ...";
        }

        protected BackgroundWorker BGWoker = new BackgroundWorker();

        protected int LastDepthReceived;
        protected DoWorkEventArgs DoWorkEventArgs;

        private MMark _Mark;
        private long _FramesReceived;
        private Queue<MMRaisedData> _MMQueue = new Queue<MMRaisedData>();
        private int _ErrorCount;
        private bool _StopRequested;
        private List<DepthHistEntry> _DepthHistory = new List<DepthHistEntry>();
        private List<double> _SpeedHistory = new List<double>();
        private int _SpeedIndex;
        private bool _SpeedReset;
        private double _AverageSpeed;
        private List<SpeedListEntry> _SpeedList = new List<SpeedListEntry>();

        /// <summary>
        /// Exchange must have attached the DoWork handler first, or the worker runs with no work.
        /// Each call adds the status-timer handler again, and RunWorkerAsync throws
        /// InvalidOperationException if the worker is still busy.
        /// </summary>
        public void StartExchange()
        {
            _Canceled = false;
            timer.Tick += new EventHandler(OnReceiveStatusTimer);
            timer.Start();
            BGWoker.RunWorkerAsync();
        }

        /// <summary>
        /// Passes data on with zero lost frames.
        /// </summary>
        protected void SendData(RegData d)
        {
            OnDataReceive(d, 0);
        }

        protected void SendIU(int u, int i)
        {
        }

        protected void SendMessage(string msg)
        {
            OnTextMessage(msg);
        }

        #endregion

        protected virtual void RegExchangeBGWProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        /// <summary>
        /// Runs when the background exchange ends: it notifies counter listeners so the final count
        /// is shown, stops the status timer if it is running, then signals that the receive status
        /// changed.
        /// </summary>
        private void RegExchangeBGW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (CounterChanged != null)
                CounterChanged(this, new EventArgs());

            if (timer.Enabled) timer.Stop();
            if (ReceiveStatusChanged != null)
                ReceiveStatusChanged(this, new EventArgs());
        }

        protected ushort[] PrevDataB;

        #region События
        /// <summary>
        /// Wraps the data in DataReceiveEventArgs with LostFrameCount set, raised only when
        /// DataReceived has subscribers.
        /// </summary>
        protected virtual void OnDataReceive(RegData data, int framesLost)
        {
            if (DataReceived != null)
                DataReceived(this, new DataReceiveEventArgs(data) { LostFrameCount = framesLost });
        }
        #endregion

        /// <summary>
        /// Clears the speed list, speed history and depth history but leaves the stored average, so
        /// GetAverageSpeed keeps returning the last average until new history arrives.
        /// </summary>
        protected void ResetSpeed()
        {
            _SpeedList.Clear();
            _SpeedHistory.Clear();
            _DepthHistory.Clear();
        }

        #region Скорость записи

        /// <summary>
        /// Returns the mean of _SpeedHistory when it has entries, otherwise the previously cached
        /// average (0 before any history); the result is cached for the next empty case.
        /// </summary>
        private double GetAverageSpeed()
        {
            double d;
            if (_SpeedHistory.Count > 0)
                d = _SpeedHistory.Average();
            else
                d = _AverageSpeed;
            _AverageSpeed = d;
            return d;
        }
        #endregion

        /// <summary>
        /// A timestamped depth sample used for speed history.
        /// </summary>
        public class DepthHistEntry
        {
            /// <summary>
            /// Static, so one buffer size applies to every entry and every registrator.
            /// </summary>
            public static int HistBufferSize = 20;
            public double Depth;
            public long Time;

            public DepthHistEntry(long time, double depth)
            {
                Time = time;
                Depth = depth;
            }

            /// <summary>
            /// Formats as time, a space, then depth, e.g. "1200 35.5".
            /// </summary>
            public override string ToString()
            {
                return Time.ToString() + " " + Depth.ToString();
            }
        }

        /// <summary>
        /// Pairs a computed speed with the moment it was recorded.
        /// </summary>
        public struct SpeedListEntry
        {
            public double Speed { get; set; }
            public DateTime Time { get; set; }
        }
    }
}
