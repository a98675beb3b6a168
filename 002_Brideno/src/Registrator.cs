/*
 * Base class for drivers of a downhole recorder. A concrete subclass connects (Connect then
 * InitConnect, which starts the timers, opens a log and loads the user device settings), then runs
 * StartExchange. Its Exchange override, on the BackgroundWorker thread, hands frames to SendData.
 * SendData splits frames or lets empty ones through, and puts them into exchangeBufferQueue and
 * mmQueue, each locked while in use. Every 100 ms the buffer timer runs ProcessBuffer, which
 * empties both queues. It counts depth skips, runs plugins and speed smoothing, applies the Nabeg
 * correction and raises the MM and data events. Close stops the timers, cancels and waits for the
 * worker, then saves settings. The static Current points at the active recorder, which
 * SendRegComand and SendParam use.
 */
namespace Brideno;

#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

#endregion

/// <summary>
/// Subclasses supply Connect, Exchange and PerformComand overrides, and call SendData, SendMessage,
/// SendIU or ChangeCounter from the exchange thread. Everything else in the pipeline lives here.
/// </summary>
public abstract class Registrator
{
    public static bool IgnoreAllMessageWindows;
    protected bool _DepthEntried;
    /// <summary>
    /// Backing field of Current. It is shared by every instance, so there is one active recorder
    /// per process.
    /// </summary>
    private static Registrator current;
    public UserDeviceSettings UserDeviceSettings;
    /// <summary>
    /// Name of the most recent command routed through OnDevControlCmd.
    /// </summary>
    public string LastDeviceCommand = "";
    private LogRecorder logRecorder;

    private int m_DataReceiveInterval = 20;

    protected bool _Connected;

    private PriborConfig m_CurrentConfig;
    private string m_PriborName = "";

    private int m_CurrentCouner;
    private bool m_ImitationMode;
    private bool m_MMCorrectionEnabled = true;
    private decimal m_SkIn1M = 100;
    private int m_CmBetweenMM = 1000;
    private bool suspendExchange;
    private string m_ReceiveStatus = "";
    protected bool ExcangeThreadReading;

    /// <summary>
    /// Static, so frames from GetRamdomRegData keep counting upward across every call and instance.
    /// </summary>
    private static int FakeCounter;
    private static int currentRegTypeCode;
    private static EventHandler<RegCmdEventArgs> GlobalRegComand_;
    private IRegistratorUI RegistratorUIHelper_;
    private int currentSpecAcumTime;
    /// <summary>
    /// Empty-frame timer from System.Threading, firing every 200 ms to set sendEmptyFrame again.
    /// The 100 ms drain timer and the 3 s status timer are owned by the UI helper instead.
    /// </summary>
    private Timer BufferTimer;
    private EventHandler<EventArgs> Closed_;
    /// <summary>
    /// Maps a command group to the name of the last command sent in that group.
    /// </summary>
    private Dictionary<string, string> lastCommands = new Dictionary<string, string>();
    private EventHandler<EventArgs> ActivateWindow_;
    private EventHandler<EventArgs> ReceiveStatusChanged_;
    private List<RegEvent> eventsCollection = new List<RegEvent>();
    private EventHandler<EventArgs> lastCommandChanged;
    private Dictionary<string, decimal> m_DeviceCommandValues = new Dictionary<string, decimal>();
    private EventHandler<EventArgs> CounterChanged_;
    private EventHandler<EventArgs> UIChanged_;
    /// <summary>
    /// Starts as an empty array, so the plugin loops in ProcessBuffer and OnDataReceive run zero
    /// times until plugins are assigned.
    /// </summary>
    private IRegPluginBase[] m_Plugins = new IRegPluginBase[0];
    private EventHandler<TextMessageEventArgs> TextMessage_;
    /// <summary>
    /// The status texts ReceiveStatus switches between: the first is set on the 3 s timeout, the
    /// second after a drained batch holding new data.
    /// </summary>
    private string noResponseStatus = "Устройство не отвечает...";
    private string dataReceivedStatus = "Данные поступают";

    /// <summary>
    /// Non-generic queue of RegData, always locked on its SyncRoot. SendData fills it from the
    /// exchange thread and ProcessBuffer empties it from the buffer timer.
    /// </summary>
    private readonly Queue exchangeBufferQueue = new Queue();
    private EventHandler<EventArgs> MMRaised_;
    private EventHandler<EventArgs> Disconnected_;
    private EventHandler<TextMessageEventArgs> NewEvent_;
    private EventHandler<DataReceiveEventArgs> DataReceived_;
    private EventHandler<DataReceiveEventArgs> TestDataReceived_;
    protected BackgroundWorker BGWoker;

    /// <summary>
    /// Starts true, so the first empty frame goes through at once. After that, at most one empty
    /// frame per 200 ms tick reaches the queue in the unsplit path.
    /// </summary>
    private bool sendEmptyFrame = true;
    /// <summary>
    /// Raw DepthCM of the last frame with new data, taken before the Nabeg correction.
    /// ProcessBuffer compares each new frame with it to spot skips.
    /// </summary>
    protected int? PrevDepth;
    private static EventHandler<EventArgs> MMRaisedGlobal_;
    private int recordStepCm = 10;

    private int skipSKCount;
    /// <summary>
    /// DepthCM of the last drained frame after any Nabeg correction.
    /// </summary>
    protected int LastDepthReceived;
    protected DoWorkEventArgs DoWorkEventArgs;
    /// <summary>
    /// Copy of the DataB of the last new-data frame in the unsplit path. Empty frames get a copy of
    /// it so consumers see the previous values rather than an empty array.
    /// </summary>
    protected ushort[] PrevDataB;

    /// <summary>
    /// Mark seen on an empty frame, held until the next frame with new data (or the next empty
    /// frame let through) can carry it.
    /// </summary>
    private MMark frameMMark;
    /// <summary>
    /// Corrected depth of the last drained frame whose mark had MMPresent. Every later frame gets
    /// it as LastMMDepth.
    /// </summary>
    private long prevMmDepth;


