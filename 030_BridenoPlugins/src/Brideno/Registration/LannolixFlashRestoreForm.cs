/*
 * Lets the user pick interval files and restores each one through Lannolix2FlashReader on a
 * BackgroundWorker, showing progress and a summary of per-interval results. StartRead runs after a
 * file selection or from the read button; it locks the buttons and wires a fresh worker to
 * Restore, RestoreProgressChanged and RestoreComplited. Restore runs off the UI thread and reports
 * one text message per interval. It also passes the worker to the reader, which can report
 * MTReadProgress through it. Cancelling works through Canceling flags on the form and on the
 * reader, and the form's flag is checked before each interval.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace Brideno.Registration
{
    public partial class LannolixFlashRestoreForm : Form
    {
        BackgroundWorker ResoteBGW;

        /// <summary>
        /// Restore reads both flags on the worker thread; the UI thread writes them.
        /// </summary>
        bool UseOldData = false;
        bool Canceling = false;

        Thread RestoreThread;

        Lannolix2FlashReader reader = new Lannolix2FlashReader();

        string[] _SelectedIntervals = new string[0];
        public string[] SelectedIntervals
        {
            get
            {
                return _SelectedIntervals;
            }
            // The setter updates the count label, so assign it only from the UI thread.
            set
            {
                _SelectedIntervals = value;
                IntervalsCount_label.Text = "Интервалов: " + SelectedIntervals.Length;
            }
        }

        public LannolixFlashRestoreForm()
        {
            InitializeComponent();
        }

        private void OpenInterval_button_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDlg = new OpenFileDialog();

            openDlg.Filter = RegFilters.Interval;
            openDlg.InitialDirectory = RegPaths.IntervalsPath;
            openDlg.Multiselect = true;


            if (openDlg.ShowDialog() == DialogResult.OK)
            {
                SelectedIntervals = openDlg.FileNames;
                StartRead();
            }
        }



        /// <summary>
        /// Per-interval failures are caught and written to the summary, so the loop goes on with
        /// the next file; the summary reaches RestoreComplited through e.Result.
        /// </summary>
        private void Restore(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.Priority = ThreadPriority.Highest;
            RestoreThread = Thread.CurrentThread;

            BackgroundWorker worker = sender as BackgroundWorker;

            StringBuilder ResText = new StringBuilder();

            try
            {
                for (int i = 0; i < SelectedIntervals.Length; i++)
                {
                    GlobalUI.UI.DoEvents();

                    string intPath = SelectedIntervals[i];

                    string intname = Path.GetFileNameWithoutExtension(intPath);

                    string msg = "[" + (i + 1) + " из " + SelectedIntervals.Length + "]  " + Path.GetFileNameWithoutExtension(intPath);
                    worker.ReportProgress(i, msg);

                    bool IntervalReaded = true;

                    RecordInterval newI = null; 
                    try
                    {
                        // Once Canceling is set, each remaining interval is logged as cancelled
                        // instead of being read, and the loop still runs to the end.
                        if (Canceling) {
                            ResText.AppendLine("Действие отменено:\r\n" + intname);
                            ResText.AppendLine();

                            continue;
                        }

                        // With the checkbox set and a saved .rd file present, the interval is
                        // rebuilt from that file; otherwise the reader works from the interval
                        // path alone.
                        string rawDataFile = RegPaths.RawDataPath + Path.GetFileNameWithoutExtension(intPath) + ".rd";
                        if (UseOldData && File.Exists(rawDataFile))
                        {
                            newI = new RecordInterval(intPath, false);
                            reader.RestoreInterval(worker, newI, rawDataFile);
                            newI.Close();
                        }
                        else
                        {
                            reader.RestoreInterval(worker, intPath);
                        }
                   }
                    catch (Exception ex)
                    {
                        string error = ex.Message;
                        // An IOException whose message has "COM" at a position above 0 gets a
                        // connection hint, and a timeout gets a short prefix; the original message
                        // and any inner message are appended in every case.
                        if (ex is IOException && error.IndexOf("COM") > 0 )
                        {
                            error = "Не удалось подключится к устройству чтения.\r\nУбедитесь что устройство подключено к ПК и что для него устанолены драйверы.";
                        }
                        if (ex is TimeoutException)
                        {
                            error = "Ошибка восстановления.\r\n";
                        }
                        error = error + ex.Message;
                        if (ex.InnerException != null)
                        {
                            error = error + "\r\n" + ex.InnerException.Message;
                        }
                        error += "\r\nУбедитесь, что  к МТ подключено устройство чтения и питание.";

                        string res = "Не удалось считать интервал:\r\n" + intname + "\r\n" + error;
                        ResText.AppendLine(res);
                        ResText.AppendLine();
                        IntervalReaded = false;
                    }
                    finally
                    {
                        if (newI != null)
                        {
                            newI.Close();
                        }
                    }
                    if (IntervalReaded)
                    {
                        ResText.AppendLine("Интервал считан:\r\n" + intname);
                        ResText.AppendLine();
                    }
                }
            }
            finally
            {
                // Set in finally, so the text gathered so far is stored even when the loop ends
                // with an exception.
                e.Result = ResText.ToString();
            }
        }


        /// <summary>
        /// A string message is not MTReadProgress, so it also sets the intervals bar to the
        /// interval index; with three files the bar shows 0, 1 and 2 as each file starts.
        /// </summary>
        private void RestoreProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is string)
            {
                CurrentInterval_label.Text = e.UserState as string;
            }
            if (e.UserState is MTReadProgress)
            {
                MTReadProgress p = e.UserState as MTReadProgress;
                // Values above Maximum are skipped because ProgressBar.Value throws on
                // out-of-range values.
                if (p.Percent <= MTRead_progressBar.Maximum)
                {
                    MTRead_progressBar.Value = p.Percent;
                }
                MTRead_label.Text = p.Text;
            }
            else
            {
                Intervals_progressBar.Value = e.ProgressPercentage;
            }
        }


        /// <summary>
        /// Re-enables the buttons, shows the summary and clears every progress display.
        /// </summary>
        private void RestoreComplited(object sender, RunWorkerCompletedEventArgs e)
        {
            ReadlData_button.Enabled = true;
            OpenInterval_button.Enabled = true;

            if (e.Result is string)
            {
                MessageBox.Show(e.Result as string, "Lannolix2");
            }

            Cancel_button.Enabled = false;

            CurrentInterval_label.Text = "";
            Intervals_progressBar.Value = 0;
            MTRead_progressBar.Value = 0;
            MTRead_label.Text = "";
        }

        private void ReadlData_button_Click(object sender, EventArgs e)
        {
            StartRead();
        }

        private void StartRead()
        {
            UseOldData = UseOldData_checkBox.Checked;

            // Only requests cancellation of the previous worker and does not wait; Restore watches
            // the Canceling flag, not CancellationPending.
            if (ResoteBGW != null)
            {
                ResoteBGW.CancelAsync();
            }

            if (SelectedIntervals.Length == 0)
            {
                MessageBox.Show("Интервалы не выбраны", "Lannolix2");
                return;
            }

            ReadlData_button.Enabled = false;
            OpenInterval_button.Enabled = false;

            Cancel_button.Enabled = true;

            // Cleared before starting, so a cancel from the previous run does not skip the new
            // intervals.
            Canceling = false;

            // Restore reports indexes 0..count-1, so the bar never reaches full before completion
            // resets it.
            Intervals_progressBar.Maximum = SelectedIntervals.Length;

            ResoteBGW = new BackgroundWorker();
            ResoteBGW.WorkerSupportsCancellation = true;
            ResoteBGW.WorkerReportsProgress = true;
            ResoteBGW.ProgressChanged += new ProgressChangedEventHandler(RestoreProgressChanged);
            ResoteBGW.DoWork += new DoWorkEventHandler(Restore);
            ResoteBGW.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RestoreComplited);
            ResoteBGW.RunWorkerAsync();
        }

        private void Cancel_button_Click(object sender, EventArgs e)
        {
            Canceling = true;
            reader.Canceling = true;

            if (ResoteBGW != null)
            {
                ResoteBGW.CancelAsync();

                // Waits up to 30 × 100 ms = 3 s while pumping UI events and returns as soon as the
                // worker is no longer busy; otherwise it re-enables the buttons itself after the
                // wait.
                for (int i = 0; i < 30; i++)
                {
                    Brideno.GlobalUI.UI.DoEvents();
                    Thread.Sleep(100);
                    if (!ResoteBGW.IsBusy)
                    {
                        return;
                    }
                }

                ReadlData_button.Enabled = true;
                OpenInterval_button.Enabled = true;
            }
        }
    }
}
