using System.Windows.Forms;

namespace Brideno.Dialogs.PerfCalcZENRARA
{
    /// <summary>
    /// Новый модуль перфоратора для расчёта привязки (PerfCalcZENRARADlg): имя и длина, м.
    /// </summary>
    public class AddModuleDlg : Form
    {
        readonly TextBox Name_textBox = new TextBox() { Dock = DockStyle.Top };
        readonly NumericUpDown Len_numericUpDown = new NumericUpDown() { Dock = DockStyle.Top, DecimalPlaces = 2, Maximum = 1000 };

        public AddModuleDlg()
        {
            var ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Width = 90 };
            var cancel = new Button() { Text = "Cancel".Loc("Отмена"), DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(Len_numericUpDown);
            Controls.Add(new Label() { Dock = DockStyle.Top, Text = "Length, m".Loc("Длина, м") });
            Controls.Add(Name_textBox);
            Controls.Add(new Label() { Dock = DockStyle.Top, Text = "Module".Loc("Модуль") });
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "Module".Loc("Модуль");
            ClientSize = new System.Drawing.Size(300, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }

        public PVR_Module SelectedModule => new PVR_Module() { Name = Name_textBox.Text, Len = Len_numericUpDown.Value };
    }
}