    /// <summary>
    /// Marks queued by SendData and raised as events by ProcessBuffer. The queue is locked on
    /// itself.
    /// </summary>
    private Queue<MMRaisedData> mmQueue = new Queue<MMRaisedData>();
    /// <summary>
    /// prevFrameDepth and firstFrame give the start depth for interpolating split parts. The first
    /// frame starts and ends at its own depth.
    /// </summary>
    private int prevFrameDepth;
    private bool firstFrame = true;
    private RegData _LastReceivedDataFrame;
    /// <summary>
    /// Sliding window of (ticks, metres) samples for CalcSpeed, trimmed to
    /// DepthHistEntry.HistBufferSize after each speed computation.
    /// </summary>
    private List<DepthHistEntry> DepthHist = new List<DepthHistEntry>();
    /// <summary>
    /// The last SpeedFilterLength raw speeds. CalcSpeed reports their mean.
    /// </summary>
    private List<double> speedHist = new List<double>();
    private int SpeedFilterLength = 3;
    /// <summary>
    /// Set by ResetSpeed. The next CalcSpeed call then reports oldSpeed without recording a sample,
    /// and clears the flag.
    /// </summary>
    private bool ResetSpeedHist;
    private double oldSpeed;
    /// <summary>
    /// Time-stamped smoothed speeds used to delay the reported speed by
    /// Reg3Config.Instance.SpeedDelayTime seconds.
    /// </summary>
    private List<SpeedListEntry> tempSpeedList = new List<SpeedListEntry>();
    /// <summary>
    /// Must be assigned before InitConnect or Close. The timer start and stop calls, and the timer
    /// restart at the end of ProcessBuffer, use it without a null check.
    /// </summary>
    public IRegistratorUI RegistratorUIHelper
    {
        get => RegistratorUIHelper_;
        set
        {
            RegistratorUIHelper_ = value;
        }
    }
    /// <summary>
    /// Static event whose add and remove use a compare-exchange loop. The delegate is combined from
    /// a snapshot, and Interlocked.CompareExchange swaps it in only if the field still holds that
    /// snapshot; otherwise the loop retries with the newer value. So concurrent subscribers on
    /// different threads never lose each other's handlers. The instance events below use the same
    /// pattern.
    /// </summary>
    public static event EventHandler<RegCmdEventArgs> GlobalRegComand
    {
        add
        {
            EventHandler<RegCmdEventArgs> handler = GlobalRegComand_;
            EventHandler<RegCmdEventArgs> previous;
            do
            {
                previous = handler;
                var combined = (EventHandler<RegCmdEventArgs>)Delegate.Combine(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref GlobalRegComand_, combined, previous);
            } while (handler != previous);
        }
        remove
        {
            EventHandler<RegCmdEventArgs> handler = GlobalRegComand_;
            EventHandler<RegCmdEventArgs> previous;
            do
            {
                previous = handler;
                var removed = (EventHandler<RegCmdEventArgs>)Delegate.Remove(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref GlobalRegComand_, removed, previous);
            } while (handler != previous);
        }
    }

    public static bool SendRegComand(RegCommand cmd) => SendRegComand(cmd, null);

    /// <summary>
    /// Does nothing and returns false unless Current exists and is connected. A DeviceControl
    /// command carrying a PriborCommand goes through OnDevControlCmd, which also records it as the
    /// last command of its group; any other command goes straight to PerformComand. Either way
    /// GlobalRegComand is raised afterwards, with the caller's sender. True means the command was
    /// dispatched, not that the device accepted it.
    /// </summary>
    public static bool SendRegComand(RegCommand cmd, object sender)
    {
        if (!CurrentConnected)
        {
            return false;
        }

        if (cmd.CommandType == RegCommandType.DeviceControl && cmd.Param is PriborCommand)
        {
            Current.OnDevControlCmd(sender, cmd.Param as PriborCommand);
        }
        else
        {
            Current.PerformComand(cmd, null);
        }

        GlobalRegComand_?.Invoke(sender, new RegCmdEventArgs(cmd));
        return true;
    }
    public static int CurrentRegTypeCode { get => currentRegTypeCode; set => currentRegTypeCode = value; }

    /// <summary>
    /// False when no recorder is current, as well as when the current one is disconnected.
    /// </summary>
    public static bool CurrentConnected => Current != null && Current.Connected;

    /// <summary>
    /// Builds a Param command holding [v3Cmd, GekCmd, gekAdr], in that order, which differs from
    /// the parameter order. Unlike SendRegComand it does not raise GlobalRegComand, and it silently
    /// returns when nothing is connected.
    /// </summary>
    public static void SendParam(decimal v3Cmd, decimal gekAdr, decimal GekCmd)
    {
        if (!CurrentConnected)
        {
            return;
        }

        var cmd = new RegCommand(RegCommandType.Param, new decimal[] { v3Cmd, GekCmd, gekAdr });
        Current.PerformComand(cmd, null);
    }


    #region Input Events

    /// <summary>
    /// Three timers drive the pipeline: a 100 ms drain into ProcessBuffer, a 200 ms re-arm of empty
    /// frames, and a 3000 ms timeout that shows the no-response status. ProcessBuffer restarts the
    /// last one after every batch with new data, so the status flips only after 3 s without new
    /// data.
    /// </summary>
    private void StartExchangeTimers()
    {
        RegistratorUIHelper.StartBufferTimer(100, OnBufferTimer);
        BufferTimer = new Timer(OnEmptyFrameTimer, null, 200, 200);
        RegistratorUIHelper.StartReceiveStatusTimer(3000, OnReceiveStatusTimeout);
    }

    /// <summary>
    /// Called by Close even when already disconnected, so the timers stop in every case.
    /// BufferTimer stays non-null after disposal.
    /// </summary>
    private void StopExchangeTimers()
    {
        if (BufferTimer != null)
        {
            BufferTimer.Dispose();
        }

        RegistratorUIHelper.StopTimers();
    }

    private void OnBufferTimer()
    {
        ProcessBuffer(this, EventArgs.Empty);
    }

    /// <summary>
    /// Runs on a thread-pool thread. It only sets a flag, which SendData reads on the exchange
    /// thread.
    /// </summary>
    private void OnEmptyFrameTimer(object state)
    {
        sendEmptyFrame = true;
    }

    private void OnReceiveStatusTimeout()
    {
        ReceiveStatus = noResponseStatus;
    }

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// DoWork runs Exchange on the worker thread. Progress reports are handled by
    /// RegExchangeBGWProgressChanged, and completion by BGWoker_RunWorkerCompleted, which calls
    /// ExchangeComplited and then raises Disconnected. Progress reporting must stay enabled because
    /// SendIU, SendMessage and ChangeCounter all use ReportProgress.
    /// </summary>
    public Registrator()
    {
        BGWoker = new BackgroundWorker
        {
            WorkerReportsProgress = true,
            WorkerSupportsCancellation = true
        };

        BGWoker.DoWork += BGWoker_DoWork;
        BGWoker.ProgressChanged += RegExchangeBGWProgressChanged;
        BGWoker.RunWorkerCompleted += BGWoker_RunWorkerCompleted;
    }

    #endregion

    #region Public Events

    /// <summary>
    /// Raised from ProcessBuffer once per queued mark. The sender is the MMRaisedData (mark and
    /// depth), not the recorder.
    /// </summary>
    public event EventHandler<EventArgs> MMRaised
    {
        add
        {
            EventHandler<EventArgs> handler = MMRaised_;
            EventHandler<EventArgs> previous;
            do
            {
                previous = handler;
                var combined = (EventHandler<EventArgs>)Delegate.Combine(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref MMRaised_, combined, previous);
            } while (handler != previous);
        }
        remove
        {
            EventHandler<EventArgs> handler = MMRaised_;
            EventHandler<EventArgs> previous;
            do
            {
                previous = handler;
                var removed = (EventHandler<EventArgs>)Delegate.Remove(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref MMRaised_, removed, previous);
            } while (handler != previous);
        }
    }

