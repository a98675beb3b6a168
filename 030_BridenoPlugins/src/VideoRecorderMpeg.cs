/*
 * Captures frames from a camera chosen in a dialog when the registrator connects, stamps each
 * frame with the date, time and latest depth, and shows it in the side panel control. While
 * recording, frames also go to an MPEG-4 file, written no faster than the configured frame rate.
 * StartRecord and StopRecord open and close the shared writer under the same lock the frame
 * handler takes. RegDataReceived updates the depth that the next overlay shows.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Brideno.Dialogs;

using AForge.Video;
using AForge.Video.DirectShow;
using AForge.Video.FFMPEG;
using System.Drawing;

namespace Brideno.Plugins
{
    public class VideoRecorderMpeg : BasePlugin
    {
        static VideoRecorderMpegControl control;
        static VideoCaptureDevice FinalFrame;

        DateTime lastFrame = DateTime.Now;
        static VideoFileWriter writer = new VideoFileWriter();
        bool Recording = false;

        int FrameRate = 10;
        int vWidth = 640;
        int vHeight = 480;
        int BitRate = 5000000;

        double depth = 0;

        Color textColor = Color.Red;
        int textSize = 16;

        public override object GetSidePanelControl() { return control = new VideoRecorderMpegControl(); }

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            // The capture device is static, so a camera started by an earlier activation is
            // stopped before new settings apply.
            if (FinalFrame != null) FinalFrame.Stop();

            int argv;

            // Only the low 24 bits are used as RGB and alpha stays opaque; for example, 0xFF8000
            // gives R=255, G=128, B=0.
            if (ArgParams.ContainsKey("TC")&&Utils.TryParseDecHexInt32(ArgParams["TC"], out argv)) textColor = Color.FromArgb((argv >> 16) & 0xFF, (argv >> 8) & 0xFF, argv & 0xFF);
            if (ArgParams.ContainsKey("TS")&&int.TryParse(ArgParams["TS"], out int ts)) textSize = ts;
            if (ArgParams.ContainsKey("FR")&&int.TryParse(ArgParams["FR"], out int fr)) FrameRate = fr;
        }

        public override void RegistratorConnected()
        {
            var videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);

            if (videoDevices.Count == 0)
            {
                MessageBox.Show("Camera", this.Planshet.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var deviceArray = videoDevices.Cast<FilterInfo>().ToArray();

            var dlg = new OneItemSelectDlg(deviceArray.Select((d) => d.Name).ToArray()) { StartPosition = FormStartPosition.CenterScreen, Text = "Select camera" };

            if (dlg.ShowDialog() != DialogResult.OK) return;

            var monikerString = dlg.SelectedItem as string;

            // The dialog returns a display name, which is matched back to its device entry to get
            // the moniker the capture device needs.
            FinalFrame = new VideoCaptureDevice(deviceArray.FirstOrDefault((a) => a.Name == monikerString).MonikerString);
            FinalFrame.NewFrame += FinalFrame_NewFrame;
            FinalFrame.Start();
        }

        private void FinalFrame_NewFrame(object sender, NewFrameEventArgs eventArgs)
        {
            // Frames are dropped until GetSidePanelControl has created the panel.
            if (control == null) return;

            // Every frame is scaled to vWidth by vHeight so it matches the size the writer was
            // opened with.
            var image = new Bitmap(eventArgs.Frame, new Size(vWidth, vHeight));

            DrawText(image);

            // At FrameRate 10 the interval is 100 ms, so a camera delivering a frame every 33 ms
            // has about every third frame written.
            double interval = 1000.0 / FrameRate;

            lock (writer)
            if (Recording)
            {
                TimeSpan td=DateTime.Now-lastFrame;
                if (td.TotalMilliseconds >= interval)
                {
                    writer.WriteVideoFrame(image);
                    lastFrame = DateTime.Now;
                }
            }

            control.SetImage(image);
        }

        public override void StartRecord()
        {
            if (control != null) control.RecordOnOff(true);

            string well = WellInfo.CurrentWellInfo.Well.NormalizeFileName();
            // The name has the form Video.<date>-<planshet name>.<well>.mp4 inside the recorded
            // data folder.
            string filename = Path.Combine(RegPaths.RecordedDataPath, String.Concat(new[] { @"Video.", StringExtentions.GetDateString(true), @"-", this.Planshet.Name, @".", well, @".mp4" }));

            lock (writer)
            {
                writer.Open(filename, vWidth, vHeight, FrameRate, VideoCodec.MPEG4, BitRate);
                Recording = true;
            }
        }

        public override void StopRecord()
        {
            // The flag clears and the writer closes under the lock the frame handler takes, so no
            // frame reaches a closed writer.
            lock (writer)
            {
                Recording = false;
                writer.Close();
            }

            if (control != null) control.RecordOnOff(false);
        }

        public override void RegistratorDisconnected()
        {
            if (FinalFrame != null)
            {
                FinalFrame.Stop();
            }
        }

        void DrawText(Bitmap bitmap)
        {
            // Depth is shown with one decimal, using the value from the most recent
            // RegDataReceived call.
            string txt = String.Concat(new[] { DateTime.Now.ToShortDateString(), "; ", DateTime.Now.ToLongTimeString(), "; Глубина:", depth.ToString("F1"), "М; " });
            Font font = new Font("Arial", textSize);

            using (var g = Graphics.FromImage(bitmap)) g.DrawString(txt, font, new SolidBrush(textColor), 5, 5);
        }

        public override void RegDataReceived(RegData raw)
        {
            depth = raw.Depth_M;
        }
    }
}
