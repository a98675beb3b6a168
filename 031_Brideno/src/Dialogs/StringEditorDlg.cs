using System.Windows.Forms;

namespace Brideno.Dialogs
{
    /// <summary>
    /// Окно текста (например, событий регистратора): richTextBox с текстом и кнопка закрытия;
    /// OK отдаёт изменённый текст в Value.
    /// </summary>
    public class StringEditorDlg : Form
    {
        public RichTextBox richTextBox;

        public StringEditorDlg(string text)
        {
            richTextBox = new RichTextBox() { Dock = DockStyle.Fill, Text = text, WordWrap = false };
            var ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Width = 90 };
            var cancel = new Button() { Text = "Cancel".Loc("Отмена"), DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(richTextBox);
            Controls.Add(buttons);
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(600, 420);
            StartPosition = FormStartPosition.CenterParent;
        }

        public string Value => richTextBox.Text;
    }
}
