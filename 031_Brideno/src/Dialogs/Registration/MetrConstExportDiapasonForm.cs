using System;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Диапазон и шаг значений для выгрузки метрологической зависимости в Excel.
    /// </summary>
    public class MetrConstExportDiapasonForm : Form
    {
        readonly NumericUpDown From_num = new NumericUpDown() { DecimalPlaces = 3, Minimum = decimal.MinValue, Maximum = decimal.MaxValue, Width = 120 };
        readonly NumericUpDown To_num = new NumericUpDown() { DecimalPlaces = 3, Minimum = decimal.MinValue, Maximum = decimal.MaxValue, Width = 120 };
        readonly NumericUpDown Step_num = new NumericUpDown() { DecimalPlaces = 3, Minimum = 0.001m, Maximum = decimal.MaxValue, Width = 120 };

        public MetrConstExportDiapasonForm(double min, double max, double step)
        {
            From_num.Value = (decimal)min;
            To_num.Value = (decimal)max;
            Step_num.Value = Math.Max(Step_num.Minimum, (decimal)step);
            var table = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 2 };
            table.Controls.Add(new Label() { Text = "From".Loc("От"), AutoSize = true });
            table.Controls.Add(From_num);
            table.Controls.Add(new Label() { Text = "To".Loc("До"), AutoSize = true });
            table.Controls.Add(To_num);
            table.Controls.Add(new Label() { Text = "Step".Loc("Шаг"), AutoSize = true });
            table.Controls.Add(Step_num);
            var ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Width = 90 };
            var cancel = new Button() { Text = "Cancel".Loc("Отмена"), DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "Export to Excel".Loc("Выгрузка в Excel");
            ClientSize = new System.Drawing.Size(280, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }

        public double From => (double)From_num.Value;
        public double To => (double)To_num.Value;
        public double Step => (double)Step_num.Value;
    }
}
