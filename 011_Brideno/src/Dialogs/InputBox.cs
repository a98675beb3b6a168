using System.Windows.Forms;

namespace Brideno
{
    /// <summary>
    /// Окно ввода одной строки (PriborComandStringEditor): поле ввода, OK и Отмена.
    /// </summary>
    public class InputBox : Form
    {
        public TextBox txtInputString;

        public InputBox()
        {
            txtInputString = new TextBox() { Dock = DockStyle.Top };
            var ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Width = 90 };
            var cancel = new Button() { Text = "Cancel".Loc("Отмена"), DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(txtInputString);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(420, 60);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
