/*
 * Runs an inclinometer check. The operator places the tool in a series of positions, and each
 * Start collects frames for a fixed time. When every position is done, the spread of the
 * per-position averages is compared with tolerances, and a protocol is written to disk.
 * Start_button_Click opens a PelnovelTestResult, DataReceived fills it while it is open, the timer
 * tick closes it through Stop, and UpdateNUm calls Calc once Results reaches TestCount.
 * Tolerances, channel names, position count and duration come from InklTestParams, which is kept
 * in one file per planshet name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Dialogs
{
    public partial class InklTestingForm : Form
    {
        public InklTestingForm(Brideno.Registration.Planshet plt, Brideno.PriborConfig cfg)
        {
            InitializeComponent();
            Plt = plt;
            Cfg = cfg;
            // This runs before LoadParams, so the first prompt uses the default parameters; with
            // Results empty it asks for position 1.
            UpdateNUm();
            LoadParams();
        }
        private string ParamsPath => RegPaths.App + "InklTestParams\\";
        /// <summary>
        /// One parameter file per planshet, named after Plt.Name.
        /// </summary>
        private string ParamsFile => Path.Combine(ParamsPath, Plt.Name + ".xml");
        private InklTestParams InklTestParams = new InklTestParams();
        private Brideno.Registration.Planshet Plt;
        private Brideno.PriborConfig Cfg;
        private List<PelnovelTestResult> Results = new List<PelnovelTestResult>();

        private PelnovelTestResult CurrentRusult;

        /// <summary>
        /// Протокол тестирования
        /// </summary>
        public string Report { get; set; }


        /// <summary>
        /// Событие окончания измерения
        /// </summary>
        public event EventHandler<EventArgs> Complited;

        /// <summary>
        /// A missing or unreadable file leaves the defaults in place, because any error is
        /// swallowed.
        /// </summary>
        private void LoadParams()
        {
            try
            {
                Directory.CreateDirectory(ParamsPath);
                if (File.Exists(ParamsFile))
                {
                    InklTestParams = XmlSerrializedObject.FromFile<InklTestParams>(ParamsFile);
                }
            }
            catch { }
        }
        /// <summary>
        /// For example, with 2 of 4 results Start stays enabled and the prompt asks for position 3;
        /// with 4 of 4, Start is disabled and Calc runs.
        /// </summary>
        private void UpdateNUm()
        {
            int n = Results.Count + 1;
            Start_button.Enabled = Results.Count < InklTestParams.TestCount;

            if (Results.Count == InklTestParams.TestCount)
            {
                Calc();
                Info_label.Text = "Измерение\r\nзавершено";
            }
            else
            {

                Info_label.Text = "Установите прибор\r\nв положение №" + n;
            }
        }

        /// <summary>
        /// All three checks are strict, so a spread exactly equal to its tolerance fails.
        /// </summary>
        bool AZ_OK(double az) { return (az < InklTestParams.DiffAZ); }
        bool Zen_OK(double z) { return z < InklTestParams.DiffZen; }
        bool N_OK(double n) { return n < InklTestParams.DiffN; }
        string OK_Str(bool ok)
        {
            if (!ok)
            {
                return " (НЕ В НОРМЕ)";
            }
            else
            {
                return " (В норме)";
            }
        }

        void Calc()
        {
            if (Results.Count == InklTestParams.TestCount)
            {
                // Spread is max minus min of the per-position averages (azimuth also measured across
                // north, the smaller is taken). Azimuths 10.2, 11.0, 10.5
                // and 11.8 give 1.60, which passes the default 2.
                var az_delta = Math.Min(Results.Max(r => r.Azimut) - Results.Min(r => r.Azimut),
                    Results.Max(r => r.Azimut < 180 ? r.Azimut + 360 : r.Azimut) - Results.Min(r => r.Azimut < 180 ? r.Azimut + 360 : r.Azimut));
                var zen_delta = Results.Max(r => r.Zenit) - Results.Min(r => r.Zenit);
                // Zenith and inclination use a plain max minus min of the per-position averages.
                var ni_delta = Results.Max(r => r.N) - Results.Min(r => r.N);

                bool OK = AZ_OK(az_delta);
                bool OZen = Zen_OK(zen_delta);
                bool ON = N_OK(ni_delta);
                StringBuilder account = new StringBuilder("Отклонения:\r\n");
                account.AppendLine("Азимут: " + az_delta.ToString("0.00") + OK_Str(OK));
                account.AppendLine("Зенит: " + zen_delta.ToString("0.00") + OK_Str(OZen));
                // When the inclination channel name is blank, its line is left out and it counts
                // as passing, so azimuth and zenith alone decide the result.
                if (InklTestParams.N_ChName != null && InklTestParams.N_ChName.Trim().Length > 0)
                {
                    account.AppendLine("Магн. накл: " + ni_delta.ToString("0.00") + OK_Str(ON));
                }
                else
                {
                    ON = true;
                }
                textBox1.Text += "\r\n" + account.ToString();

                bool fullOK = OK && OZen && ON;
                Result_label.ForeColor = fullOK ? Color.Green : Color.Red;
                Result_label.Text = "Прибор\r\n" + (fullOK ? "в норме" : "не в норме");
                this.Report = textBox1.Text;
                // The overall pass flag is passed as the event sender, boxed as a bool, instead of
                // the form.
                this.Complited?.Invoke(fullOK, EventArgs.Empty);

                // сохраняем протокол
                string toolName = Plt.Name;
                // The tool name starts as the planshet name and is replaced by the first variable
                // tool if there is one. A non-blank ToolName in the parameters overrides both.
                var v = Plt.GetVariblePribors();
                if (v.Length > 0)
                {
                    toolName = v[0];
                }
                if (InklTestParams.ToolName.Trim().Length > 0)
                {
                    toolName = InklTestParams.ToolName;
                }
                string toolNumber = Plt.PriborNumber.GetNumber(toolName);
                string fileName = $"[{StringExtentions.GetDateString(true)}] Протокол калибровки {toolName} №{toolNumber}.txt";
                // The file name starts with a date string, and the text is written in code page
                // 1251 to the recorded-data folder.
                File.WriteAllText(Path.Combine(RegPaths.RecordedDataPath, fileName), this.Report, Encoding.GetEncoding(1251));
            }
        }

        /// <summary>
        /// Frames count only while a measurement is open and the event reports new data. Each frame
        /// is converted to channel and curve values with the configuration and planshet before it
        /// becomes a test point.
        /// </summary>
        public void DataReceived(object sender, RawDataReceivedEventArgs e)
        {
            if (e.RegData.HasNewData && CurrentRusult != null)
            {
                var data = new OneStepRecord(0);
                data.AddData(e.RegistredData);
                data.CalculateChanels(Cfg, Plt);
                data.CalculateCurves(Plt);

                CurrentRusult.Points.Add(new PelnovelTestPoint(data, InklTestParams));

                double working = (DateTime.Now - CurrentRusult.StartTime).TotalSeconds;
                Status_label.Text = $"Время: {working.ToString("0")} с " +
                    $"({CurrentRusult.Points.Count. GetNumericString("кадр", "кадров", "кадра")})";
            }
        }

        private void Start_button_Click(object sender, EventArgs e)
        {
            Params_button.Enabled = Start_button.Enabled = false;
            CurrentRusult = new PelnovelTestResult(Results.Count + 1);
            // TestTime is in seconds, so the default 5 gives a 5000 ms interval. Both buttons stay
            // disabled until the tick.
            Stop_timer.Interval = InklTestParams.TestTime * 1000;
            Stop_timer.Start();
        }

        private void SaveResult()
        {
            // A position in which no frame arrived is not added, so the next prompt asks for the
            // same position again.
            if (CurrentRusult != null && CurrentRusult.Points.Count > 0)
            {
                CurrentRusult.Stop();
                textBox1.AppendText(CurrentRusult.ToString());
                Status_label.Text = "--";
                Results.Add(CurrentRusult);
                
            }
        }
        private void Stop()
        {
            SaveResult();
            Params_button.Enabled = Start_button.Enabled = true;
            CurrentRusult = null;
            UpdateNUm();
        }

        private void Clear_button_Click(object sender, EventArgs e)
        {
            Clear();
        }
        private void Clear()
        {
            Results.Clear();
            UpdateNUm();
            textBox1.Clear();
            Result_label.Text = "--";
            Result_label.ForeColor = Color.Black;
        }

        private void Stop_timer_Tick(object sender, EventArgs e)
        {
            // Stops the timer on its first tick, so each Start produces exactly one measurement.
            Stop();
            Stop_timer.Stop();
        }

        private void Params_button_Click(object sender, EventArgs e)
        {
            // The dialog edits a clone, so cancelling leaves the current parameters untouched. On
            // OK they are saved for this planshet, and the collected results are cleared.
            ConfigForm dlg = new ConfigForm(InklTestParams.CloneXml());
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                InklTestParams = dlg.SelectedObject as InklTestParams;
                InklTestParams.Save(ParamsFile);
                Clear();
            }
        }
    }

}
