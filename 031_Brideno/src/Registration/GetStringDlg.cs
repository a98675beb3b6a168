using System.Windows.Forms;

namespace Brideno.Registration
{
    /// <summary>
    /// Ввод строки: заголовок окна - подсказка, Selected - введённая строка.
    /// </summary>
    public class GetStringDlg : Form
    {
        private TextBox String_textBox;
        private Button OK_button;
        private Button Cancel_button;

        public GetStringDlg()
        {
            String_textBox = new TextBox() { Left = 12, Top = 12, Width = 360 };
            OK_button = new Button() { Text = "OK", DialogResult = DialogResult.OK, Left = 196, Top = 44, Width = 85 };
            Cancel_button = new Button() { Text = "Cancel".Loc("Отмена"), DialogResult = DialogResult.Cancel, Left = 287, Top = 44, Width = 85 };
            ClientSize = new System.Drawing.Size(384, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = OK_button;
            CancelButton = Cancel_button;
            Controls.AddRange(new Control[] { String_textBox, OK_button, Cancel_button });
        }

        /// <summary>
        /// Введённая строка
        /// </summary>
        public string Selected
        {
            get { return String_textBox.Text; }
            set { String_textBox.Text = value; }
        }
    }
}
