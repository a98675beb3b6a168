/*
 * Static poller for the device at address byte Adress on the shared A485 exchange. TryConnect runs
 * one probe read on a separate thread; once a probe has succeeded, a later TryConnect starts a
 * BackgroundWorker. While Connected is set, the worker sleeps 500 ms, reads voltage, current and
 * two status flags, and reports each reading so that OnProgress raises DataReceived. SetVoltage
 * writes a setpoint under the same mutex.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace Brideno.Registrators
{
    public class Kiros50HZ
    {
        static bool ReadyToStart = false;
        static bool Connecting = false;

        static BackgroundWorker Worker;

        static void Start()
        {
            Worker = new BackgroundWorker();
            Worker.WorkerReportsProgress = true;
            Worker.WorkerSupportsCancellation = true;
            Worker.DoWork += Exchange;
            Worker.ProgressChanged += OnProgress;
            Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            Worker.RunWorkerAsync();
        }

        public static event EventHandler<TalrezoDataEventArgs> DataReceived;
        public static event EventHandler<EventArgs> DataTimeOut;

        public static event EventHandler<EventArgs> Closed;
        /// <summary>
        /// Runs when the exchange loop exits, including after an exception. It clears both flags
        /// and raises Closed with a null sender.
        /// </summary>
        private static void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Connected = false;
            Connecting = false;
            Closed?.Invoke(null, new EventArgs());
        }


        private static void OnProgress(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is TalrezoFrame frm)
            {
                if (DataReceived != null)
                {
                    DataReceived(null, new TalrezoDataEventArgs { Frame = frm }); ;
                }

            }
        }

        /// <summary>
        /// Runs on the worker thread. An exception from ReadVoltage ends the loop and the worker,
        /// and Worker_RunWorkerCompleted then runs.
        /// </summary>
        private static void Exchange(object sender, DoWorkEventArgs e)
        {
            while (Connected)
            {
                Thread.Sleep(500);
                int U = 0;
                int I = 0;
                bool KZ = false;
                bool LebedkaStoped = false;

                lock (CommonA485Exchange.Mutex)
                {
                    ReadVoltage(out U, out I, out KZ, out LebedkaStoped);
                }
                TalrezoFrame fr = new TalrezoFrame { U = U, I = I, KZ = KZ, LebedkaStoped = LebedkaStoped };
                Worker.ReportProgress(0, fr);
            }


        }

        public static void TryConnect()
        {
            // Does nothing while a connect attempt is already under way; Start runs only after a
            // read has succeeded.
            if (!Connecting)
            {
                if (ReadyToStart && (Worker == null || !Worker.IsBusy))
                {
                    Start();
                }
                // The probe thread starts even right after Start, so the first successful call
                // only probes and a later call begins polling.
                Thread t = new Thread(new ThreadStart(TryConnectThread));
                t.Start();
            }
        }



        private static void TryConnectThread()
        {
            Connecting = true;
            try
            {
                lock (CommonA485Exchange.Mutex)
                {
                    int U;
                    int I;
                    bool KZ;
                    bool LebedkaStoped = false;

                    ReadVoltage(out U, out I, out KZ, out LebedkaStoped);
                    ReadyToStart = true;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Connecting = false;
            }
        }



        /// <summary>
        /// Reply bytes 3 and 4 form u, and bytes 5 and 6 form i, each little-endian; for example
        /// 0xDC, 0x00 gives 220. Bit 0 of byte 7 sets kz, and bit 1 sets lebedkaStoped.
        /// </summary>
        private static void ReadVoltage(out int u, out int i, out bool kz, out bool lebedkaStoped)
        {
            Thread.Sleep(20);
            CommonA485Exchange.Write(GetReadValCmd(0x08));
            Thread.Sleep(50);

            var resb = CommonA485Exchange.ReadBytes(9);
            u = resb[3] + (resb[4] << 8);
            i = resb[5] + (resb[6] << 8);
            kz = (resb[7] & 1) == 1;
            lebedkaStoped = ((resb[7] >> 1) & 1) == 1;
        }

        private static byte Adress = 6;



        /// <summary>
        /// Builds a four-byte read request: Adress, 3, the register byte, and a CRC-8 over the
        /// first three bytes.
        /// </summary>
        private static byte[] GetReadValCmd(byte adr)
        {
            var res = (new byte[] { Adress, 3, adr, 0x00 });
            var crc = CRC.Calc_CRC8(res, 3);
            res[3] = crc;

            return res;
        }

        public static bool Connected { get; set; }

        /// <summary>
        /// Any exception, including one from reading the 4-byte reply, clears Connected and so
        /// stops the polling loop.
        /// </summary>
        public static void SetVoltage(int u, int i)
        {

            var cmd = GetSetPowerCmd(u, i);
            try
            {
                lock (CommonA485Exchange.Mutex)
                {
                    Thread.Sleep(50);
                    CommonA485Exchange.Write(cmd);
                    Thread.Sleep(50);
                    CommonA485Exchange.ReadBytes(4);
                    Thread.Sleep(50);
                }

            }
            catch (Exception)
            {
                Connected = false;
            }

        }




        /// <summary>
        /// Builds eight bytes: Adress, 16, 8, u and i each little-endian, and a CRC-8 over the
        /// first seven. For example, u = 220 and i = 5 give Adress, 16, 8, 0xDC, 0x00, 0x05, 0x00,
        /// then the CRC.
        /// </summary>
        private static byte[] GetSetPowerCmd(int u, int i)
        {
            var res = (new byte[] { Adress, 16, 8, (byte)(u & 0xFF), (byte)(u >> 8), (byte)(i & 0xFF), (byte)(i >> 8), 0x00 });
            var crc = CRC.Calc_CRC8(res, 7);
            res[7] = crc;
            return res;
        }
    }
}
