/*
 * Reads text lines from a serial device at 115200 baud on a background worker, parses a counter
 * and a position from them, and feeds both to a side-panel control and to computed channels.
 * OpenPort closes any earlier port, opens the new one and starts the worker. The worker reports
 * each parsed sample and each raw line through ReportProgress, and the ProgressChanged handler
 * keeps a rolling buffer of positions that ChannelsCalculated averages. All state is static, so
 * every plugin instance shares one port, worker, control and buffer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Brideno;
using Brideno.Controls;
using Brideno.Plugins;
using System.IO.Ports;
using Brideno.Registrators;

namespace Brideno.Plugins
{
    public class MND45_Calib : BasePlugin
    {
       
        static MND45_Calib_Control control;
        static SerialPort port;
        public static bool PortOpened;
        static BackgroundWorker worker;        
        /// <summary>
        /// Rolling window of recent positions; its size is trimmed to the control's TAU on each
        /// sample.
        /// </summary>
        static List < double > avg_data = new List<double>();
        static int pos_value;
        static int counter;
        static Random ran;

        public override object GetSidePanelControl()
        {
            control = new MND45_Calib_Control();
            return control;
        }

        public static void SetMNDData(int mnd_z1,int nnk_z2,int nf, int ns)
        {
            if (control != null) control.SetMNDData(mnd_z1, nnk_z2,nf,ns);
        }

        public static void OpenPort(string name)
        {
            ClosePort();

            try
            {
                port = new SerialPort(name, 115200);

                port.Open();

                // Timeouts are set after Open; a ReadLine that gets no newline within 500 ms
                // throws, and the loop reports that message and carries on.
                port.WriteTimeout = port.ReadTimeout = 500;

                port.DiscardInBuffer();
                port.DiscardOutBuffer();

                PortOpened = true;

                worker = new BackgroundWorker();
                worker.DoWork += Worker_DoWork;
                worker.ProgressChanged += Worker_ProgressChanged;
                worker.WorkerSupportsCancellation = true;
                worker.WorkerReportsProgress = true;
                worker.RunWorkerAsync();

            }
            catch (Exception ex)
            {
                MessageBox.Show("Порт диск: " + ex.Message, "MND-45", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

        }

        private static void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (control == null || control.IsDisposed) return;

            if(e.ProgressPercentage < 0)
            {
                // Only -1 is a status message; its UserState text is shown in Line_label, and
                // other negative values are ignored.
                if (e.ProgressPercentage != -1) return;

                if ((e.UserState as string) == null) return;

                control.Line_label.Text = (e.UserState as string).ToString();

                return;
            }

            // Window length is TAU divided by 333, truncated: TAU 2000 keeps 6 samples, and a TAU
            // under 333 gives 0, which empties the buffer on every sample.
            int max_count = (int)(control.TAU / (decimal)333);

            avg_data.Add(pos_value);
            while (avg_data.Count > max_count)
                avg_data.RemoveAt(0);

            control.Counter_label.Text = counter.ToString();


            control.SetData(counter,pos_value);
        }

        private static void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            string ln;
            string[] parts;
            int cnt;
            int val;


            while (true)
            {

                // The loop exits only here, on cancellation, a null port or PortOpened cleared by
                // ClosePort; exceptions never end it.
                if (worker.CancellationPending || port == null) break;

                if (!PortOpened) break;

                try
                {

                    Thread.Sleep(200);

                    ln = (port.ReadLine()).Trim ();

                    if (!ln.StartsWith("WAIT"))
                    {
                        parts = ln.Split(' ');

                        // A line counts as a sample only with exactly five space-separated fields
                        // whose first two are integers: "12 345 a b c" sets counter 12 and
                        // position 345.
                        if (parts.Length == 5 && int.TryParse(parts[0].Trim(), out cnt) && int.TryParse(parts[1].Trim(), out val))
                        {
                            pos_value = val;

                            counter = cnt;

                            worker.ReportProgress(counter);
                        }
                    }

                    // Every line, including WAIT lines and ones that fail to parse, is also shown
                    // as status text.
                    worker.ReportProgress(-1,ln);


                }
                catch (Exception ex)
                {

                    worker.ReportProgress(-1, ex.Message);
                    continue;

                }


            }

        }


        public static void ClosePort()
        {

            // Cleared first so the worker loop stops once its current read returns or fails on the
            // closed port.
            PortOpened = false;


            if(port != null)
            {
                port.Close();
                
            }

            if (worker != null)
                if (worker.IsBusy)
                {
                    worker.CancelAsync();

                    // A fixed one-second pause gives the worker time to see the cancellation;
                    // nothing waits for it to finish.
                    Thread.Sleep(1000);
                }


            if (control != null)
                if (!control.IsDisposed)
                {

                    control.Counter_label.Text = "----";


                }

        }

        public override void StopRegistring()
        {
            
          
        }

        public override void RegistratorDisconnected()
        {
            ClosePort();

        }

        public override void StartRegistring()
        {
           
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            double n = (1/3d);

            base.ChannelsCalculated(data, raw);

            // Dividing by one third triples the sum, so the result is the mean position times 180:
            // buffer {10, 20} gives 30 × 3 / 2 × 60 = 2700. An empty buffer yields 0/0, which is
            // NaN.
            double c = ((avg_data.Sum() / n) / avg_data.Count) * 60d;


            // The TAU channel receives the latest raw position, not the control's TAU setting.
            data.Chanels.Set("TAU", (double)pos_value);
            data.Chanels.Set("MND_AVG", c);

            if (control != null)
            {
                if (control.IsDisposed) return;

                control.SetData(data);

            }

        }

        public MND45_Calib()
        {

        }

    }
}
