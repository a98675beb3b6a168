/*
 * Computes per-frame peak statistics from a smoothed spectrum, publishes them as channels and
 * shows them on an attached control, and records selected frames to a file. A background pulse is
 * loaded when registration starts, from the last matching .clb file under RecPath. That pulse is
 * copied into the "Y0" array and spliced into raw data at offset 1000. While recording, frames
 * that follow a counter drop are packed by ToByteData into allData, and StopRecord writes them all
 * to one .clb file in a dated folder. When correction is on, GetStatus may send a write command to
 * a VulcanRegistrator and then suppress the next status message.
 */
using System;
using System.IO;
using Brideno;
using System.Linq;
using System.Collections.Generic;
using LorneLioDlt;
using Brideno.Plugins.LPK76;
using System.Timers;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class LPK76Plugin : BasePlugin
    {
        /// <summary>
        /// Counter of the previous frame; a smaller counter on the next frame is taken as the start
        /// of a new frame.
        /// </summary>
        int newFrameBorder;

        bool recordNow = false;

        /// <summary>
        /// Set after a command is sent, so the next GetStatus call only clears it and returns an
        /// empty message, sending nothing that frame.
        /// </summary>
        bool showMessage;

        List<byte[]> allData = new List<byte[]>();

        string forBgInKey = "BG";

        /// <summary>
        /// Works as a new-frame flag: it is set on a counter drop and cleared at the end of
        /// ChannelsCalculated or when the "BG" array is missing. Only flagged frames are recorded
        /// and sent to the control.
        /// </summary>
        bool CorWinError = true;

        /// <summary>
        /// Averaged 512-bin background; all zeros until OpenClbSpec succeeds.
        /// </summary>
        float[] _bgPulse = new float[512];

        public string ClbFile;

        LPK76Control control;

        public override void RegDataReceived(RegData raw)
        {
            // Copies up to 2048 values, truncating longer input and zero-padding shorter input.
            ushort[] arr = new ushort[2048];

            for (int i = 0; i < Math.Min(raw.DataB.Length, arr.Length); i++)
            {
                arr[i] = raw.DataB[i];
            }

            // The background fills indices 1000 to 1511, overwriting any raw values there; the
            // cast to ushort drops fractions.
            for (int i = 0; i < _bgPulse.Length; i++)
            {
                arr[i + 1000] = (ushort)_bgPulse[i];
            }

            raw.DataB = arr;
        }

        /// <summary>
        /// Record layout: DepthCM twice, the marker flag as an int, DataB[34] and DataB[35] widened
        /// to int, DataB[32] as its element type, then the 512 values DataB[36..547]. DataB must
        /// hold at least 548 entries.
        /// </summary>
        private byte[] ToByteData(RegData raw)
        {
            MemoryStream ms = new MemoryStream();

            BinaryWriter bw = new BinaryWriter(ms);

            bw.Write(raw.DepthCM);

            bw.Write(raw.DepthCM);

            bw.Write((raw.Mark.MMPresent) ? 1 : 0);

            bw.Write((int)raw.DataB[34]);
            bw.Write((int)raw.DataB[35]);

            bw.Write(raw.DataB[32]);

            for (int i = 36; i < 548; i++)
            {
                bw.Write(raw.DataB[i]);
            }

            bw.Flush();

            return ms.ToArray();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.RegDataReceived(raw);

            // A frame only counts as new when the counter decreases, for example 57 after 80;
            // equal or rising counters leave the flag unchanged.
            if (raw.Counter < newFrameBorder)
            {
                CorWinError = true;
            }

            newFrameBorder = raw.Counter;

            byte[] b;

            if (recordNow && CorWinError)
            {
                b = ToByteData(raw);

                this.allData.Add(b);
            }

            if (data.FloatArray.ContainsKey("Y0"))
            {
                _bgPulse.CopyTo(data.FloatArray["Y0"], 0);
            }

            if (!data.FloatArray.ContainsKey(forBgInKey))
            {
                CorWinError = false;

                return;
            }

            float[] inData = data.FloatArray[forBgInKey];

            float[] correctedarray = new float[inData.Length];

            // Five-point moving average; the first two and last two bins keep their raw values.
            // For example, neighbours 1, 2, 3, 4, 5 give 3.
            for (int i = 0; i < inData.Length; i++)
            {
                if (i > 1 && i < inData.Length - 2)
                {
                    correctedarray[i] = (inData[i] + inData[i - 1] + inData[i - 2] + inData[i + 1] + inData[i + 2]) / 5f;
                }
                else
                {
                    correctedarray[i] = inData[i];
                }
            }

            int start = 0;

            int end = inData.Length;

            // The search is limited to the first window of the first spectrum, with the bounds
            // ordered whichever of X and Y is larger; otherwise it covers the whole array.
            if (Planshet.Spectrs.Count > 0 && Planshet.Spectrs[0].Windows.Count > 0)
            {
                var window = Planshet.Spectrs[0].Windows[0];

                start = Math.Min(window.X, window.Y);

                end = Math.Max(window.X, window.Y);
            }

            float max = 0f;

            int maxIndex = 0;

            // Edge bins are skipped, as is any bin at least 100 times either neighbour. Because
            // max starts at 0, maxIndex stays 0 when no bin is positive.
            for (int i = start; i < end; i++)
            {
                if (i <= 1 || i >= correctedarray.Length - 1)
                    continue;

                if (correctedarray[i] <= max)
                    continue;

                if (correctedarray[i] / correctedarray[i + 1] >= 100f)
                    continue;

                if (correctedarray[i] / correctedarray[i - 1] >= 100f)
                    continue;

                max = correctedarray[i];

                maxIndex = i;
            }

            int p005Index = 0;

            float temp;

            float min = float.MaxValue;

            // Picks the bin at or after the peak whose value is nearest 5% of the peak, keeping
            // the earlier bin on ties. With max 200 the target is 10, so bins 12 and 9 differ by 2
            // and 1 and the 9 bin wins.
            for (int i = maxIndex; i < correctedarray.Length; i++)
            {
                temp = Math.Abs(max * 0.05f - correctedarray[i]);

                if (temp < min)
                {
                    p005Index = i;

                    min = temp;
                }
            }

            double avr = 0;

            double sum = 0;

            // ZERO1 sums the bins before the peak, each divided by its 1-based position; ABSORB
            // sums the rest, each divided by its index.
            for (int i = 0; i < maxIndex; i++)
            {
                avr += inData[i] / (i + 1);
            }

            for (int i = maxIndex; i < inData.Length; i++)
            {
                sum += inData[i] / i;
            }

            data.Chanels.Set("ZERO1", avr);

            data.Chanels.Set("ABSORB", sum);

            if (CorWinError && control != null && !control.IsDisposed)
            {
                control.SetVals(max, maxIndex, p005Index, raw.DataB[1]);

                control.AddFrame(ToByteData(raw));

                if (control.CorrectionOn)
                {
                    // The low byte of DataB[1] is the current value that the correction step
                    // adjusts.
                    string message = GetStatus(raw.DataB[1] & 255, p005Index, control.CurrentP005, (int)control.CorrWin_numericUpDown.Value, (int)control.CorrKoef_numericUpDown.Value);

                    control.SetStatus(message);
                }
            }

            CorWinError = false;
        }

        /// <summary>
        /// Returns an empty string unless the peak-position error is at least corrWin / 2 (integer
        /// division, so corrWin 5 needs an error of 2) and the adjusted value stays within 0 to
        /// 255.
        /// </summary>
        string GetStatus(int currentP005, int p005Index, int controlP005, int corrWin, int corrKoef)
        {
            string message = "";

            if (showMessage)
            {
                showMessage = false;

                return message;
            }

            int coef = Math.Abs(controlP005 - p005Index);

            if (coef < corrWin / 2)
            {
                return message;
            }

            int newP005 = currentP005 + corrKoef;

            if (newP005 < 0 || newP005 > 255)
            {
                return message;
            }

            // The new value goes into the second byte with 3 in the low byte; for example, 100
            // gives 25603.
            Int32 chislo = (newP005 << 8) + 3;

            var val = (corrKoef > 0) ? "a" : "аа";

            message = "a: " + val;

            message = message + "\nb: " + Math.Abs(corrKoef) + "\nТпмт: " + newP005 + "\n";

            // The message is returned even when no command is sent, but showMessage is set only
            // after a command is sent.
            if (Registrator.CurrentConnected)
            {
                if (Registrator.Current is VulcanRegistrator)
                {
                    Registrator.Current.PerformComand(new RegCommand(RegCommandType.WriteBytes, new decimal[] { chislo }), null);

                    showMessage = true;
                }
            }

            return message;
        }

        /// <summary>
        /// Takes the last name in Directory.GetFiles order whose lowercase form contains the fixed
        /// substring; with no match, the current background is kept.
        /// </summary>
        void LoadBackground()
        {
            string dir = RecPath;

            string[] files;

                files = Directory.GetFiles(dir, "*.clb").Where(f => Path.GetFileName(f).ToLower().Contains("рсруфы")).ToArray();


            if(files.Length > 0)
            {
                ClbFile = files[files.Length - 1];

                OpenClbSpec(ClbFile);
            }
            
        }

        /// <summary>
        /// Each record is 22 skipped bytes followed by 512 UInt16 values. At least five records are
        /// needed: the first two and last two are dropped and the rest are averaged, so seven
        /// records give an average of three.
        /// </summary>
        public void OpenClbSpec(string fileName)
        {
            var spc = new List<float[]>();

            using (FileStream fs = File.Open(fileName, FileMode.Open))
            {
                float[] current;

                BinaryReader br;

                while (fs.Position < fs.Length)
                {
                    current = new float[512];

                    br = new BinaryReader(fs);

                    br.ReadBytes(22);

                    for (int i = 0; i < current.Length; i++)
                    {
                        current[i] = br.ReadUInt16();
                    }

                    spc.Add(current);
                }
            }

            if (spc.Count <= 4)
                return;

            spc.RemoveAt(0);
            spc.RemoveAt(0);
            spc.RemoveAt(spc.Count - 1);
            spc.RemoveAt(spc.Count - 1);

            float count = spc.Count;

            float[] pulse = new float[512];

            foreach (var item in spc)
            {
                for (int i = 0; i < item.Length; i++)
                {
                    pulse[i] = pulse[i] + item[i];
                }
            }

            for (int i = 0; i < pulse.Length; i++)
            {
                pulse[i] = pulse[i] / count;
            }

            // Replacing the array reference lets the next frames use the new background.
            _bgPulse = pulse;

            if (control != null)
            {
                control.ClbFile_label.Text = Path.GetFileName(fileName);
            }
        }

        public override void StartRegistring()
        {
            LoadBackground();
        }

        public override object GetControl(object param)
        {
            // Each call replaces the stored control, so only the latest one receives updates.
            control = new LPK76Control(this);

            return control;
        }

        public static string RecPath
        {
            get
            {
                string path = RegPaths.RecordedDataPath + "//ЧОЗС_РПО";

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                return path;
            }
        }

        public override void StartRecord()
        {
            base.StartRecord();

            // Clearing the list discards frames kept from an earlier run.
            allData = new List<byte[]>();

            recordNow = true;
        }

        public override void StopRecord()
        {
            base.StopRecord();

            recordNow = false;

            // Creates one folder per stop, named by the date string. The file is named after
            // Planshet.Name and overwritten if it exists, with records concatenated without
            // separators.
            string dir = $"{RecPath}//{StringExtentions.GetDateString(true)}";
            Directory.CreateDirectory(dir);

            using (FileStream fs = new FileStream($"{dir}//{Planshet.Name}.clb", FileMode.Create))
            {
                foreach (var item in allData)
                {
                    fs.Write(item, 0, item.Length);
                }
            }

            allData = new List<byte[]>();
        }
    }
}
