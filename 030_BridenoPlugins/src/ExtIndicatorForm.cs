using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Window of the external needle indicator (ExtIndicator485): shows the state of the RS-485
    /// exchange with it. Closing it only hides it, because the plug-in keeps one window.
    /// </summary>
    public class ExtIndicatorForm : Form
    {
        readonly Label state_label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        public ExtIndicatorForm()
        {
            Text = "Стрелочный индикатор";
            ClientSize = new Size(260, 60);
            Controls.Add(state_label);
            SetState("loss", false);
        }

        /// <summary>
        /// Shows the exchange state; ok paints it green, otherwise red.
        /// </summary>
        public void SetState(string text, bool ok)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => SetState(text, ok)));
                return;
            }
            state_label.Text = text;
            state_label.ForeColor = ok ? Color.Green : Color.Red;
        }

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
