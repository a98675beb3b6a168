/*
 * Drives an external indicator over the shared A485 link from a plugin menu item and a background
 * polling loop. RegDataReceived copies the latest registrator readings into static fields. While a
 * registrator is connected, a BackgroundWorker sends those values about twice a second and reads
 * back one byte. It turns each result into an ExchangeState that the UI-thread progress handler
 * shows on the form. Connect and disconnect callbacks start and cancel that worker.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    public class ExtIndicator485: BasePlugin 
    {
        /// <summary>
        /// Passed to the UI thread as the ProgressPercentage integer, so enum values and the switch
        /// in worker_ProgressChanged must stay in step.
        /// </summary>
        private enum ExchangeState
        {
            connected,
            disconnected,
            badAnswer,
            error
        }

        /// <summary>
        /// Static, so every instance shares one poller; RegistratorConnected replaces it and
        /// RegistratorDisconnected cancels it.
        /// </summary>
        private static System.ComponentModel.BackgroundWorker worker = null;

        private static Brideno.PluginMenu miExtIndicator = new Brideno.PluginMenu
        {
            Category = Brideno.PluginMenuCategory.Device,
            Caption = "Стрелочный индикатор"
        };

        private static ExtIndicatorForm ExtIndicatorFrm = new ExtIndicatorForm();

        /// <summary>
        /// Written by RegDataReceived and read by GenerateMessage on the worker thread without a
        /// lock.
        /// </summary>
        static int glubRyg = 0, speedRyg = 0, statusRyg = 0;

        public override Brideno.PluginMenu[] GetPluginMenus()
        {
            return new Brideno.PluginMenu[] { miExtIndicator };
        }

        public ExtIndicator485()
        {
        }

        public override void PluginMenuClick(Brideno.PluginMenu m)
        {
            if (m == miExtIndicator)
            {
                ExtIndicatorFrm.Show();
                Brideno.Utils.ActivateWindow(ExtIndicatorFrm);
            }
        }


        public override void RegistratorConnected()
        {
            base.RegistratorConnected();
            // CancelAsync only raises a flag, so the old worker can still finish its current pass
            // while the new one starts; the shared Mutex keeps their exchanges apart.
            if (worker != null && worker.IsBusy)
            {
                worker.CancelAsync();
            }
            worker = new System.ComponentModel.BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;
            worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);
            worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(worker_ProgressChanged);
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            // The worker is passed as its own argument so DoWork can check cancellation and report
            // progress.
            worker.RunWorkerAsync(worker);
        }

        void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // DoWork never sets e.Cancel, so Cancelled stays false and "loss" is shown whenever
            // the worker ends, even after cancellation.
            if (!e.Cancelled)
            {
                ExtIndicatorFrm.SetState("loss", false);
                return;
            }
        }

        void worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            string s;
            switch ((ExchangeState)e.ProgressPercentage)
            {
                case ExchangeState.connected:
                    ExtIndicatorFrm.SetState("connected", true);
                    break;
                case ExchangeState.disconnected:
                    ExtIndicatorFrm.SetState("loss", false);
                    break;
                case ExchangeState.badAnswer:
                    ExtIndicatorFrm.SetState("bad answer", false);
                    break;
                case ExchangeState.error:
                    Exception ex = e.UserState as Exception;
                    s = "Ошибка индикатора";
                    if (ex != null)
                        s = s + ": " + ex.Message;
                    ExtIndicatorFrm.SetState(s, false);
                    break;
            }
        }

        public override void RegDataReceived(Brideno.RegData raw)
        {
            glubRyg = raw.DepthCM;
            // Direction is dropped: a speed of -3.7 becomes 3.
            speedRyg = (int)System.Math.Abs(raw.Speed);
            statusRyg = (int)(raw.Tense);
        }

        private byte[] GenerateMessage()
        {
            // Layout: the byte 0x05, then four little-endian Int32 values (depth, speed, status,
            // zero), 17 bytes before CRC.Add_CRC8.
            System.IO.MemoryStream s = new System.IO.MemoryStream();
            System.IO.BinaryWriter w = new System.IO.BinaryWriter(s);
            w.Write((byte)0x05);
            w.Write(glubRyg);
            w.Write(speedRyg);
            w.Write((Int32)statusRyg);
            w.Write((Int32)(0));
            return Brideno.CRC.Add_CRC8(s.ToArray());
        }

        private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            System.ComponentModel.BackgroundWorker bw = e.Argument as System.ComponentModel.BackgroundWorker;
            while (true)
            {
                if (bw.CancellationPending)
                {
                    return;
                }

                if (!Brideno.Registrators.CommonA485Exchange.Connected)
                {
                    Brideno.Registrators.CommonA485Exchange.Connect();
                }

                if (Brideno.Registrators.CommonA485Exchange.Connected)
                {
                    try
                    {
                        byte b;
                        // Holding the shared Mutex across write, wait and read keeps other users
                        // of the link from slipping in between request and reply.
                        lock (Brideno.Registrators.CommonA485Exchange.Mutex)
                        {
                            int a = 0;
                            byte[] msg = GenerateMessage();
                            // The device's reply is valid only if it equals this final byte of the
                            // array from Add_CRC8.
                            b = msg[msg.Length - 1];
                            Brideno.Registrators.CommonA485Exchange.Write(msg);
                            // Gives the device 50 ms to answer before the single-byte read.
                            System.Threading.Thread.Sleep(50);
                            a = Brideno.Registrators.CommonA485Exchange.ReadByte();
                            if (b == a)
                            {
                                bw.ReportProgress((int)ExchangeState.connected);
                            }
                            else
                            {
                                bw.ReportProgress((int)ExchangeState.badAnswer);
                            }
                        }
                    }

                    catch (TimeoutException)
                    {
                        if (bw.CancellationPending)
                        {
                            return;
                        }
                        bw.ReportProgress((int)(ExchangeState.disconnected));
                    }

                    catch (Exception e2)
                    {
                        if (bw.CancellationPending)
                        {
                            return;
                        }
                        // The exception rides in UserState so the UI handler can append its
                        // message.
                        bw.ReportProgress((int)(ExchangeState.error), e2);
                    }
                }

                // Waits about 0.5 s in 100 ms steps so cancellation is noticed quickly.
                for (int i = 0; i < 5; i++)
                {
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(0.1));
                    if (bw.CancellationPending)
                    {
                        return;
                    }
                }
            }
        }

        public override void RegistratorDisconnected()
        {
            // The worker field is kept; RegistratorConnected checks IsBusy before replacing it.
            if (worker != null)
            {
                worker.CancelAsync();
            }
            ExtIndicatorFrm.SetState("loss", false);
        }
    }
}
