/*
 * Controls an AC power source through the shared Bluetooth serial port, with one static state for
 * the whole application. Connecting takes two TryConnectAsync calls. The first opens the port and
 * reads voltage, current and maximum current on a pool thread, setting ReadyToRun on success; the
 * next starts the BackgroundWorker and sets Connected. The worker then polls every 500 ms, stores
 * CurU, CurI and KZ, and raises NewData through its progress event. Each request is a short frame
 * ending in a CRC8 byte, sent and answered while CommonBluetoothExchange.Mutex is held.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Brideno.Registrators
{
    public static class BluetoothACPower
    {
        /// <summary>
        /// The device address placed first in every request frame.
        /// </summary>
        static byte Adress = 0x05;
        public static bool Connected { get; set; }

        static bool Connecting = false;
        static bool ReadyToRun = false;
        static DateTime StartConnectTime;
        /// <summary>
        /// Sends 0 V and 0 A. With waitPowerOff it returns whether the voltage fell; without it, it
        /// pauses 500 ms and returns true. Returns false when not connected.
        /// </summary>
        public static bool TryTurnPowerOFF(bool waitPowerOff)
        {
            if (Connected)
            {
                SetVoltage(0, 0);
                if (waitPowerOff)
                    return WaitPowerOFF(500);
                else
                {
                    Thread.Sleep(500);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Tries timeMs / 100 times, which is 5 for 500 ms. Success needs u below 10 and no KZ
        /// flag; otherwise the zero command is sent again before the next try.
        /// </summary>
        static bool WaitPowerOFF(int timeMs)
        {
            int interval = 100;
            int u = 0, i = 0;
            bool kz = false;
                for (int j = 0; j < timeMs/interval; j++)
                {
                    if (!Connected)
                        return false;
                    lock (CommonBluetoothExchange.Mutex)
                    {
                        Thread.Sleep(interval / 2);
                        ReadVoltage(out u, out i, out kz);
                        Thread.Sleep(interval / 2);
                    }
                    if (u < 10 && !kz)
                        return true;
                    SetVoltage(0, 0);
                }
            return false;
        }
        public static event EventHandler<AcPowerDataEventArgs> NewData;

        static System.ComponentModel.BackgroundWorker Worker;
        public static int CurU = 0, CurI = 0, CurMaxI = 0;
        static bool KZ = false;

        static BluetoothACPower()
        {
            Worker = new System.ComponentModel.BackgroundWorker();
            Worker.DoWork += new System.ComponentModel.DoWorkEventHandler(backgroundWorker_DoWork);
            Worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(Worker_ProgressChanged);
            Worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
            Worker.WorkerReportsProgress = true;
            Worker.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Fires only when the worker loop exits, which happens on cancellation or on an exception
        /// other than a timeout.
        /// </summary>
        private static void Worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Connected = false;
        }

        /// <summary>
        /// Builds the event data from the static fields at the moment the event is handled, since
        /// ReportProgress passes no reading with it.
        /// </summary>
        static void Worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            NewData?.Invoke(sender, new AcPowerDataEventArgs { Data = new ACPowerData { I = CurI, U = CurU, KZ = KZ } });
        }

        /// <summary>
        /// Writes the three channels only when connected, overwriting any existing values under
        /// those keys.
        /// </summary>
        public static void SetUIChannels(Dictionary<string,double> ch)
        {
            if(Connected)
            {
                ch["ac_power_i"] = CurI;
                ch["ac_power_u"] = CurU;
                ch["ac_power_i_max"] = CurMaxI;
            }
        }
        /// <summary>
        /// Runs on a pool thread started by TryConnectAsync. All exceptions are swallowed, so a
        /// failure only leaves ReadyToRun false, and Connecting is cleared either way.
        /// </summary>
        static void Connect()
        {
            try
            {
                ReadyToRun = false;
                if (!CommonBluetoothExchange.Connected)
                    CommonBluetoothExchange.Connect();

                if (CommonBluetoothExchange.Connected)
                {
                    lock (CommonBluetoothExchange.Mutex)
                    {
                        CommonBluetoothExchange.ClearBuffers();
                        Thread.Sleep(10);
                        ReadVoltage(out CurU, out CurI, out KZ);
                        CurMaxI = ReadMaxI();
                    }
                    ReadyToRun = true;
                }                
            }
            catch(TimeoutException)
            {

            }
            catch
            {
                
            }
            finally
            {
                Connecting = false;
            }            
        }

        /// <summary>
        /// Returns at once while connected or while a connect is running. A successful first call
        /// only prepares the link, so the caller must call again to start polling.
        /// </summary>
        public static async Task TryConnectAsync()
        {
            if (Connected || Connecting)
                return;
            if (ReadyToRun)
            {
                if (!Worker.IsBusy)
                    Worker.RunWorkerAsync();
                Connected = true;
                ReadyToRun = false;
                return;
            }
            Connecting = true;
            await Task.Run(()=> { Connect(); });
            Connecting = false;
        }
        /// <summary>
        /// Leaves the loop only on cancellation. A timeout sets Connected false, but the loop keeps
        /// sleeping and polls again whenever the port is open.
        /// </summary>
        static void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            while (true)
            {
                if (Worker.CancellationPending)
                    break;
                Thread.Sleep(500);
                if (CommonBluetoothExchange.Connected)
                {
                    try
                    {
                        int u = 0, i = 0;
                        bool kz = false;
                        lock (CommonBluetoothExchange.Mutex)
                        {
                            ReadVoltage(out u, out i, out kz);
                            CurU = u;
                            CurI = i;
                            KZ = kz;
                        }
                        Worker.ReportProgress(0);
                    }
                    catch (TimeoutException)
                    {
                        Connected = false;
                        Console.WriteLine("Bluetooth timeout");
                    }
                }

            }
        }

        static int[] Voltages = new int[] { 110, 220 };
        /// <summary>
        /// Picks the nearest of 110 and 220 V: 170 gives 220 (distance 50 against 60). At 165 the
        /// tie keeps 110, because only a strictly smaller distance replaces the current choice.
        /// </summary>
        public static int GetClosestVoltage(int u)
        {
            int minDif = int.MaxValue;
            int closestV = 0;
            foreach (var v in Voltages)
            {
                var dif = Math.Abs(v - u);
                if (dif < minDif)
                {
                    minDif = dif;
                    closestV = v;
                }
            }
            return closestV;
        }

        /// <summary>
        /// Builds a 4-byte read request: address, function byte, register, then CRC8 over the first
        /// three bytes.
        /// </summary>
        static byte[] GetReadValCmd(byte adr)
        {
            var bytes = new byte[] { Adress, 0x03, adr, 0x00 };
            byte crc = CRC.Calc_CRC8(bytes, 3);
            bytes[3] = crc;
            return bytes;
        }
        /// <summary>
        /// Register 0x12 answers with 6 bytes, and the value sits little-endian in bytes 3 and 4.
        /// The caller holds the mutex.
        /// </summary>
        public static int ReadMaxI()
        {
            Thread.Sleep(20);
            CommonBluetoothExchange.Write(GetReadValCmd(0x12));
            Thread.Sleep(50);
            var buf = CommonBluetoothExchange.ReadBytes(6);
            var imax = buf[3] | (buf[4] << 8);
            Thread.Sleep(50);
            return imax;
        }
        public static void ReadVoltage(out int u, out int i, out bool kz)
        {
            Thread.Sleep(20);
            CommonBluetoothExchange.Write(GetReadValCmd(0x08));
            Thread.Sleep(50);
            var buf = CommonBluetoothExchange.ReadBytes(9);
            u = buf[3] | (buf[4] << 8);
            i = buf[5] | (buf[6] << 8);
            kz = buf[7] > 0;
            Thread.Sleep(50);
        }

        /// <summary>
        /// CurMaxI takes the requested current even when the command timed out, because SendCmd
        /// swallows timeouts.
        /// </summary>
        public static void SetVoltage(int u, int i)
        {
                SendCmd(GetSetPowerCmd(u,i),50);
            CurMaxI = i;
        }

        static byte[] GetSetPowerCmd(int u, int i)
        {
            var bytes = new byte[] { Adress, 0x10, 08,
            (byte)(u & 0xff), (byte)(u >> 8), (byte)(i & 0xff), (byte)(i >> 8), 0x00
            };
            var crc = CRC.Calc_CRC8(bytes,7);
            bytes[7] = crc;
            return bytes;
        }
        /// <summary>
        /// Takes the mutex itself, then reads the 4-byte reply and drops it. A timeout is only
        /// logged, so the caller cannot tell whether the command arrived.
        /// </summary>
        public static void SendCmd(byte[] cmd, int waitAfterMs)
        {
            try
            {
                lock (CommonBluetoothExchange.Mutex)
                {
                    Thread.Sleep(100);
                    CommonBluetoothExchange.Write(cmd);
                    Thread.Sleep(100);
                    var data = CommonBluetoothExchange.ReadBytes(4);
                    Thread.Sleep(waitAfterMs);
                }
            }
            catch (TimeoutException)
            {
                Console.WriteLine("Talrezo cmd timeout");
            }
        }
    }
}
