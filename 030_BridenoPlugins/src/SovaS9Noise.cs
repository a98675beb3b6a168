/*
 * Shows noise samples on a side-panel control, records them to a capture file while recording, and
 * lists that file in each written interval. Each received frame is rewritten in place and then
 * replaced by a larger buffer. That buffer holds the frame plus spectrum magnitudes. The control
 * is shared statically, so data reaches it only after GetSidePanelControl has run.
 */
using TalleTro.Ctrl;
using System;
using System.IO;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using System.Text.Json;
namespace Brideno.Plugins
{
    public class SovaS9Noise : BasePlugin
    {
        /// <summary>
        /// Static, so the control created most recently is the one every instance feeds.
        /// </summary>
        static SnmControl senCtrl;
        string currentCapFile;
        PerfCounter perfCounter = new PerfCounter();
        public override object GetSidePanelControl()
        {
            senCtrl = new SnmControl();
            senCtrl.Width = 800;

            senCtrl.Height = 600;

            return senCtrl;
        }
        public override void StartRecord()
        {
            // The path is set even without a control, so WritingInterval still checks it.
            currentCapFile = Path.Combine(RegPaths.RecordedDataPath, "Sova" + Brideno.StringExtentions.GetDateString(true) + ".snm");
            if (senCtrl == null)
                return;
            if (senCtrl.IsDisposed)
                return;
            senCtrl.StartRecording(currentCapFile);

        }
        public override void StopRecord()
        {
            if (senCtrl == null)
                return;
            if (senCtrl.IsDisposed)
                return;
            senCtrl.StopRecording();


        }
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.WritingInterval(fileName, info, session);
            // File.Exists returns false for a null path, so nothing is added before the first
            // StartRecord.
            if (fileName != null && File.Exists(currentCapFile))
                info.OtherFormatFiles.Add(currentCapFile);
        }
        public override void RegDataReceived(RegData raw)

        {
            // 2144 words are needed because the later copy reads that many, not just the 35 + 2048
            // samples.
            if (raw.DataB.Length < 2144)
                return;
            int len = 2048;
            short[] arr = new short[len];
            double[] spectrum = new double[len];
            double[] magnitudes = new double[len];
            double[] A = new double[len];
            for (int i = 0; i < len; i++)
            {
                arr[i] = (short)raw.DataB[i + 35];
                // Flipping the top bit turns offset-binary into signed form and writes it back
                // into the frame, for example 40000 becomes 7232 and 0 becomes -32768.
                raw.DataB[i + 35] = (ushort)(short)(arr[i] - 32768);
                arr[i] = (short)raw.DataB[i + 35] ;

                A[i] = arr[i];
            }

            if (raw.HasNewData && senCtrl != null && !senCtrl.IsDisposed)
                senCtrl.SetData(raw.DepthCM, arr);

            // Summing with cos + sin computes a direct discrete Hartley transform, about 4.2
            // million multiply-adds per frame.
            double derivatheta = 2 * Math.PI;
            for (int r = 0; r < len; r++)
            {
                for (int m = 0; m < len; m++)
                {
                    spectrum[r] += A[m] * (Math.Cos(derivatheta * r * m / len) + Math.Sin(derivatheta * r * m / len));
                }
            }
            for (int i = 0; i < len; i++)
            {
                magnitudes[i] = Math.Abs(spectrum[i]) / len;
            }
            // The copy carries the already converted samples, and indexes 2144 to 3000 stay zero.
            var DataB = new ushort[6000];
            for (int j = 0; j < 2144; j++)
                DataB[j] = raw.DataB[j];
            // Starting at 1 skips the DC bin, so index 3000 stays zero and bin i lands at 3000 +
            // i, up to 5047, scaled by 100.
            for (int i = 1; i < len; i++)
            {
                DataB[i + 3000] = (ushort)((magnitudes[i]) * 100);


            }

            raw.DataB = DataB;
        }
    }
}
