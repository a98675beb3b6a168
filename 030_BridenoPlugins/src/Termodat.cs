/*
 * Polls a Modbus ASCII device on a background worker and exposes twelve temperatures as channels.
 * RegistratorConnected starts the worker and RegistratorDisconnected cancels it. Each cycle takes
 * CommonA485Exchange.Mutex, reads twelve registers and stores the converted values in a static
 * array. ChannelsCalculated copies that array into channels named "Температура 1" to "Температура
 * 12". Activate refills the array with NaN.
 */
using System;
using Brideno;
using System.Linq;
using System.ComponentModel;
using System.Threading;
using Brideno.Registration;
using Brideno.Registrators;

namespace Brideno.Plugins
{
    public class Termodat : BasePlugin
    {
        /// <summary>
        /// Static, so the worker thread writes it and ChannelsCalculated reads it. Activate
        /// replaces the whole array.
        /// </summary>
        static double[] currentTemperatures = new double[12];

        static ModBusASCII modBusMaster = new ModBusASCII(1);
        static BackgroundWorker bw;
        /// <summary>
        /// Set by a failed poll cycle and cleared after a successful read.
        /// </summary>
        static Exception lastError = null;
        
        public override void RegistratorConnected()
        {
            if (!CommonA485Exchange.Connected)
                CommonA485Exchange.Connect();

            if (bw != null)
            {
                if (bw.IsBusy)
                {
                    bw.CancelAsync();
                    // Gives the cancelled worker time to see the flag before bw is replaced; its
                    // loop checks its own worker's flag, so it still stops after bw is replaced.
                    Thread.Sleep(500);
                }
            }

            bw = new BackgroundWorker();
            bw.WorkerSupportsCancellation = true;
            bw.DoWork += Bw_DoWork;
            bw.RunWorkerAsync();
        }

        public override void RegistratorDisconnected()
        {
            if(bw!=null)
                bw.CancelAsync();
        }

        private static void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            // Waits 500 ms (100 × 5 ms) before the first poll and checks for cancellation every 5
            // ms, so a cancel takes effect within about 5 ms.
            for(int i=0;i<100;i++)
            {
                Thread.Sleep(5);
                if (worker.CancellationPending)
                    return;
            }


            while (true)
            {

                try
                {
                    // Serialises bus access with other code that locks CommonA485Exchange.Mutex;
                    // both 10 ms pauses are held inside the lock.
                    lock(CommonA485Exchange.Mutex)
                    {
                        Thread.Sleep(10);
                        int[] data = (int[])modBusMaster.ReadParams(0, 12);
                        for (int i = 0; i < 12; i++)
                        {
                            // Registers hold tenths of a degree, so 235 becomes 23.5. The value
                            // 32767 is stored as NaN instead.
                            currentTemperatures[i] = data[i] == 32767 ? double.NaN : data[i] / 10.0;
                        }
                        Thread.Sleep(10);
                        lastError = null;
                    }
                }
                catch (Exception ex)
                {
                    // After a failure the previous temperatures stay in the array and polling
                    // continues.
                    lastError = ex;
                }


                // Pauses about 500 ms between polls, checking for cancellation, so a cycle lasts
                // roughly 520 ms plus the read time.
                for (int i = 0; i < 100; i++)
                {
                    Thread.Sleep(5);
                    if (worker.CancellationPending)
                        return;
                }

            }
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {

            base.Activate(argument, plt, cfg);
            if (!CommonA485Exchange.Connected)
                CommonA485Exchange.Connect();
            // Channels report NaN until the first successful read.
            currentTemperatures = Enumerable.Repeat(double.NaN, 12).ToArray();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Channel numbers are one-based: index 0 becomes "Температура 1".
            for (int i = 0; i < currentTemperatures.Length; i++)
                Utils.Set(data.Chanels, string.Format("Температура {0}", i + 1), currentTemperatures[i]);
        }
    }
}
