using System.ComponentModel;
using System.Threading.Tasks;

namespace Brideno.Registrators
{
    /// <summary>
    /// A power unit (Aktor, Gekat, Kairos) polled in the background: the last frame read, the
    /// last set voltage and current, and the one controller in use (CurrentController).
    /// </summary>
    public abstract class AktorGekatControlerBase
    {
        public static AktorGekatControlerBase CurrentController { get; protected set; }

        public AktorGekatMode CurMode { get; set; }

        public int AktorFreq { get; set; }

        public AktorGekatDataFrame LastFrame { get; protected set; }

        /// <summary>
        /// Puts the connected unit's last read voltage and current into the record's channels
        /// (k_aktor_u, k_aktor_i, which the depth window reads); leaves them untouched otherwise.
        /// </summary>
        public static void SetUIChannels(RegistredData d)
        {
            var frame = CurrentController != null && CurrentController.Connected ? CurrentController.LastFrame : null;
            if (frame == null)
                return;
            d.Chanels["k_aktor_u"] = frame.CurrrentU;
            d.Chanels["k_aktor_i"] = frame.CurrrentI;
        }

        protected int LastSetU;
        protected int LastSetI;

        protected bool _Connected;

        public bool Connected => _Connected;

        protected BackgroundWorker Worker;
        DoWorkEventArgs workArgs;

        /// <summary>
        /// Runs Exchange in the background; Close sets its Cancel to end the loop.
        /// </summary>
        protected void StartWorker()
        {
            workArgs = new DoWorkEventArgs(null);
            var args = workArgs;
            Worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            Worker.DoWork += (s, e) => Exchange(s, args);
            Worker.RunWorkerAsync();
        }

        protected virtual void Exchange(object sender, DoWorkEventArgs e)
        {
        }

        public virtual void Close()
        {
            if (workArgs != null)
                workArgs.Cancel = true;
            Worker?.CancelAsync();
            Worker = null;
            _Connected = false;
            if (CurrentController == this)
                CurrentController = null;
        }

        public abstract Task ConnectAsync();

        /// <summary>
        /// True when the output is off; with wait it waits for the voltage to fall.
        /// </summary>
        public abstract bool TryTurnOff(bool wait);

        public abstract void SetManualMode(bool manual);

        public abstract void SetUI(int u, int i);

        /// <summary>
        /// Modbus CRC-16 (polynomial 0xA001 reflected, start 0xFFFF); frames carry it low byte first.
        /// </summary>
        public static ushort CRC(byte[] data)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int j = 0; j < 8; j++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }
    }
}