    /// <summary>
    /// Static counterpart of MMRaised, raised right after it for each mark from any recorder
    /// instance.
    /// </summary>
    public static event EventHandler<EventArgs> MMRaisedGlobal
    {
        add
        {
            EventHandler<EventArgs> handler = MMRaisedGlobal_;
            EventHandler<EventArgs> previous;
            do
            {
                previous = handler;
                var combined = (EventHandler<EventArgs>)Delegate.Combine(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref MMRaisedGlobal_, combined, previous);
            } while (handler != previous);
        }
        remove
        {
            EventHandler<EventArgs> handler = MMRaisedGlobal_;
            EventHandler<EventArgs> previous;
            do
            {
                previous = handler;
                var removed = (EventHandler<EventArgs>)Delegate.Remove(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref MMRaisedGlobal_, removed, previous);
            } while (handler != previous);
        }
    }

    /// <summary>
    /// Raised when the exchange thread calls SendIU. The sender is the RegUI value and the args are
    /// null.
    /// </summary>
    public event EventHandler<EventArgs> UIChanged
    {
        add
        {
            EventHandler<EventArgs> handler = UIChanged_;
            EventHandler<EventArgs> previous;
            do
            {
                previous = handler;
                var combined = (EventHandler<EventArgs>)Delegate.Combine(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref UIChanged_, combined, previous);
            } while (handler != previous);
        }
        remove
        {
            EventHandler<EventArgs> handler = UIChanged_;
            EventHandler<EventArgs> previous;
            do
            {
                previous = handler;
                var removed = (EventHandler<EventArgs>)Delegate.Remove(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref UIChanged_, removed, previous);
            } while (handler != previous);
        }
    }

    public event EventHandler<TextMessageEventArgs> TextMessage
    {
        add
        {
            EventHandler<TextMessageEventArgs> handler = TextMessage_;
            EventHandler<TextMessageEventArgs> previous;
            do
            {
                previous = handler;
                var combined = (EventHandler<TextMessageEventArgs>)Delegate.Combine(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref TextMessage_, combined, previous);
            } while (handler != previous);
        }
        remove
        {
            EventHandler<TextMessageEventArgs> handler = TextMessage_;
            EventHandler<TextMessageEventArgs> previous;
            do
            {
                previous = handler;
                var removed = (EventHandler<TextMessageEventArgs>)Delegate.Remove(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref TextMessage_, removed, previous);
            } while (handler != previous);
        }
    }

    public event EventHandler<TextMessageEventArgs> NewEvent
    {
        add
        {
            EventHandler<TextMessageEventArgs> handler = NewEvent_;
            EventHandler<TextMessageEventArgs> previous;
            do
            {
                previous = handler;
                var combined = (EventHandler<TextMessageEventArgs>)Delegate.Combine(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref NewEvent_, combined, previous);
            } while (handler != previous);
        }
        remove
        {
            EventHandler<TextMessageEventArgs> handler = NewEvent_;
            EventHandler<TextMessageEventArgs> previous;
            do
            {
                previous = handler;
                var removed = (EventHandler<TextMessageEventArgs>)Delegate.Remove(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref NewEvent_, removed, previous);
            } while (handler != previous);
        }
    }

    /// <summary>
    /// Carries either the frames a plugin extracted or the frame itself; see OnDataReceive.
    /// </summary>
    public event EventHandler<DataReceiveEventArgs> DataReceived
    {
        add
        {
            EventHandler<DataReceiveEventArgs> handler = DataReceived_;
            EventHandler<DataReceiveEventArgs> previous;
            do
            {
                previous = handler;
                var combined = (EventHandler<DataReceiveEventArgs>)Delegate.Combine(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref DataReceived_, combined, previous);
            } while (handler != previous);
        }
        remove
        {
            EventHandler<DataReceiveEventArgs> handler = DataReceived_;
            EventHandler<DataReceiveEventArgs> previous;
            do
            {
                previous = handler;
                var removed = (EventHandler<DataReceiveEventArgs>)Delegate.Remove(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref DataReceived_, removed, previous);
            } while (handler != previous);
        }
    }

    /// <summary>
    /// Gets a Clone of every frame passed to OnDataReceive, before any plugin extraction, so
    /// handlers can't alter what DataReceived delivers.
    /// </summary>
    public event EventHandler<DataReceiveEventArgs> TestDataReceived
    {
        add
        {
            EventHandler<DataReceiveEventArgs> handler = TestDataReceived_;
            EventHandler<DataReceiveEventArgs> previous;
            do
            {
                previous = handler;
                var combined = (EventHandler<DataReceiveEventArgs>)Delegate.Combine(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref TestDataReceived_, combined, previous);
            } while (handler != previous);
        }
        remove
        {
            EventHandler<DataReceiveEventArgs> handler = TestDataReceived_;
            EventHandler<DataReceiveEventArgs> previous;
            do
            {
                previous = handler;
                var removed = (EventHandler<DataReceiveEventArgs>)Delegate.Remove(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref TestDataReceived_, removed, previous);
            } while (handler != previous);
        }
    }

    public event EventHandler<EventArgs> Disconnected
    {
        add
        {
            EventHandler<EventArgs> handler = Disconnected_;
            EventHandler<EventArgs> previous;
            do
            {
                previous = handler;
                var combined = (EventHandler<EventArgs>)Delegate.Combine(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref Disconnected_, combined, previous);
            } while (handler != previous);
        }
        remove
        {
            EventHandler<EventArgs> handler = Disconnected_;
            EventHandler<EventArgs> previous;
            do
            {
                previous = handler;
                var removed = (EventHandler<EventArgs>)Delegate.Remove(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref Disconnected_, removed, previous);
            } while (handler != previous);
        }
    }

    public event EventHandler<EventArgs> ActivateWindow
    {
        add
        {
            EventHandler<EventArgs> handler = ActivateWindow_;
            EventHandler<EventArgs> previous;
            do
            {
                previous = handler;
                var combined = (EventHandler<EventArgs>)Delegate.Combine(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref ActivateWindow_, combined, previous);
            } while (handler != previous);
        }
        remove
        {
            EventHandler<EventArgs> handler = ActivateWindow_;
            EventHandler<EventArgs> previous;
            do
            {
                previous = handler;
                var removed = (EventHandler<EventArgs>)Delegate.Remove(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref ActivateWindow_, removed, previous);
            } while (handler != previous);
        }
    }

    public event EventHandler<EventArgs> CounterChanged
    {
        add
        {
            EventHandler<EventArgs> handler = CounterChanged_;
            EventHandler<EventArgs> previous;
            do
            {
                previous = handler;
                var combined = (EventHandler<EventArgs>)Delegate.Combine(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref CounterChanged_, combined, previous);
            } while (handler != previous);
        }
        remove
        {
            EventHandler<EventArgs> handler = CounterChanged_;
            EventHandler<EventArgs> previous;
            do
            {
                previous = handler;
                var removed = (EventHandler<EventArgs>)Delegate.Remove(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref CounterChanged_, removed, previous);
            } while (handler != previous);
        }
    }

