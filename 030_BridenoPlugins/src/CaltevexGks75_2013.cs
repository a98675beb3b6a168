/*
 * Turns each raw frame into spectrum window sums and weighted combinations of them, while tracking
 * a peak position in the spectrum and optionally logging spectra to a text file.
 * ChannelsCalculated decodes 18 floats from the raw words into regData and lets constants on a
 * line curve override them. It then refines speed from a smoothed peak search and publishes six
 * computed channels, speed and the 18 parameters. StartRecord opens the log, rows are written only
 * while recording is on, and StopRecord closes the file, runs an external executable on it, waits
 * for it to exit and then deletes the file.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using Brideno;
using Brideno.Standard;
using Brideno.Registration;
using System.Diagnostics;

namespace Brideno.Plugins
{
    public class CaltevexGks75_2013 : BasePlugin
    {
        /// <summary>
        /// Stays false until the first frame that passes the gate; until then each frame resets
        /// speed from regData[18].
        /// </summary>
        bool isRegistred;
        double speed = 160;

        double c2b;
        double c3c;
        double c6f;
        double c11T;
        double c12T;
        double c15b;

        /// <summary>
        /// Slot 0 is never written, and slots 1 to 18 are refilled on every frame.
        /// </summary>
        float[] regData = new float[19];

        StreamWriter sw;
        string filename;
        int writecount;
        bool isrecord;
        /// <summary>
        /// Counter of the previous frame; a frame is processed only if its counter is lower than
        /// this.
        /// </summary>
        int countdata;

        public override void StartRegistring()
        {
            isRegistred = false; // выставляем в правду когда начали получать хорошие данные с последнего канала
        }

        double Chanelna(int i, float[] vs)
        {
            // Both bounds are scaled by speed/200, so bounds 100 and 150 at speed 160 become 80
            // and 120, and the elements at indices 80 to 120 inclusive are summed.
            float kk = regData[i] * ((float)speed / 200f);
            float kn = regData[i + 1] * ((float)speed / 200f);
            return vs.Where((v, j) => j >= kk && j <= kn).Sum();
        }
        double Cchanel(double c1, double c2, double c3, int n)
        {
            float k1 = regData[n];
            float k2 = regData[n + 1];
            float k3 = regData[n + 2];
            // Dot product with three consecutive slots, so n of 1, 4 and 7 together use slots 1 to
            // 9.
            return c1 * k1 + c2 * k2 + c3 * k3;
        }

        public override void StartRecord()
        {
            string dir = RegPaths.RecordedDataPath + Planshet.Name + "\\";
            Directory.CreateDirectory(dir);
            filename = dir + Planshet.Name + "_" + StringExtentions.GetDateString(true) + ".txt";

            // The file is overwritten rather than appended, using code page 1251.
            sw = new StreamWriter(filename, false, Encoding.GetEncoding(1251));
            sw.WriteLine(GetFilePrefix());

            writecount = 0;

            isrecord = true;
        }

        public override void StopRecord()
        {
            isrecord = false;

            if (sw != null) sw.Close();

            if (File.Exists(filename))
            {
                // This blocks until the tool exits, so the file is deleted only after the tool has
                // finished with it.
                RunGKE(filename);
                File.Delete(filename);
            }
        }

        string GetFilePrefix()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(@"DEVICE_PLUGIN: "+ Planshet.Name);
            sb.AppendLine(@"DEVICE_NUMBER: " + Planshet.PriborNumber.Default);
            sb.AppendLine(@"WELL: " + WellInfo.CurrentWellInfo.Well);
            sb.AppendLine(@"BOREHOLE: " + WellInfo.CurrentWellInfo.Description);
            sb.AppendLine(@"DATE: " + DateTime.Now.ToShortDateString());
            sb.AppendLine(@"TESTING: ");
            return sb.ToString();
        }

        void RunGKE(string bin)
        {
            if (bin == null) return;
            if (!File.Exists(bin)) return;

            Process _gke = new Process();
            _gke.StartInfo.FileName = RegPaths.App + @"rgklogis\zrgamme.exe"; 
          
            // Quotes keep paths with spaces intact; the same path is passed twice.
            _gke.StartInfo.Arguments = "\"" + bin + "\" /test \"" + bin + "\""; 
            _gke.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            _gke.Start();
            _gke.WaitForExit();
        }

        private string AS3201R(ushort[] data, int counter, int Depth, DateTime Dtime, int rowType)
        {
            StringBuilder res = new StringBuilder();
            res.AppendLine(@"COUNTER: " + counter);
            res.AppendLine(@"Time: " + Depth);
            res.AppendLine(@"TIME: " + Dtime.ToLongTimeString());
            res.AppendLine(@"DATA" + rowType.ToString().ToUpper());
            res.Append(@": ");
            for (int i = 0; i < data.Length; i++) res.AppendFormat(@"{0} ", data[i]);
            res.AppendLine();
            return res.ToString();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            ushort[] words = raw.DataB;

            MemoryStream ms = new MemoryStream();
            BinaryReader br = new BinaryReader(ms);
            BinaryWriter bw = new BinaryWriter(ms);

            for (int i = 1; i <= 18; i++)
            {
                // For i=1 the words are 4 and 5, and for i=18 they are 55 and 56, so every third
                // word is skipped. Because << binds tighter than |, the second word forms the high
                // half.
                int index = (i - 1) * 3 + 4;
                int value = words[index] | words[index + 1] << 16;
                // Rewinding before both the write and the read makes the stream reinterpret the
                // same four bytes as a float.
                ms.Position = 0;
                bw.Write(value);
                ms.Position = 0;
                regData[i] = br.ReadSingle();
            }

            // Центральный канал, который указываем в ini файле
            LineCurve CentralChanel = Planshet.LineCurves.FirstOrDefault(x => x.Name.ToLower() == "ргк75");

            if (CentralChanel != null)
            {
                // Entries look like "abc12=40". The first three characters are dropped, so this
                // entry sets regData[12] to 40; only indices 1 to 18 are accepted.
                string[] strSpeeds = CentralChanel.Constants.ToOneString().Split(';');
                for (int i = 0; i < strSpeeds.Length; i++)
                {
                    string[] kkk = strSpeeds[i].Split('=');

                    if (kkk.Length == 2)
                    {
                        string name = kkk[0].Trim().Substring(3);
                        string value = kkk[1].Trim().NormDecimal();

                        int k = 0;
                        float ref_speed = 0;

                        if (int.TryParse(name, out k))
                        {
                            if (float.TryParse(value, out ref_speed))
                            {
                                if (k > 0 && k < regData.Length)
                                    regData[k] = ref_speed;
                            }
                        }
                    }
                }
            }

            if (!isRegistred) speed = regData[18];

            if (speed >= 100 && speed <= 220 && raw.Counter < countdata)
            {
                float[] aa = data.FloatArray["В-ЧКАРС"];
                float[] smooth = new float[aa.Length];
                aa.CopyTo(smooth, 0);

                int ispeed = (int)speed;

                // Ten in-place passes of a 1/4, 1/2, 1/4 kernel over speed±10. Each update sees
                // its already-smoothed left neighbour, while aa itself stays unsmoothed.
                for (int pass = 0; pass < 10; pass++)
                {
                    for (int j = ispeed - 10; j <= ispeed + 10; j++)
                        smooth[j] = smooth[j - 1] / 4f + smooth[j] / 2f + smooth[j + 1] / 4f;
                }

                float max = float.MinValue;
                int maxIndex = -1;
                for (int j = ispeed - 10; j <= ispeed + 10; j++)
                {
                    if (smooth[j] > max)
                    {
                        max = smooth[j];
                        maxIndex = j;
                    }
                }

                // Speed moves 10% toward the peak index, so 160 with a peak at 170 becomes 161.
                speed += 0.1 * (maxIndex - speed);
                isRegistred = true;

                // The windows come from slot pairs 12-13, 14-15 and 16-17 and are applied to the
                // unsmoothed spectrum.
                c2b = Chanelna(12, aa);
                c3c = Chanelna(14, aa);
                c6f = Chanelna(16, aa);
                c11T = Cchanel(c2b, c3c, c6f, 1);
                c12T = Cchanel(c2b, c3c, c6f, 4);
                c15b = Cchanel(c2b, c3c, c6f, 7);

                if (isrecord && sw != null)
                {
                    // Word 92 is the low half and word 93 the high half.
                    int rowType = words[93] << 16 | words[92];
                    writecount++;
                    // Each float is cast to ushort before it is logged.
                    ushort[] bin = aa.Select(v => (ushort)v).ToArray();
                    sw.WriteLine(AS3201R(bin, writecount++, raw.DepthCM, raw.Time, rowType));
                    sw.WriteLine();
                }
            }

            // Saved after the gate, so the next frame is compared against this counter.
            countdata = raw.Counter;

            // Channels are set on every frame, so a frame that fails the gate republishes the
            // previous values.
            Utils.Set(data.Chanels, "Cch1", c2b);
            Utils.Set(data.Chanels, "Cch2", c3c);
            Utils.Set(data.Chanels, "Cch3", c6f);
            Utils.Set(data.Chanels, "Cch4", c11T);
            Utils.Set(data.Chanels, "Cch5", c12T);
            Utils.Set(data.Chanels, "Cch6", c15b);
            Utils.Set(data.Chanels, "Cch103", speed);

            // These are the published values after any override from the constants.
            for (int i = 1; i <= 18; i++)
                Utils.Set(data.Chanels, "Reg" + i.ToString(), (double)regData[i]);
        }
    }
}
