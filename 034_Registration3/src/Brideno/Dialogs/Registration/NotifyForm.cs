using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// The notice that NotifyProc shows in the main window's corner: title, text and icon, closed
    /// after the given time.
    /// </summary>
    public class NotifyForm : Form
    {
        readonly Label textLabel = new Label { Dock = DockStyle.Fill, Padding = new Padding(8) };
        readonly PictureBox iconBox = new PictureBox { Dock = DockStyle.Left, Width = 48, SizeMode = PictureBoxSizeMode.CenterImage };
        readonly Timer closeTimer = new Timer();

        public NotifyForm()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(320, 120);
            Controls.Add(textLabel);
            Controls.Add(iconBox);
            closeTimer.Tick += (s, e) => { closeTimer.Stop(); Close(); };
        }

        public void SetText(string title, string msg, Icon icon, int time)
        {
            Text = title;
            textLabel.Text = msg;
            iconBox.Image = icon?.ToBitmap();
            closeTimer.Stop();
            closeTimer.Interval = time;
            closeTimer.Start();
        }
    }
}