    public List<RegEvent> EventsCollection { get => eventsCollection; set => eventsCollection = value; }

    protected void AddEvent(string msg)
    {
        AddEvent(msg, NotifyIconType.Info);
    }

    /// <summary>
    /// Recreates the list if EventsCollection was set to null, records the message and raises
    /// NewEvent. It does not raise TextMessage or write to the log.
    /// </summary>
    protected void AddEvent(string msg, NotifyIconType icon)
    {
        if (EventsCollection == null)
        {
            EventsCollection = new List<RegEvent>();
        }

        var m = new TextMessageEventArgs(RegistratorName, msg, icon);
        EventsCollection.Add(new RegEvent(m.Message, m.Icon));
        NewEvent_?.Invoke(this, m);
    }

    /// <summary>
    /// Raises TextMessage, then records the message through AddEvent (raising NewEvent too), then
    /// writes it to the log. The log write is skipped outside the span between InitConnect and
    /// Close.
    /// </summary>
    protected void OnTextMessage(string msg, NotifyIconType icon)
    {
        var m = new TextMessageEventArgs(RegistratorName, msg, icon);
        TextMessage_?.Invoke(this, m);
        AddEvent(m.Message, m.Icon);
        AddLogText(msg);
    }

    protected void AddLogText(string msg)
    {
        if (logRecorder != null)
        {
            logRecorder.Write(msg);
        }
    }

    protected internal void OnTextMessage(string msg)
    {
        OnTextMessage(msg, NotifyIconType.Info);
    }

    /// <summary>
    /// Passes null as the event args, unlike the worker-completion path, which passes
    /// EventArgs.Empty, so Disconnected handlers must accept both.
    /// </summary>
    protected void SendDisconnected()
    {
        if (Disconnected_ != null)
        {
            Disconnected_(this, null);
        }
    }

    /// <summary>
    /// Goes through ReportProgress so that CounterChanged is raised on the worker's progress
    /// context rather than the caller's thread. The int user state is caught by the first branch of
    /// RegExchangeBGWProgressChanged.
    /// </summary>
    public void ChangeCounter(int c)
    {
        if (BGWoker == null)
        {
            return;
        }

        BGWoker.ReportProgress(c, c);
    }

    /// <summary>
    /// Stored in the shared Reg3Config, which is saved to disk on every assignment.
    /// </summary>
    public bool DepthReverse
    {
        get => Reg3Config.Instance.DepthReverse;
        set
        {
            Reg3Config.Instance.DepthReverse = value;
            Reg3Config.Save();
        }
    }

    public Dictionary<string, decimal> DeviceCommandValues { get => m_DeviceCommandValues; set => m_DeviceCommandValues = value; }

    public int CurrentSpecAcumTime { get => currentSpecAcumTime; set => currentSpecAcumTime = value; }

    public IRegPluginBase[] Plugins { get => m_Plugins; set => m_Plugins = value; }

    public bool DepthEntried { get => _DepthEntried; set => _DepthEntried = value; }
    /// <summary>
    /// Switching to a different recorder starts Close on the previous one if it is still connected;
    /// that Close is not awaited. Assigning the same instance, or null while nothing is connected,
    /// only stores the value.
    /// </summary>
    public static Registrator Current
    {
        get => current;
        set
        {
            if (current != null && value != current && current.Connected)
            {
                current.Close(null);
            }

            current = value;
        }
    }

    public int DataReceiveInterval { get => m_DataReceiveInterval; set => m_DataReceiveInterval = value; }

    /// <summary>
    /// Read-only here. Subclasses and Close change _Connected directly.
    /// </summary>
    public bool Connected => _Connected;

    public PriborConfig CurrentConfig { get => m_CurrentConfig; set => m_CurrentConfig = value; }

    public string PriborName { get => m_PriborName; set => m_PriborName = value; }

    public int CurrentCouner { get => m_CurrentCouner; set => m_CurrentCouner = value; }

    public bool ImitationMode { get => m_ImitationMode; set => m_ImitationMode = value; }

    public virtual bool MMCorrectionEnabled { get => m_MMCorrectionEnabled; set => m_MMCorrectionEnabled = value; }

    /// <summary>
    /// Lets a subclass disable the Nabeg correction in ProcessBuffer whatever MMCorrectionEnabled
    /// says.
    /// </summary>
    protected virtual bool SupportMMCorrection => true;

    /// <summary>
    /// The tool's power supply control the host builds for this recorder (PSUController.GetPSUControllter).
    /// </summary>
    public Registrators.PSUController PSUController { get; set; }

    public decimal SkIn1M { get => m_SkIn1M; set => m_SkIn1M = value; }

