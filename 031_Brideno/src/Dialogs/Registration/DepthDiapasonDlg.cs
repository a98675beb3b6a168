using System;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Ввод интервала глубин (кровля, подошва в метрах) и, если не скрыт, шага.
    /// </summary>
    public class DepthDiapasonDlg : Form
    {
        private NumericUpDown Up_numeric;
        private NumericUpDown Down_numeric;
        private NumericUpDown Step_numeric;
        private Label Step_label;

        public DepthDiapasonDlg()
        {
            NumericUpDown Num(int top) => new NumericUpDown() { Left = 150, Top = top, Width = 120, DecimalPlaces = 2, Minimum = -100000, Maximum = 100000 };
            Label Lbl(string text, int top) => new Label() { Text = text, Left = 12, Top = top + 3, AutoSize = true };
            Up_numeric = Num(12);
            Down_numeric = Num(40);
            Step_numeric = Num(68);
            Step_label = Lbl("Step, m".Loc("Шаг, м"), 68);
            var ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Left = 94, Top = 104, Width = 85 };
            var cancel = new Button() { Text = "Cancel".Loc("Отмена"), DialogResult = DialogResult.Cancel, Left = 185, Top = 104, Width = 85 };
            Controls.AddRange(new Control[] { Lbl("Top, m".Loc("Кровля, м"), 12), Up_numeric, Lbl("Bottom, m".Loc("Подошва, м"), 40), Down_numeric, Step_label, Step_numeric, ok, cancel });
            Text = "Depth interval".Loc("Интервал глубин");
            ClientSize = new System.Drawing.Size(284, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Интервал; чтение строит новый DepthDiapason из введённых метров
        /// </summary>
        public DepthDiapason Diapason
        {
            get { return new DepthDiapason(Up_numeric.Value, Down_numeric.Value); }
            set
            {
                if (value == null)
                    return;
                Up_numeric.Value = Math.Max(Up_numeric.Minimum, Math.Min(Up_numeric.Maximum, value.UpM));
                Down_numeric.Value = Math.Max(Down_numeric.Minimum, Math.Min(Down_numeric.Maximum, value.DownM));
            }
        }

        public decimal Step
        {
            get { return Step_numeric.Value; }
            set { Step_numeric.Value = Math.Max(Step_numeric.Minimum, Math.Min(Step_numeric.Maximum, value)); }
        }

        public void HideStep()
        {
            Step_label.Visible = Step_numeric.Visible = false;
        }
    }
}
