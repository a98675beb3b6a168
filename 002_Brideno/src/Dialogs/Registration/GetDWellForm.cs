using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Ввод диаметра скважины в миллиметрах; начальное значение передаётся в конструкторе.
    /// </summary>
    public class GetDWellForm : Form
    {
        private NumericUpDown D_numeric;

        public GetDWellForm(int dMM)
        {
            D_numeric = new NumericUpDown() { Left = 150, Top = 12, Width = 120, Minimum = 0, Maximum = 10000 };
            D_numeric.Value = System.Math.Max(0, System.Math.Min(10000, dMM));
            var label = new Label() { Text = "Well diameter, mm".Loc("Диаметр скважины, мм"), Left = 12, Top = 15, AutoSize = true };
            var ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Left = 94, Top = 48, Width = 85 };
            var cancel = new Button() { Text = "Cancel".Loc("Отмена"), DialogResult = DialogResult.Cancel, Left = 185, Top = 48, Width = 85 };
            Controls.AddRange(new Control[] { label, D_numeric, ok, cancel });
            Text = "Well diameter".Loc("Диаметр скважины");
            ClientSize = new System.Drawing.Size(284, 84);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public int SelectedD_MM => (int)D_numeric.Value;
    }
}
