/*
 * Polls a device over a shared RS-485 exchange: a background worker sends a read request every
 * half second, decodes voltage, current and two status bits from the reply, and raises
 * DataReceived from its progress callback. TryConnect probes the device on its own thread, and
 * only after a probe has read successfully does a later TryConnect call start the polling worker.
 * SetVoltage sends new voltage and current values under the same lock, so commands and polls do
 * not interleave on the line. When polling ends, Connected and IsWorking are cleared and Closed is
 * raised.
 */
using Brideno;
using System;
using System.Threading;
using System.IO.Ports;
using System.ComponentModel;

namespace Brideno.Registrators
{
    public class Kiros50HZ
    {
        static BackgroundWorker worker;

        public static event EventHandler<TalrezoDataEventArgs> DataReceived;
        public static event EventHandler<EventArgs> DataTimeOut;
        public static event EventHandler<EventArgs> Closed;
        public static bool Connected { get; set; }
        static bool ConnectTrying = false;
        static bool IsWorking = false;
        /// <summary>
        /// Latest decoded readings, shared by the polling loop and the connection probe.
        /// </summary>
        static int _v, _i;
        static bool _kz;
        static bool _lebedkaStopped;
        static byte Addr = 6;

        static void ThreadByteReceiver()
        {

            worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(bw_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            worker.RunWorkerAsync();
        }
        static void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Connected = false;
            IsWorking = false;

                if (Closed != null)
                    Closed(null, EventArgs.Empty);


        }
        static void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            TalrezoFrame frame = e.UserState as TalrezoFrame;
            if (frame != null)
            {
                if (DataReceived != null)
                    DataReceived(null, new TalrezoDataEventArgs() { Frame = frame });
            }

        }
        static void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The loop runs only while Connected stays true, so SetVoltage clearing it on a failed
            // write stops polling. An exception from ReadData also ends DoWork, and the completion
            // handler then runs.
            while (Connected)
            {
                TalrezoFrame yFrame;

                Thread.Sleep(500);
                lock (CommonA485Exchange.Mutex)
                {
                    // The lock keeps SetVoltage and the probe from writing to the port between
                    // this request and its reply.
                    ReadData(out _v, out _i, out _kz, out _lebedkaStopped);
                }

                yFrame = new TalrezoFrame() { U = _v, I = _i, KZ = _kz, LebedkaStoped = _lebedkaStopped };
                worker.ReportProgress(0, yFrame);
            }
        }

        static void ReadData(out int tv, out int ti, out bool kz, out bool lebedkaStoped)
        {
            byte[] data;
            Thread.Sleep(20);
            CommonA485Exchange.Write(GETRequest(8));
            Thread.Sleep(50);
            data = CommonA485Exchange.ReadBytes(9);
            // Values arrive low byte first, so bytes 0x10 and 0x02 give 0x0210 = 528.
            tv = (int)data[3] | (int)data[4] << 8;
            ti = (int)data[5] | (int)data[6] << 8;
            // Bit 0 of byte 7 is the KZ flag and bit 1 is the winch-stopped flag, so a value of
            // 0x03 sets both.
            kz = ((int)data[7] & 0x01) == 0x01;
            lebedkaStoped = ((int)data[7] >> 1 & 0x01) == 0x01;
        }

        static byte[] GETRequest(byte DataRate)
        {
            // The frame holds the address, function 3 and DataRate, and the last byte carries a
            // CRC computed over the first three bytes.
            byte[] buffer = new byte[] { Addr, 3, DataRate, 0 };
            byte CRC;
            CRC = Brideno.CRC.Calc_CRC8(buffer, 3);
            buffer[3] = CRC;
            return buffer; ;
        }
        public static void SetVoltage(int u, int i)
        {
            byte[] buffer;
            buffer = SETRequest(u, i);
            try
            {
                lock (CommonA485Exchange.Mutex)
                {
                    System.Threading.Thread.Sleep(50);
                    CommonA485Exchange.Write(buffer);
                    System.Threading.Thread.Sleep(50);
                    // The 4-byte acknowledgement is read only to clear it from the line; its
                    // content is not checked.
                    CommonA485Exchange.ReadBytes(4);
                    System.Threading.Thread.Sleep(50);
                }
            }
            catch (Exception)
            {
                Connected = false;
            }
        }
        static byte[] SETRequest(int v, int i)
        {
            // Function 16 frame in which each value is split low byte first, so only its low 16
            // bits are sent; for example v = 528 becomes 0x10, 0x02.
            byte[] buffer = new byte[] { Addr, 16, 8, (byte)(v & 0xff), (byte)(v >> 8), (byte)(i & 0xff), (byte)(i >> 8), 0 };
            byte CRC;
            CRC = Brideno.CRC.Calc_CRC8(buffer, 7);
            buffer[7] = CRC;
            return buffer; ;
        }
        public static void TryConnect()
        {
            // A probe that is still running blocks any new call.
            if (IsWorking)
                return;
            // The worker starts only if an earlier probe read successfully and no worker is busy.
            // A new probe thread is started on every call that gets past the IsWorking check.
            if (ConnectTrying && (worker == null || !worker.IsBusy))
                ThreadByteReceiver();
            Thread t = new Thread(new ThreadStart(ConnectProc));
            t.Start();
        }
        static void ConnectProc()
        {
            IsWorking = true;
            try
            {
                lock (CommonA485Exchange.Mutex)
                {
                    ReadData(out _v, out _i, out _kz, out _lebedkaStopped);
                    // This line is reached only when ReadData did not throw; failures are
                    // swallowed by the empty catch.
                    ConnectTrying = true;
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                IsWorking = false;
            }
        }
    }
}