    public int CmBetweenMM { get => m_CmBetweenMM; set => m_CmBetweenMM = value; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Polls every 20 ms for at most maxTime/20 rounds: with the default 2000 that is 100 rounds,
    /// about 2 s. It returns quietly whether or not the exchange thread stopped reading, and a
    /// maxTime under 20 means no wait at all.
    /// </summary>
    public void WaitExcangeTreadPause(int maxTime = 2000)
    {
        var timeout = 0;
        while (timeout < maxTime / 20 && ExcangeThreadReading)
        {
            Thread.Sleep(20);
            timeout++;
        }
    }

    public virtual string GetTypeName() => "";

    public virtual string GetSN() => "";

    /// <summary>
    /// The base ignores saveDepth. Changing the scale clears the speed history so that old and new
    /// depth samples are not mixed.
    /// </summary>
    public virtual void SetSkIn1M(decimal sk, bool saveDepth)
    {
        SkIn1M = sk;
        ResetSpeed();
    }

    /// <summary>
    /// Produces a frame with random DataB values in 0..511 and 16 DataA values in 0..31, marked as
    /// carrying new data. The counter comes from the static FakeCounter.
    /// </summary>
    public static RegData GetRamdomRegData(int dataBCount)
    {
        var rand = new Random();
        var dataB = new ushort[dataBCount];

        for (var i = 0; i < dataB.Length; i++)
        {
            dataB[i] = (ushort)rand.Next(512);
        }

        var dataA = new ushort[16];

        for (var i = 0; i < dataA.Length; i++)
        {
            dataA[i] = (ushort)rand.Next(32);
        }

        var res = new RegData(dataA, dataB)
        {
            HasData = true,
            HasNewData = true,
            Counter = FakeCounter++
        };

        return res;
    }

    /// <summary>
    /// Returns "file: date time;" using the file's last-write time in the current culture's short
    /// formats, or an empty string when the file does not exist.
    /// </summary>
    protected string GetDriverDescription(string driverName)
    {
        if (!File.Exists(driverName))
        {
            return "";
        }

        var fi = new FileInfo(driverName);
        var tw = fi.LastWriteTime;
        return Path.GetFileName(driverName) + @": " + tw.ToShortDateString() + @" " + tw.ToShortTimeString() + @";";
    }

    public virtual bool StopOnOSC => true;

    #endregion

    #region Virtual methods

    public virtual async Task ReloadDriver()
    {
    }

    public virtual bool AllowDisconnect()
    {
        return true;
    }

    /// <summary>
    /// Sends each command flagged PerfortCmdOnStart, pausing 200 ms and pumping UI messages before
    /// each. They go through SendRegComand, so nothing is sent while not connected, each counts as
    /// the last command of its group, and GlobalRegComand fires. The calling thread is blocked for
    /// 200 ms per command.
    /// </summary>
    public virtual void OnStartRegistration()
    {
        foreach (var cmd in GetCommands().Where(c => c.PerfortCmdOnStart))
        {
            Thread.Sleep(200);

            RegistratorUIHelper?.DoEvents();
            SendRegComand(new RegCommand(RegCommandType.DeviceControl)
            {
                Param = cmd
            }, null);
        }
    }

    public virtual PriborCommand[] GetCommands()
    {
        return new PriborCommand[0];
    }

    public virtual bool DepthSetAtStart => true;

    public virtual void STI()
    {
    }

    public virtual AdditionalRegistratorData AdditionalData => new AdditionalRegistratorData();

    public virtual LasInfoCollection GetRecordInfo()
    {
        return new LasInfoCollection();
    }

    public virtual object GetGainControl()
    {
        return null;
    }

    public virtual float MaxAcValue => 8192f;

    public virtual decimal CurrentAcGain => decimal.Zero;

    public virtual bool VoltageControlSuported => false;

    public virtual bool DeviceTestSuported => true;

    public virtual bool OSCSuported => false;

    public virtual bool DeviceControlSuported => true;

    public virtual void OnStopRegistring(object param)
    {
    }

    public virtual void VoltageSet(object param)
    {
    }

    public virtual void PriborTest(object param)
    {
    }

    public event EventHandler<EventArgs> LastCommandNameChanged
    {
        add => lastCommandChanged += value;
        remove => lastCommandChanged -= value;
    }

    /// <summary>
    /// Adds or overwrites the entry for the group, then raises LastCommandNameChanged even if the
    /// name is unchanged.
    /// </summary>
    public void SetLastComandName(string group, string cmd)
    {
        if (lastCommands.ContainsKey(group))
        {
            lastCommands[group] = cmd;
        }
        else
        {
            lastCommands.Add(group, cmd);
        }

        lastCommandChanged?.Invoke(this, EventArgs.Empty);
    }

    public Dictionary<string, string> LastCommands { get => lastCommands; set => lastCommands = value; }

    public virtual PriborCommandCollecton GetCommandsCollection()
    {
        return new PriborCommandCollecton();
    }

    public void CloseDeviceControl()
    {
        if (RegistratorUIHelper == null)
        {
            return;
        }

        RegistratorUIHelper.CloseDeviceControl();
    }

    public virtual void DeviceControl(object param)
    {
        if (RegistratorUIHelper == null)
        {
            return;
        }

        RegistratorUIHelper.ShowDeviceControlDlg();
    }

    /// <summary>
    /// Records the command as its group's last and as LastDeviceCommand, and raises
    /// LastCommandNameChanged before the command is performed. Handlers therefore see the new name
    /// even if PerformComand then fails.
    /// </summary>
    public void OnDevControlCmd(object sender, PriborCommand e)
    {
        var regCmd = new RegCommand(e);
        if (LastCommands.ContainsKey(e.Group))
        {
            LastCommands[e.Group] = e.CommandName;
        }
        else
        {
            LastCommands.Add(e.Group, e.CommandName);
        }

        LastDeviceCommand = e.CommandName;
        lastCommandChanged?.Invoke(this, EventArgs.Empty);

        PerformComand(regCmd, null);
    }

    public virtual async Task OSC(object param)
    {
    }

    /// <summary>
    /// Reached from worker completion, with the completion args as param. Error details are
    /// appended only when those args carry an Error, and then Close runs (not awaited). Because
    /// Close already cleared _Connected when it cancelled the worker, this nested Close returns
    /// right after stopping the timers.
    /// </summary>
    public virtual void ExchangeComplited(object param)
    {
        string retVal = "Фоновый поток завершил работу";
        if (param is RunWorkerCompletedEventArgs e && e.Error != null)
        {
            retVal = retVal + ". Внимание! Ошибка связи с устройством: " + e.Error.Message;
        }

        OnTextMessage(retVal);

        Close(null);
    }

    public void OnSendCommand(object sender, RegCmdEventArgs e)
    {
        PerformComand(e.Command, null);
    }

    /// <summary>
    /// Order matters: the timers start first, then a new log file named by the current date string
    /// replaces any open one, under DriverSettings beside the application. Then the user settings
    /// for config.Name are loaded. A settings file that fails to parse is ignored, and defaults
    /// filled from config are used only when no settings object exists yet. Settings kept from an
    /// earlier connection therefore survive a missing or unreadable file.
    /// </summary>
    protected void InitConnect(PriborConfig config)
    {
        string dir;
        string fileName;
        string userSettingsFile;

        StartExchangeTimers();
        dir = Path.GetDirectoryName(RegPaths.App) + @"\DriverSettings\";
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        fileName = dir + StringExtentions.GetDateString(true) + @".log";

        if (logRecorder != null)
        {
            logRecorder.Close();
        }

        logRecorder = new LogRecorder(fileName);

        #region Device Setting

        if (!Directory.Exists(RegPaths.UserDeviceSettingsPath))
        {
            Directory.CreateDirectory(RegPaths.UserDeviceSettingsPath);
        }

        userSettingsFile = RegPaths.UserDeviceSettingsPath + config.Name + @".xml";
        if (File.Exists(userSettingsFile))
        {
            try
            {
                UserDeviceSettings = XmlSerrializedObject.FromFile<UserDeviceSettings>(userSettingsFile);
            }
            catch
            {
            }
        }

        if (UserDeviceSettings == null)
        {
            UserDeviceSettings = new UserDeviceSettings();
            config.FillUserSettings(UserDeviceSettings);
            // Only the default settings get FileName set here. Loaded settings keep whatever
            // FileName they were saved with, and Close saves only when that is non-empty.
            UserDeviceSettings.FileName = userSettingsFile;
        }

        #endregion
    }

    /// <summary>
    /// The base only prepares timers, log and settings. It neither sets _Connected nor starts the
    /// exchange worker.
    /// </summary>
    public virtual async Task Connect(PriborConfig config, object param)
    {
        InitConnect(config);
    }

    public virtual void Exchange(object param)
    {
    }

    public void PerformComand(RegCommand command) => PerformComand(command, null);

    /// <summary>
    /// Runs the command on the caller's thread; the recorders' command paths answer their events there.
    /// </summary>
    public System.Threading.Tasks.Task PerformComandAsync(RegCommand command)
    {
        PerformComand(command, null);
        return System.Threading.Tasks.Task.CompletedTask;
    }

    /// <summary>
    /// The base only notes that a depth was entered, for Depth and DepthByMM commands. Overrides
    /// that call it keep DepthEntried in step.
    /// </summary>
    public virtual void PerformComand(RegCommand command, object param)
    {
        if (command.CommandType == RegCommandType.Depth || command.CommandType == RegCommandType.DepthByMM)
        {
            _DepthEntried = true;
        }
    }

    public event EventHandler<EventArgs> Closed
    {
        add => Closed_ += value;
        remove => Closed_ -= value;
    }

    /// <summary>
    /// Отключение от регистратора и прибора
    /// </summary>
    public virtual async Task Close(object param)
    {
        try
        {
            StopExchangeTimers();
            if (!_Connected)
            {
                return;
            }

            _Connected = false;

            CloseDeviceControl();

            BGWoker.CancelAsync();
            Thread.Sleep(50);

            RegistratorUIHelper?.DoEvents();

            for (var i = 0; BGWoker.IsBusy; i++)
            {
                if (i > 6)
                {
                    BGWoker.Dispose();
                    throw new RegistratorException("Завершить фоновый поток не удалось");
                }

                RegistratorUIHelper?.DoEvents();
                Thread.Sleep(300);
            }

            exchangeBufferQueue.Clear();

            if (logRecorder != null)
            {
                logRecorder.Close();
            }

            logRecorder = null;

            if (UserDeviceSettings != null)
            {
                if (UserDeviceSettings.FileName != null)
                {
                    if (UserDeviceSettings.FileName.Length > 0)
                    {
                        UserDeviceSettings.Save(UserDeviceSettings.FileName);
                    }
                }
            }

            if (CurrentConfig != null)
            {
                if (File.Exists(CurrentConfig.FileName))
                {
                    CurrentConfig.Save();
                }
            }

            Closed_?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception ex)
        {
            throw new RegistratorException("Не удалось отключиться от регистратора/прибора: " + ex.Message, ex);
        }
    }

    #endregion

    #region Properties

    public virtual string RegistratorName => "Регистратор скважинный";

    public bool SuspendExchange { get => suspendExchange; set => suspendExchange = value; }

    /// <summary>
    /// The value is stored on every change. ReceiveStatusChanged fires only while connected and
    /// subscribed, so a status set after disconnecting changes silently.
    /// </summary>
    public virtual string ReceiveStatus
    {
        get => m_ReceiveStatus;
        set
        {
            if (m_ReceiveStatus == value)
            {
                return;
            }

            m_ReceiveStatus = value;
            if (ReceiveStatusChanged_ == null)
            {
                return;
            }

            if (!Connected)
            {
                return;
            }

            ReceiveStatusChanged_(this, EventArgs.Empty);
        }
    }

    public event EventHandler<EventArgs> ReceiveStatusChanged
    {
        add
        {
            EventHandler<EventArgs> handler = ReceiveStatusChanged_;
            EventHandler<EventArgs> previous;
            do
            {
                previous = handler;
                var combined = (EventHandler<EventArgs>)Delegate.Combine(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref ReceiveStatusChanged_, combined, previous);
            } while (handler != previous);
        }
        remove
        {
            EventHandler<EventArgs> handler = ReceiveStatusChanged_;
            EventHandler<EventArgs> previous;
            do
            {
                previous = handler;
                var removed = (EventHandler<EventArgs>)Delegate.Remove(previous, value);
                handler = System.Threading.Interlocked.CompareExchange(ref ReceiveStatusChanged_, removed, previous);
            } while (handler != previous);
        }
    }

    protected virtual void OnReceiveStatusTimer(object sender, EventArgs e)
    {
        ReceiveStatus = noResponseStatus;
    }

    /// <summary>
    /// Exchange overrides can poll this between reads. It becomes true once Close calls
    /// CancelAsync.
    /// </summary>
    protected bool CancellationPending => BGWoker.CancellationPending;

    private void OnEmptyFrameAllowed(object sender, EventArgs e)
    {
        sendEmptyFrame = true;
    }

    public int RecordStepCm { get => recordStepCm; set => recordStepCm = value; }

    /// <summary>
    /// Count of skipped-depth frames found by ProcessBuffer. It only grows here.
    /// </summary>
    public int SkipSKCount { get => skipSKCount; set => skipSKCount = value; }

    /// <summary>
    /// Shows only the last new-data frame of the latest drained batch; it is cleared at the start
    /// of each such frame.
    /// </summary>
    public bool SkDepthSkiping { get; private set; }

    /// <summary>
    /// Runs on the 100 ms buffer timer. It swaps both queues out under their locks and handles the
    /// copies outside them, so the exchange thread's SendData is never held up by event handlers.
    /// Marks are raised before frames.
    /// </summary>
    private void ProcessBuffer(object sender, EventArgs e)
    {
        var mmTempQueue = new Queue<MMRaisedData>();

        lock (mmQueue)
        {
            while (mmQueue.Count > 0)
            {
                mmTempQueue.Enqueue(mmQueue.Dequeue());
            }
        }

        while (mmTempQueue.Count > 0)
        {
            var mt = mmTempQueue.Dequeue();
            MMRaised_?.Invoke(mt, EventArgs.Empty);
            MMRaisedGlobal_?.Invoke(mt, EventArgs.Empty);
        }

        Queue<RegData> rawTempQueue;
        lock (exchangeBufferQueue.SyncRoot)
        {
            rawTempQueue = new Queue<RegData>();
            while (exchangeBufferQueue.Count > 0)
            {
                rawTempQueue.Enqueue((RegData)exchangeBufferQueue.Dequeue());
            }
        }

        var hasNewData = false;
        while (rawTempQueue.Count > 0)
        {
            var data = rawTempQueue.Dequeue();
            if (data.HasNewData)
            {
                hasNewData = true;
                SkDepthSkiping = false;
                // A jump between frames larger than RecordStepCm but under 1000 cm counts as a
                // skip. With PrevDepth 1500 and a new DepthCM of 1520 the difference is 20 > 10,
                // so it is counted. A jump from 1500 to 3000 (1500 cm) is not. The int.MinValue
                // check avoids the overflow Math.Abs throws for that value.
                if (PrevDepth.HasValue)
                {
                    var depthDif = PrevDepth.Value - data.DepthCM;
                    depthDif = depthDif == int.MinValue ? 0 : Math.Abs(depthDif);

                    if (depthDif > RecordStepCm && depthDif < 1000)
                    {
                        SkipSKCount = SkipSKCount + 1;
                        SkDepthSkiping = true;
                    }
                }

                PrevDepth = data.DepthCM;
            }

            // Plugins see every frame, empty or not, before speed and correction are applied.
            if (Plugins != null)
            {
                var plugins = Plugins;
                for (var i = 0; i < plugins.Length; i++)
                {
                    plugins[i].JustReceived(data);
                }
            }

            // Speed is computed before the Nabeg correction is added to DepthCM.
            CalcSpeed(data);

            // Applied only when the subclass supports it, it is enabled, and Nabeg is set and
            // under 100000 in size. For example, DepthCM 150000 with Nabeg -35 becomes 149965, and
            // frames with MMProc marks log both values.
            if (SupportMMCorrection && MMCorrectionEnabled && data.Nabeg != int.MinValue && Math.Abs(data.Nabeg) < 100000)
            {
                if (data.Mark.MMProc)
                {
                    Console.WriteLine("MM: " + data.Depth_M + " / " + data.Nabeg);
                }

                data.DepthCM += data.Nabeg;

                if (data.Mark.MMProc)
                {
                    Console.WriteLine("Corrected: " + data.Depth_M + " / " + data.Nabeg);
                }
            }

            LastDepthReceived = data.DepthCM;
            if (data.Mark.MMPresent)
            {
                prevMmDepth = data.DepthCM;
            }

            // Stamps every frame with the corrected depth of the most recent MM-bearing frame,
            // including this one if it carries a mark.
            data.LastMMDepth = prevMmDepth;

            // When exchange is suspended, frames are still taken from the queue and update depth,
            // speed and MM state, but are dropped rather than delivered.
            if (!SuspendExchange)
            {
                OnDataReceive(data, 0);
            }
        }

        // A batch of only empty frames leaves the status and the 3 s timeout untouched, so the
        // no-response status can still appear.
        if (!hasNewData)
        {
            return;
        }

        ReceiveStatus = dataReceivedStatus;
        RegistratorUIHelper.RestartReceiveStatusTimer();
    }

    /// <summary>
    /// Does nothing before the worker has run once. Once set, the worker completion reports the run
    /// as cancelled.
    /// </summary>
    protected void SetCancelationStatus()
    {
        if (DoWorkEventArgs == null)
        {
            return;
        }

        DoWorkEventArgs.Cancel = true;
    }

    /// <summary>
    /// Keeps the args so that SetCancelationStatus can reach them, then runs the subclass's
    /// Exchange on the worker thread. Anything Exchange throws reaches the completion handler as
    /// e.Error.
    /// </summary>
    private void BGWoker_DoWork(object sender, DoWorkEventArgs e)
    {
        DoWorkEventArgs = e;
        Exchange(e);
    }

    /// <summary>
    /// BackgroundWorker.RunWorkerAsync throws InvalidOperationException if the worker is still
    /// busy, so a second start must wait for the previous run to finish.
    /// </summary>
    public void StartExchange()
    {
        BGWoker.RunWorkerAsync();
    }

    protected virtual bool DoNotSplitFrames => false;

    public RegData LastReceivedDataFrame { get => _LastReceivedDataFrame; set => _LastReceivedDataFrame = value; }

    /// <summary>
    /// Called from the exchange thread. A mark seen on an empty frame is held in frameMMark, unless
    /// the mark already held has MMProc, and moved onto the next frame with new data. Every
    /// MM-bearing frame is also queued for the MMRaised events.
    /// </summary>
    protected void SendData(RegData d)
    {
        LastReceivedDataFrame = d;
        if (d.Mark.MMPresent)
        {
            lock (mmQueue)
            {
                mmQueue.Enqueue(new MMRaisedData(d.Mark, d.DepthCM));
            }
        }

        if (!d.HasNewData && d.Mark.MMPresent && (frameMMark == null || !frameMMark.MMProc))
        {
            frameMMark = d.Mark;
        }

        if (d.HasNewData && frameMMark != null)
        {
            d.Mark = frameMMark;
            frameMMark = null;
        }

        // Unsplit path: new-data frames are queued with a copy of their DataB kept. An empty frame
        // is queued only when the 200 ms timer has re-armed sendEmptyFrame. It takes any held
        // mark, its HasNewData flag from ReceiveEmptyData, and a copy of the previous DataB.
        if (DoNotSplitFrames || CurrentConfig == null || CurrentConfig.FramePartsCount <= 0)
        {
            lock (exchangeBufferQueue.SyncRoot)
            {
                if (d.HasNewData)
                {
                    PrevDataB = new ushort[d.DataB.Length];
                    d.DataB.CopyTo(PrevDataB, 0);
                    exchangeBufferQueue.Enqueue(d);
                }
                else if (sendEmptyFrame)
                {
                    if (frameMMark != null)
                    {
                        d.Mark = frameMMark;
                        frameMMark = null;
                    }

                    if (CurrentConfig != null)
                    {
                        d.HasNewData = CurrentConfig.ReceiveEmptyData;
                    }

                    if (PrevDataB != null)
                    {
                        d.DataB = new ushort[PrevDataB.Length];
                        PrevDataB.CopyTo(d.DataB, 0);
                    }

                    exchangeBufferQueue.Enqueue(d);
                    sendEmptyFrame = false;
                }
            }

            return;
        }

        // In split mode, empty frames are dropped entirely.
        if (!d.HasNewData)
        {
            return;
        }

        var framesNum = CurrentConfig.FramePartsCount;
        var partSize = CurrentConfig.FramePartSize;
        var framePartShift = CurrentConfig.FramePartShift;
        // DataB is read as FramePartsCount parts of FramePartSize after FramePartShift leading
        // values, followed by a shared tail. For example, length 110 with 4 parts of 25 and shift
        // 2 gives a tail of 8. Part j is then dataB[2+25j .. 26+25j] plus dataB[102..109], 33
        // values in all.
        var tailSize = d.DataB.Length - partSize * framesNum - framePartShift;
        var frames = new List<RegData>();
        var dataB = d.DataB;

        if (firstFrame)
        {
            prevFrameDepth = d.DepthCM;
            firstFrame = false;
        }

        var startDepth = prevFrameDepth;
        var endDepth = d.DepthCM;
        var log = new StringBuilder();
        log.AppendFormat("Разбивка кадра {0} - {1}: ", startDepth, endDepth);

        // A DataB too short for the layout produces no parts at all, though prevFrameDepth still
        // moves on to this frame.
        if (dataB.Length >= partSize * framesNum + framePartShift)
        {
            for (var j = 0; j < framesNum; j++)
            {
                // Part depths are spread evenly from the previous frame's depth to this one's.
                // From 1000 to 1040 in 4 parts they are 1010, 1020, 1030 and 1040. On the very
                // first frame start equals end, so all parts share one depth.
                var depth = (int)Math.Round(startDepth + (decimal)(endDepth - startDepth) / framesNum * (j + 1));
                log.Append(depth + ";");

                var part = new ushort[partSize + tailSize];
                for (var t = 0; t < partSize; t++)
                {
                    part[t] = dataB[j * partSize + t + framePartShift];
                }

                for (var u = partSize; u < part.Length; u++)
                {
                    part[u] = dataB[partSize * framesNum + u - partSize + framePartShift];
                }

                var frame = d.Clone();
                frame.DataB = part;
                frame.DepthCM = depth;
                frames.Add(frame);
            }
        }

        log.AppendLine();
        Console.WriteLine(log.ToString());

        lock (exchangeBufferQueue.SyncRoot)
        {
            foreach (var frame in frames)
            {
                exchangeBufferQueue.Enqueue(frame);
            }
        }

        prevFrameDepth = d.DepthCM;
    }

    /// <summary>
    /// The RegUI is built with i before u, the reverse of this method's parameters.
    /// </summary>
    protected void SendIU(int u, int i)
    {
        BGWoker.ReportProgress(0, new RegUI(i, u));
    }

    protected void SendMessage(string msg)
    {
        BGWoker.ReportProgress(0, msg);
    }

    /// <summary>
    /// BackgroundWorker raises this on the synchronization context it was started from, so these
    /// branches run there rather than on the exchange thread. The user state's type selects the
    /// action: an int updates the counter, a string becomes a text message, a RegCommand is
    /// performed, and a RegUI raises UIChanged.
    /// </summary>
    protected virtual void RegExchangeBGWProgressChanged(object sender, ProgressChangedEventArgs e)
    {
        if (e.UserState is int)
        {
            CurrentCouner = (int)e.UserState;

            CounterChanged_?.Invoke(this, EventArgs.Empty);

            return;
        }

        if (e.UserState is string)
        {
            OnTextMessage(e.UserState as string);
            return;
        }

        if (e.UserState is RegCommand)
        {
            PerformComand(e.UserState as RegCommand, null);
            return;
        }

        if (e.UserState is RegUI)
        {
            UIChanged_?.Invoke(e.UserState, null);
        }
    }

    /// <summary>
    /// Both branches call ExchangeComplited; a failed run first reports its error text.
    /// Disconnected is raised afterwards, with the worker as sender.
    /// </summary>
    private void BGWoker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            ExchangeComplited(e);
        }
        else
        {
            OnTextMessage("Поток завершен с ошибкой: " + e.Error.Message);
            ExchangeComplited(e);
        }

