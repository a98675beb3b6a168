/*
 * A label that keeps the clipboard's text and image across a left double-click.
 */
using System.Windows.Forms;

namespace Brideno
{
    public class MyLabel : Label
    {
        private const int WM_LBUTTONDBLCLK = 0x203;

        private System.ComponentModel.IContainer components;

        public MyLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Saves the clipboard text and image before the base label handles the double-click and
        /// writes them back afterwards, so they replace anything that handling put there. Empty
        /// text or a missing image is not written back.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_LBUTTONDBLCLK)
            {
                var s = Clipboard.GetText();
                var i = Clipboard.GetImage();
                base.WndProc(ref m);
                if (i != null)
                    Clipboard.SetImage(i);
                if (!string.IsNullOrEmpty(s))
                    Clipboard.SetText(s);
            }
            else
            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
