using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Ввод новой глубины магнитной метки (IntervalMMCorrectionForm): глубина текстом и
    /// признак "сместить и следующие метки" на ту же величину.
    /// </summary>
    public class GetNewMMDepthForm : Form
    {
        readonly TextBox Depth_textBox = new TextBox() { Dock = DockStyle.Top };
        readonly CheckBox ShiftOther_checkBox = new CheckBox() { Dock = DockStyle.Top, Text = "Shift the following marks".Loc("Сместить следующие метки") };

        public GetNewMMDepthForm()
        {
            var ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Width = 90 };
            var cancel = new Button() { Text = "Cancel".Loc("Отмена"), DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(ShiftOther_checkBox);
            Controls.Add(Depth_textBox);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(320, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Введённая глубина, м (текстом, как ввёл пользователь)
        /// </summary>
        public string SelectedText => Depth_textBox.Text;

        public bool ShiftOther => ShiftOther_checkBox.Checked;
    }
}
