using System.Drawing;
using System.Windows.Forms;

namespace Registration3
{
    /// <summary>
    /// Короткое уведомление поверх главного окна (например "Настройки загружены!" и номер прибора).
    /// </summary>
    public class SplashForm : Form
    {
        public SplashForm(string caption, string text)
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            Text = caption;
            ClientSize = new Size(320, 80);
            Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.FontFamily, 12f) });
        }
    }
}
