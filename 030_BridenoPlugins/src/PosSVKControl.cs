/*
 * Shows a fixed-size image, a status line, a progress bar and a red decode-error label, each
 * updated by outside callers through the public setters; the reset button passes its click to the
 * assigned POS_SVK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class PosSVKControl : UserControl
    {
        private POS_SVK pos_svk;
        public POS_SVK POS_SVK 
        {
            get { return pos_svk; }
            set { pos_svk = value; 
            }

        }
        public PosSVKControl()
        {
            InitializeComponent();

            // Initialize PictureBox with dummy bitmap and fixed size
            pictureBox.Image = new Bitmap(pictureBox.Width, pictureBox.Height);
            posStatus.Text = "";
        }

        /// <summary>
        /// Sets the displayed image in the PictureBox by drawing the given bitmap onto it.
        /// </summary>
        public void SetImage(Bitmap bmp)
        {
            // The new bitmap is drawn at the origin into the existing image, so the box keeps its
            // size and any area the new bitmap does not cover keeps its old pixels.
            using (Graphics g = Graphics.FromImage(pictureBox.Image))
            {
                g.DrawImage(bmp, 0, 0);
            }
            // The Image reference is unchanged, so the box must be told to repaint.
            pictureBox.Invalidate();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (POS_SVK == null) return;
            POS_SVK.ResetCompression();

        }
        public void SetStatus(string st)
        {
            posStatus.Text = st;

        }

        public void SetProgress(int p)
        {
            // Out-of-range values are ignored rather than throwing; with the default 0–100 range,
            // 150 leaves the bar unchanged.
            if (p >= progressBar1.Minimum && p <= progressBar1.Maximum)
                progressBar1.Value = p;

        }

        public void SetDecodeErrorState(bool ok)
        {
            toolTipDecodeError.Visible = !ok;
        }
    }
}
