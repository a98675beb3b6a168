using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Dialogs
{
    /// <summary>
    /// Small window shown while a long operation runs on the calling thread (Registration3's start,
    /// Horiz file list and charge, constants import): the caption and a running bar. Show paints it
    /// at once; Close(true) closes and releases it and may be called again.
    /// </summary>
    public class ActiveProgressIndicator : Form
    {
        private readonly Label captionLabel;
        private readonly ProgressBar bar;
        private readonly Button cancelButton;

        public ActiveProgressIndicator(string caption)
        {
            captionLabel = new Label { Text = caption, Dock = DockStyle.Top, Height = 36, TextAlign = ContentAlignment.MiddleCenter };
            bar = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee };
            cancelButton = new Button { Text = "Отмена", Dock = DockStyle.Bottom };
            cancelButton.Click += (s, e) => Close(true);
            Controls.Add(cancelButton);
            Controls.Add(bar);
            Controls.Add(captionLabel);
            Text = caption;
            ClientSize = new Size(360, 96);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
        }

        public bool HideCancelButton
        {
            get { return !cancelButton.Visible; }
            set { cancelButton.Visible = !value; }
        }

        /// <summary>
        /// Period of the running bar in milliseconds.
        /// </summary>
        public int PeriodMs
        {
            get { return bar.MarqueeAnimationSpeed; }
            set { bar.MarqueeAnimationSpeed = value; }
        }

        public new void Show()
        {
            base.Show();
            Refresh();
        }

        public void Close(bool dispose)
        {
            if (IsDisposed)
                return;
            Close();
            if (dispose)
                Dispose();
        }
    }
}
