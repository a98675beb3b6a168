using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Side panel of the VideoRecorderMpeg plug-in: shows the last camera frame (with its date and
    /// depth caption) and whether the frames are being written to the video file.
    /// </summary>
    public class VideoRecorderMpegControl : UserControl
    {
        readonly PictureBox pViewer;
        readonly Label lblRecord;

        public VideoRecorderMpegControl()
        {
            Size = new Size(330, 270);
            pViewer = new PictureBox { Location = new Point(5, 5), Size = new Size(320, 240), SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle };
            lblRecord = new Label { Location = new Point(5, 250), AutoSize = true, ForeColor = Color.Red };
            Controls.Add(pViewer);
            Controls.Add(lblRecord);
        }

        /// <summary>
        /// Called on the camera's thread for every frame.
        /// </summary>
        public void SetImage(Bitmap image)
        {
            if (IsDisposed || !IsHandleCreated)
                return;
            BeginInvoke(new Action(() =>
            {
                var old = pViewer.Image;
                pViewer.Image = image;
                old?.Dispose();
            }));
        }

        public void RecordOnOff(bool on)
        {
            lblRecord.Text = on ? "Запись" : "";
        }
    }
}
