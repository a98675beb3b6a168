using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Side panel of the MND-45 calibration plug-in: opens the bench's serial port (MND45_Calib reads
    /// "counter position ..." lines from it), sets the averaging time TAU and shows the last line,
    /// the counter, the position, the averaged count rate and the tool's zone counts.
    /// </summary>
    public class MND45_Calib_Control : UserControl
    {
        public Label Line_label;
        public Label Counter_label;
        readonly Label posLabel;
        readonly Label avgLabel;
        readonly Label mndLabel;
        readonly ComboBox portCombo;
        readonly NumericUpDown tauNumeric;

        public MND45_Calib_Control()
        {
            Size = new Size(220, 230);
            portCombo = new ComboBox { Location = new Point(5, 5), Width = 90, DropDownStyle = ComboBoxStyle.DropDownList };
            portCombo.Items.AddRange(SerialPort.GetPortNames());
            if (portCombo.Items.Count > 0)
                portCombo.SelectedIndex = 0;
            var openButton = new Button { Text = "Открыть", Location = new Point(100, 4), Width = 55 };
            var closeButton = new Button { Text = "Закрыть", Location = new Point(160, 4), Width = 55 };
            openButton.Click += (s, e) => { if (portCombo.SelectedItem != null) MND45_Calib.OpenPort((string)portCombo.SelectedItem); };
            closeButton.Click += (s, e) => MND45_Calib.ClosePort();
            tauNumeric = new NumericUpDown { Location = new Point(60, 35), Width = 80, Maximum = 100000, Value = 3000 };
            Line_label = new Label { Location = new Point(5, 65), AutoSize = true, Text = "----" };
            Counter_label = new Label { Location = new Point(5, 90), AutoSize = true, Text = "----" };
            posLabel = new Label { Location = new Point(5, 115), AutoSize = true };
            avgLabel = new Label { Location = new Point(5, 140), AutoSize = true };
            mndLabel = new Label { Location = new Point(5, 165), AutoSize = true };
            Controls.AddRange(new Control[] { portCombo, openButton, closeButton,
                new Label { Text = "TAU", Location = new Point(5, 38), AutoSize = true }, tauNumeric,
                Line_label, Counter_label, posLabel, avgLabel, mndLabel });
        }

        public decimal TAU => tauNumeric.Value;

        public void SetData(int counter, int pos)
        {
            posLabel.Text = "Положение: " + pos;
        }

        public void SetData(RegistredData data)
        {
            if (data.Chanels.ContainsKey("MND_AVG"))
                Show(avgLabel, "MND_AVG: " + data.Chanels["MND_AVG"].ToString("F1"));
        }

        public void SetMNDData(int mnd_z1, int nnk_z2, int nf, int ns)
        {
            Show(mndLabel, "МНД " + mnd_z1 + "; ННК " + nnk_z2 + "; " + nf + "; " + ns);
        }

        void Show(Label label, string text)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
                BeginInvoke(new Action(() => label.Text = text));
            else
                label.Text = text;
        }
    }
}
