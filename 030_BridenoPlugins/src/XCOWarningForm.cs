using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Warning window of the XCO plug-in: shown while the supervisor is linked
    /// (XCODeviceControlForm's link command), hidden when the link is deleted.
    /// </summary>
    public class XCOWarningForm : Form
    {
        public XCOWarningForm()
        {
            Text = "XCO";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            ClientSize = new Size(300, 60);
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = Color.Red,
                Text = "Супервизор слинкован"
            });
        }

        /// <summary>
        /// Closing only hides the window, so the plug-in can show it again.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
