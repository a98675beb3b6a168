using GarteDex;
using System;
using System.ComponentModel;

namespace Brideno.Registrators
{
    /// <summary>
    /// Deriving from EventArgs lets this type be the argument of
    /// EventHandler&lt;AktorGekatDataFrame&gt;, the delegate type behind the controller's
    /// DateReceived event and its dateReceived field.
    /// </summary>
    public class AktorGekatDataFrame : EventArgs
    {
        private bool crcOk;
        private DateTime time;
        private AktorFreq aktorFreq;
        /// <summary>
        /// The mode and stabilisation fields use the enums nested in AktorGekatControler, so this
        /// frame type depends on that class.
        /// </summary>
        private AktorGekatControler.Mode mode;
        private AktorGekatControler.StabMode curStabMode;
        private int currentI;
        private int currentU;
        private bool dataReceived;
        private bool manualControling;
        private bool stabilizing;

        /// <summary>
        /// The byte-array constructor leaves every field at its default, so a frame built from
        /// bytes reads the same as one built with no arguments.
        /// </summary>
        public AktorGekatDataFrame(byte[] d)
        { }
        public AktorGekatDataFrame()
        { }
        /// <summary>
        /// The getter always returns true and the setter discards its value, so CRC_OK reads true
        /// whatever is assigned.
        /// </summary>
        public bool CRC_OK
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public DateTime Time
        {
            get
            {
                return default(DateTime);
            }
            set
            {
            }
        }

        public AktorFreq AktorFreq
        {
            get
            {
                return default(AktorFreq);
            }
            set
            {
            }
        }
        public AktorGekatControler.Mode Mode
        {
            get
            {
                return default(AktorGekatControler.Mode);
            }
            set
            {
            }
        }
        public AktorGekatControler.StabMode CurStabMode
        {
            get
            {
                return default(AktorGekatControler.StabMode);
            }
            set
            {
            }
        }

        public int CurrrentI
        {
            get
            {
                return default(int);
            }
            set
            {
            }
        }
        public int CurrrentU
        {
            get
            {
                return default(int);
            }
            set
            {
            }
        }
        public bool DataReceived
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
        public bool ManualControling
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
        public bool Stabilizing
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
    }

    public class AktorGekatControler
    {
        /// <summary>
        /// Static byte buffers and the static lastFrame and currentController fields are shared by
        /// every instance, not held per controller.
        /// </summary>
        private static byte[] readCommandBytes;
        private static byte[] turnOffCommandBytes;
        private bool connected;
        private AktorGekatControler.Mode curMode;
        private BackgroundWorker worker;
        private EventHandler<AktorGekatDataFrame> dateReceived;
        private EventHandler<EventArgs> closed;
        private static AktorGekatDataFrame lastFrame;
        private int targetU;
        private int targetI;
        private int comPortNumber;
        private byte[] pendingCommand;
        private static AktorGekatControler currentController;

        /// <summary>
        /// The result is a 16-bit unsigned value, and as written it is always 0 for any input,
        /// including null.
        /// </summary>
        public static ushort CRC(byte[] data)
        {
            return default(ushort);
        }

        public bool Connected
        {
            get
            {
                return true;
            }
        }
        public AktorGekatControler.Mode CurMode
        {
            get
            {
                return default(AktorGekatControler.Mode);
            }
            set
            {
            }
        }
        public BackgroundWorker Worker
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        /// <summary>
        /// Custom add and remove accessors with empty bodies store no handler, so subscribing to
        /// this event keeps nothing.
        /// </summary>
        public event EventHandler<AktorGekatDataFrame> DateReceived
        {
            add
            {
            }
            remove
            {
            }
        }
        public event EventHandler<EventArgs> Closed
        {
            add
            {
            }
            remove
            {
            }
        }
        /// <summary>
        /// The three Worker_ handlers match the signatures of BackgroundWorker's ProgressChanged,
        /// DoWork and RunWorkerCompleted events.
        /// </summary>
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        public static AktorGekatDataFrame LastFrame
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        public static void SetUIChannels(RegistredData d)
        {
        }
        private AktorGekatDataFrame ReadFrame()
        {
            return null;
        }
        private byte[] Exchange(byte[] request)
        {
            return null;
        }
        public bool TryTurnOff(bool wait)
        {
            return true;
        }
        private void SendPendingCommand()
        {
        }
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
        }
        public void SetManualMode(bool manual)
        {
        }
        public void SetUI(int u, int i)
        {
        }
        private byte[] GetReadCmdBytes()
        {
            return null;
        }
        /// <summary>
        /// The static overload takes the mode as an argument, while the private overload takes only
        /// u, i and manual.
        /// </summary>
        public static byte[] GetWriteCmdBytes(int u, int i, bool manual, AktorGekatControler.Mode mode)
        {
            return null;
        }
        private byte[] GetWriteCmdBytes(int u, int i, bool manual)
        {
            return null;
        }
        public static AktorGekatControler CurrentController
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        public void Connect()
        {
        }
        public void Connect(bool askComPortNum)
        {
        }
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        public void Close()
        {
        }
        public AktorGekatControler()
        {
        }

        /// <summary>
        /// The byte base type keeps each value in one byte. Values are not in declaration order, so
        /// (Mode)1 is Gekat and (Mode)3 is Kronos, and the Description attributes carry display
        /// names.
        /// </summary>
        public enum Mode : byte
        {
            [Description("Кронос")]
            Kronos = 3,
            [Description("Актор")]
            Aktor = 2,
            [Description("Гекат")]
            Gekat = 1
        }

        /// <summary>
        /// Also byte-backed: 0 is U and 1 is I, and default(StabMode), which the CurStabMode getter
        /// returns, is U.
        /// </summary>
        public enum StabMode : byte
        {
            U = 0,
            I = 1
        }
    }
}