        Disconnected_?.Invoke(sender, EventArgs.Empty);
    }

    /// <summary>
    /// TestDataReceived gets a clone first. Then the first plugin whose ExtractRegData returns
    /// non-null has its frames raised through DataReceived in place of the original, and the loop
    /// stops. If DataReceived has no subscribers, every plugin is still asked and nothing is
    /// raised. When no plugin extracts anything, the frame itself is raised.
    /// </summary>
    protected virtual void OnDataReceive(RegData data, int framesLost)
    {
        if (TestDataReceived_ != null)
        {
            TestDataReceived_(this, new DataReceiveEventArgs(data.Clone(), framesLost));
        }

        if (data != null)
        {
            var plugins = Plugins;
            for (var i = 0; i < plugins.Length; i++)
            {
                var extracted = plugins[i].ExtractRegData(data);

                if (extracted == null || DataReceived_ == null)
                {
                    continue;
                }

                foreach (var data_ in extracted)
                {
                    DataReceived_(this, new DataReceiveEventArgs(data_, framesLost));
                }

                return;
            }
        }

        if (DataReceived_ != null)
        {
            DataReceived_(this, new DataReceiveEventArgs(data, framesLost));
        }
    }

    /// <summary>
    /// Clears both histories and makes the next CalcSpeed call reuse the last speed instead of
    /// recording a sample.
    /// </summary>
    protected void ResetSpeed()
    {
        DepthHist.Clear();
        speedHist.Clear();
        ResetSpeedHist = true;
    }

    /// <summary>
    /// Speed is depth change over the window divided by elapsed 100 ns ticks. Multiplying by 1e7
    /// gives seconds and by 3600 gives hours, so 0.5 m over 10 s (1e8 ticks) gives 180 m/h. The
    /// window is trimmed after the speed is computed, so it can span HistBufferSize+1 samples. The
    /// last SpeedFilterLength values are averaged: 180, 190 and 200 give 190.
    /// </summary>
    protected virtual void CalcSpeed(RegData d)
    {
        if (ResetSpeedHist)
        {
            ResetSpeedHist = false;
            d.Speed = oldSpeed;
            return;
        }

        DepthHist.Add(new DepthHistEntry(d.Time.Ticks, d.Depth_M));

        if (DepthHist.Count == 1)
        {
            d.Speed = oldSpeed;
            return;
        }

        var first = DepthHist[0];
        var second = DepthHist[DepthHist.Count - 1];

        var ticks = second.Time - first.Time;

        double speedValue = 0;

        if (ticks != 0)
        {
            speedValue = (second.Depth - first.Depth) / ticks * 1e7 * 3600;
        }

        while (DepthHist.Count > DepthHistEntry.HistBufferSize)
        {
            DepthHist.RemoveAt(0);
        }

        speedHist.Add(speedValue);

        while (speedHist.Count > SpeedFilterLength)
        {
            speedHist.RemoveAt(0);
        }

        double speed = 0;

        foreach (var value in speedHist)
        {
            speed += value;
        }

        speed /= speedHist.Count;

        // oldSpeed keeps the undelayed average, which is what later resets and single-sample calls
        // report.
        d.Speed = oldSpeed = speed;

        // A non-zero SpeedDelayTime reports the oldest speed within that many seconds instead.
        // With a 2 s delay, the reported value lags the smoothed speed by up to about 2 s. Zero
        // turns the delay off.
        double speedDelayTime = Reg3Config.Instance.SpeedDelayTime;

        if (speedDelayTime == 0)
        {
            return;
        }

        tempSpeedList.Add(new SpeedListEntry { Time = d.Time, Speed = speed });

        while (tempSpeedList.Count > 1 &&
               (tempSpeedList[tempSpeedList.Count - 1].Time - tempSpeedList[0].Time).TotalSeconds > speedDelayTime)
        {
            tempSpeedList.RemoveAt(0);
        }

        if (tempSpeedList.Count > 0)
        {
            d.Speed = tempSpeedList[0].Speed;
        }
    }

    /// <summary>
    /// Depth in metres against DateTime ticks. HistBufferSize is static and mutable, so changing it
    /// affects the window of every recorder.
    /// </summary>
    public class DepthHistEntry
    {
        public static int HistBufferSize = 20;
        public double Depth;
        public long Time;

        public DepthHistEntry(long time, double depth)
        {
            Time = time;
            Depth = depth;
        }

        public override string ToString() => Time + "; " + Depth;
    }

    /// <summary>
    /// One smoothed speed and its frame time, held in the delay buffer of CalcSpeed.
    /// </summary>
    public struct SpeedListEntry
    {
        public double Speed { get; set; }
        public DateTime Time { get; set; }
    }

    private double GetAverageSpeed()
    {
        double averageSpeed = 0;

        double count = 0;

        for (var indexer = 0; indexer < DepthHist.Count / 2 - 1; indexer++)
        {
            var d1 = DepthHist[indexer];

            var d2 = DepthHist[DepthHist.Count - 1 - indexer];

            var ticks = d2.Time - d1.Time;

            if (ticks == 0)
            {
                continue;
            }

            var speedValue = (d2.Depth - d1.Depth) / ticks * 1e7 * 3600;

            averageSpeed += speedValue;

            count++;
        }

        averageSpeed /= count;

        return averageSpeed;
    }

    #endregion
}
