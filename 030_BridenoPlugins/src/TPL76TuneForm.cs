using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Tuning window of one TPL76 channel (TPL76.TuneIU): edits the channel's U and I on a clone of
    /// its settings item and shows the supply's measured U and I from each frame. TPL76 takes the
    /// values over when the window closes with OK.
    /// </summary>
    public class TPL76TuneForm : Form
    {
        readonly NumericUpDown numU;
        readonly NumericUpDown numI;
        readonly Label lblMeasured;

        public object Item { get; }

        public TPL76TuneForm(TPLChSettingsItem item)
        {
            Item = item;
            Text = item.Name;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(260, 140);

            numU = new NumericUpDown { Location = new Point(90, 10), Maximum = 1000, Value = item.U };
            numI = new NumericUpDown { Location = new Point(90, 40), Maximum = 10000, Value = item.I };
            numU.ValueChanged += (s, e) => item.U = (int)numU.Value;
            numI.ValueChanged += (s, e) => item.I = (int)numI.Value;
            lblMeasured = new Label { Location = new Point(10, 72), AutoSize = true };

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(90, 105) };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(172, 105) };
            ok.Click += (s, e) => Close();
            cancel.Click += (s, e) => Close();

            Controls.AddRange(new Control[] {
                new Label { Text = "U, В", Location = new Point(10, 12), AutoSize = true }, numU,
                new Label { Text = "I, мА", Location = new Point(10, 42), AutoSize = true }, numI,
                lblMeasured, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public void SetData(RegData raw)
        {
            if (IsDisposed)
                return;
            string text = "U = " + raw.U + " В; I = " + raw.I + " мА";
            if (InvokeRequired)
                BeginInvoke(new Action(() => lblMeasured.Text = text));
            else
                lblMeasured.Text = text;
        }
    }
}
