using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno
{
    /// <summary>
    /// Редактор выражения кривой (CurveExpressionEditor): выражение или, в многострочном режиме,
    /// по одному выражению в строке; справа - доступные каналы прибора (двойной щелчок вставляет строку).
    /// </summary>
    public class CurveExpressionEditorForm : Form
    {
        private TextBox Expression_textBox;
        private TextBox Channels_textBox;
        private Button OK_button;
        private Button Cancel_button;

        public CurveExpressionEditorForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Expression_textBox = new TextBox() { Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 10f) };
            Channels_textBox = new TextBox() { Dock = DockStyle.Right, Width = 220, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            OK_button = new Button() { Text = "OK", DialogResult = DialogResult.OK, Width = 90 };
            Cancel_button = new Button() { Text = "Cancel".Loc("Отмена"), DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { Cancel_button, OK_button });
            Channels_textBox.DoubleClick += Channels_textBox_DoubleClick;

            ClientSize = new Size(640, 320);
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = OK_button;
            CancelButton = Cancel_button;
            Controls.Add(Expression_textBox);
            Controls.Add(Channels_textBox);
            Controls.Add(buttons);
        }

        /// <summary>
        /// Выражение (в многострочном режиме - строки через CRLF)
        /// </summary>
        public string Expression
        {
            get { return Expression_textBox.Text; }
            set { Expression_textBox.Text = value; }
        }

        public bool MultiLine
        {
            get { return Expression_textBox.Multiline; }
            set
            {
                Expression_textBox.Multiline = value;
                Expression_textBox.ScrollBars = value ? ScrollBars.Vertical : ScrollBars.None;
                // Enter must start a new line in multi-line mode rather than press OK.
                AcceptButton = value ? null : OK_button;
            }
        }

        /// <summary>
        /// Каналы прибора, как их отдаёт PriborConfig.GetChanelsListString
        /// </summary>
        public string ChannelsInfo
        {
            get { return Channels_textBox.Text; }
            set
            {
                Channels_textBox.Text = value;
                Channels_textBox.Visible = !string.IsNullOrEmpty(value);
            }
        }

        private void Channels_textBox_DoubleClick(object sender, EventArgs e)
        {
            int line = Channels_textBox.GetLineFromCharIndex(Channels_textBox.SelectionStart);
            if (line < 0 || line >= Channels_textBox.Lines.Length)
                return;
            Expression_textBox.SelectedText = Channels_textBox.Lines[line].Trim();
            Expression_textBox.Focus();
        }
    }
}
