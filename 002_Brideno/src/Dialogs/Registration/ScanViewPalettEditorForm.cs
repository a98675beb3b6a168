using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Редактор палитры развёртки: точки (значение, цвет) в таблице свойств; по OK палитра
    /// отсортирована по значениям.
    /// </summary>
    public class ScanViewPalettEditorForm : Form
    {
        public ScanViewPalett Palett { get; }

        public ScanViewPalettEditorForm(ScanViewPalett palett)
        {
            Palett = palett;
            var grid = new PropertyGrid() { Dock = DockStyle.Fill, SelectedObject = palett, ToolbarVisible = false };
            var ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right, Width = 85 };
            var cancel = new Button() { Text = "Cancel".Loc("Отмена"), DialogResult = DialogResult.Cancel, Dock = DockStyle.Right, Width = 85 };
            var buttons = new Panel() { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            Controls.AddRange(new Control[] { grid, buttons });
            ClientSize = new System.Drawing.Size(400, 350);
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = ok;
            CancelButton = cancel;
            FormClosing += (s, e) => { if (DialogResult == DialogResult.OK) Palett.Sort(); };
        }
    }
}
