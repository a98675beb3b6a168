using System;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins.MetrEtalonGK
{
    /// <summary>
    /// Measures the reference of each depth ring: the operator starts a ring, the readings given
    /// through SetValue during the measuring time are averaged into its result.
    /// </summary>
    public class EtalonMeasurngKVForm : Form
    {
        private readonly MetrEtalonKVControl[] rings;
        private readonly NumericUpDown secondsInput = new NumericUpDown { Minimum = 1, Maximum = 3600, Value = 10 };
        private readonly Timer timer = new Timer { Interval = 1000 };
        private MetrEtalonKVControl activeRing;
        private int elapsedSeconds;

        public string CurveName { get; }
        public DateTime Time { get; private set; }
        public double[] Etalons => rings.Select(r => r.Etalon).ToArray();
        public double[] Results => rings.Select(r => r.Result).ToArray();

        public EtalonMeasurngKVForm(string curveName, int ringsCount)
        {
            CurveName = curveName;
            Text = "Измерение эталонов " + curveName;
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true };
            panel.Controls.Add(new Label { AutoSize = true, Text = "Время измерения, с" });
            panel.Controls.Add(secondsInput);
            rings = new MetrEtalonKVControl[ringsCount];
            for (int i = 0; i < ringsCount; i++)
            {
                rings[i] = new MetrEtalonKVControl(i + 1, 100);
                rings[i].StartClicked += Ring_StartClicked;
                panel.Controls.Add(rings[i]);
            }
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancelButton = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            panel.Controls.Add(okButton);
            panel.Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Controls.Add(panel);
            timer.Tick += Timer_Tick;
            FormClosing += (s, e) => { timer.Stop(); Time = DateTime.Now; };
        }

        public void SetValue(double val)
        {
            if (activeRing != null)
                activeRing.AddData(val);
        }

        private void Ring_StartClicked(object sender, EventArgs e)
        {
            activeRing = (MetrEtalonKVControl)sender;
            elapsedSeconds = 0;
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (++elapsedSeconds < secondsInput.Value)
                return;
            timer.Stop();
            activeRing.Complited = true;
            activeRing = null;
        }
    }
}
