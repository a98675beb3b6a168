using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brideno.Dialogs;

namespace Brideno.Plugins
{
    /// <summary>
    /// Calibration check of an inclinometer: the tool is set in TestCount positions in turn, and
    /// for each one Start gathers the frames AddData receives for TestTime seconds into a
    /// PelnovelTestResult. With every position in, the spreads of the position averages are held
    /// against the tolerances of InklTestParams, as the core's inclinometer test does; Report gets
    /// the protocol and Complited is raised with the pass/fail bool as sender. A user close only
    /// hides the window; RealClose closes it.
    /// </summary>
    public class PelnovelClbForm : Form
    {
        private readonly InklTestParams prms = new InklTestParams();
        private readonly List<PelnovelTestResult> results = new List<PelnovelTestResult>();
        private PelnovelTestResult current;
        private bool realClose;
        private readonly Label infoLabel = new Label { Dock = DockStyle.Top, Height = 40, TextAlign = ContentAlignment.MiddleCenter };
        private readonly Button startButton = new Button { Dock = DockStyle.Top, Text = "Старт" };
        private readonly TextBox protocolBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly Timer stopTimer = new Timer();

        public PelnovelClbForm()
        {
            Text = "Калибровка";
            Size = new Size(360, 420);
            Controls.Add(protocolBox);
            Controls.Add(startButton);
            Controls.Add(infoLabel);
            startButton.Click += StartPosition;
            stopTimer.Tick += StopPosition;
            FormClosing += (s, e) =>
            {
                if (realClose || e.CloseReason != CloseReason.UserClosing)
                    return;
                e.Cancel = true;
                Hide();
            };
            UpdateNum();
        }

        public string ChSuf { get; set; } = "";

        /// <summary>
        /// Протокол калибровки; null until every position is measured.
        /// </summary>
        public string Report { get; private set; }

        public event EventHandler Complited;

        /// <summary>
        /// Frames count only while a position is being measured.
        /// </summary>
        public void AddData(RegistredData data)
        {
            var res = current;
            if (res != null)
                res.Points.Add(new PelnovelTestPoint(data, ChSuf));
        }

        public void RealClose()
        {
            realClose = true;
            Close();
        }

        private void UpdateNum()
        {
            startButton.Enabled = results.Count < prms.TestCount;
            infoLabel.Text = results.Count < prms.TestCount
                ? "Установите прибор\r\nв положение №" + (results.Count + 1)
                : "Измерение\r\nзавершено";
        }

        private void StartPosition(object sender, EventArgs e)
        {
            startButton.Enabled = false;
            current = new PelnovelTestResult(results.Count + 1);
            stopTimer.Interval = prms.TestTime * 1000;
            stopTimer.Start();
        }

        private void StopPosition(object sender, EventArgs e)
        {
            stopTimer.Stop();
            var res = current;
            current = null;
            res.Stop();
            try
            {
                protocolBox.AppendText(res.ToString());
                results.Add(res);
            }
            catch (InvalidOperationException)
            {
                // An angle with no reading in any frame has no average: the position is asked for
                // again.
                protocolBox.AppendText("Test " + res.Num + ": нет показаний\r\n");
            }
            UpdateNum();
            if (results.Count == prms.TestCount)
                Calc();
        }

        private void Calc()
        {
            double az = results.Max(r => r.Azimut) - results.Min(r => r.Azimut);
            double zen = results.Max(r => r.Zenit) - results.Min(r => r.Zenit);
            double n = results.Max(r => r.N) - results.Min(r => r.N);
            bool ok = az < prms.DiffAZ && zen < prms.DiffZen && n < prms.DiffN;
            var account = new StringBuilder("Отклонения:\r\n");
            account.AppendLine("Азимут: " + az.ToString("0.00"));
            account.AppendLine("Зенит: " + zen.ToString("0.00"));
            account.AppendLine("Магн. накл: " + n.ToString("0.00"));
            account.AppendLine("Прибор " + (ok ? "в норме" : "не в норме"));
            protocolBox.AppendText(account.ToString());
            Report = protocolBox.Text;
            Complited?.Invoke(ok, EventArgs.Empty);
        }
    }
}
