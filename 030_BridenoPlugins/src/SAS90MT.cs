/*
 * Repacks the point block of each new register packet. RegDataReceived reads 520 three-byte points
 * at AC_Data_Start, resamples them by the packet's point count, averages the two-byte values and
 * rotates the resampled arrays by Shift. It then replaces raw.DataB with the header plus four
 * 520-word arrays. ReadArguments sets the block start, a one-packet delay mode and whether a form
 * opens. The static Form gets each data callback, and ChannelsCalculated turns the AvgVal left by
 * the last packet into k_d_avg.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class SAS90MT:BasePlugin
    {
        /// <summary>
        /// Zero-based word index where the point block starts; the acdatastart argument is
        /// one-based, so acdatastart=49 gives this default.
        /// </summary>
        int AC_Data_Start = 48;

        private static SAS90MT _Current = null;
        public static SAS90MT Current
        {
            get
            {
                return _Current;
            } 
        }
        
        private bool NoForm = false;


        public SAS90MT()
        {
        }
        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            ReadArguments();
            _Current = this;

        }



        /// <summary>
        /// Sends only while the registrator is connected; StartRecord and StopRecord pass 0x0701
        /// and 0x0700 with zero parameters.
        /// </summary>
        private void SendSmd(int cmd)
        {
            if (Registrator.CurrentConnected)
            {
                Registrator.SendParam(cmd, 0, 0);
            }
        }
        public override void StartRecord()
        {
            SendSmd(0x0701);
        }
        public override void StopRecord()
        {
            SendSmd(0x0700);
        }

        /// <summary>
        /// Uses the first constant of the line curve named ShiftCurveName, truncated to int, as
        /// Shift; a missing curve or an empty constant list leaves Shift as it was.
        /// </summary>
        public void LoadShift()
        {
            const string ShiftCurveName = "Смещение";
            var z = Planshet.LineCurves.FirstOrDefault(c => c.Name == ShiftCurveName);
            if (z != null && z.Constants.Collection.Count > 0)
            {
                this.Shift = (int)z.Constants.Collection[0].Value;
            }
        }
        /// <summary>
        /// Closes any open form, loads Shift from the planshet and, unless noform=1 was read
        /// earlier, opens a new form and rereads the arguments.
        /// </summary>
        public override void StartRegistring()
        {
            if (Form != null)
            {
                Form.RealClose();
            }
            LoadShift();
     
            if (!NoForm)
            {
                Form = new Sas90MTForm(Planshet);
                Form.Show();
                ReadArguments();
            }
        }
        public void ReadArguments()
        {
            // Arguments are ';'-separated name=value pairs with names compared case-insensitively,
            // e.g. "acdatastart=49;v2=1"; pairs without exactly one '=' and unparsable numbers are
            // ignored.
            string[] args = Argument.Split(';');
            foreach (string arg in args)
            {
                string[] pairs = arg.Split('=');
                if (pairs.Length == 2)
                {
                    string argName = pairs[0].ToLower().Trim();
                    string argValue = pairs[1].Trim();
                    if (argName == "acdatastart") {
                        int r = 0;
                        if (int.TryParse(argValue, out r))
                        {
                            AC_Data_Start = r - 1;
                        }
                    }

                    if (argName == "v2")
                    {
                        int r = 0;
                        // Only the value 1 switches the delay mode on; nothing here turns it back
                        // off.
                        if (int.TryParse(argValue, out r) && r == 1)
                        {
                            Version2 = true;
                        }
                    }
                    if (argName == "noform")
                    {
                        int r = 0;
                        if (int.TryParse(argValue, out r))
                        {
                            if (r == 1)
                            {
                                NoForm = true;
                            }
                        }
                    }
                }
            }
        }
        private bool Version2 { get; set; }
        public override void StopRegistring()
        {
            if (Form != null)
            {
                Form.RealClose();
            }
        }
        private static Sas90MTForm Form = null;

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (!raw.HasNewData)
            {
                return;
            }
            if (Form != null)
            { 
               if (!Form.IsDisposed)
               {
                   Form.SetData(data);
                   // k_d_avg is set only while the form exists, from the AvgVal that the latest
                   // RegDataReceived left.
                   data.Chanels.Set("k_d_avg", Form.CalcMM(AvgVal));
               }
            }
        }
        public override void CurvesCalculated(OneStepRecord data)
        {
            if (Form != null)
            {
                if (!Form.IsDisposed)
                {
                    Form.SetData(data);
                }
            }
        }
        public override void CurvesCalcByTime(OneStepRecord data)
        {
            if (Form != null)
            {
                if (!Form.IsDisposed)
                {
                    Form.SetData(data);
                }
            }
        }
        public override void SkDataReceived(OneStepRecord data)
        {
            if (Form != null)
            {
                if (!Form.IsDisposed)
                {
                    Form.SetData(data);
                }
            }
        }
        public int Shift { get; set; }

        /// <summary>
        /// Copy of the previous packet's words, used only in v2 mode.
        /// </summary>
        ushort[] prevData = null;

        double AvgVal = 0.0;
        public override void RegDataReceived(RegData raw)
        {
            if (!raw.HasNewData)
            {
                return;
            }

            const int AC_Data_Count = 520;

            // The 520 three-byte points span 1560 bytes, read as 780 ushorts, so with the default
            // start the end is 48+780=828.
            int AC_Data_End = AC_Data_Start + AC_Data_Count + AC_Data_Count / 2;

            // Point count comes from word 47 of the packet unless the computed channels contain
            // k_pcount, which overrides it.
            int PointCount = raw.DataB[2 + 45];

            Brideno.RegistredData rrd = new Brideno.RegistredData(raw, PriborConfig, Planshet);

            if (rrd.Chanels.ContainsKey("k_pcount"))
            {
                PointCount = (int)rrd.Chanels["k_pcount"];
            }

          if (raw.DataB.Length < AC_Data_End)
            {
                return;
            }
           
            // In v2 mode the packet's words are swapped for the previous packet's and a copy of
            // the current ones is kept, so the first packet is repacked as is and each later call
            // outputs the packet before it.
            if (Version2)
            {
                ushort[] rnd = raw.DataB;
                if (prevData != null)
                {
                    raw.DataB = prevData;
                }
                prevData = new ushort[rnd.Length];
                rnd.CopyTo(prevData, 0);
                
            }
            // BinaryWriter stores each ushort as two little-endian bytes, so the block becomes a
            // flat byte stream.
            MemoryStream ms = new MemoryStream();
            BinaryWriter wr = new BinaryWriter(ms);
            for (int i = AC_Data_Start; i < AC_Data_End; i++)
            {
                wr.Write(raw.DataB[i]);
            }
            byte[] buf = ms.ToArray();

            int PointsCount = AC_Data_Count;

            int[] data_d = new int[PointsCount];
            int[] data_s = new int[PointsCount];

            int[] DataS = new int[PointsCount];
            int[] DataD = new int[PointsCount];

            for (int i = 0; i < 520; i++)
            {
                int offs = i * 3;
                // Each point is a little-endian two-byte value followed by a one-byte value; 65535
                // becomes 1200, which the average later skips.
                data_d[i] = buf[offs + 0] + buf[offs + 1] * 256;
                if (data_d[i] == 65535)
                {
                    data_d[i] = 1200;
                }
                data_s[i] = buf[offs + 2];
            }

            // Layout: the header words copied from the packet, then raw values, raw bytes, shifted
            // resampled values and shifted resampled bytes, 520 words each.
            ushort[] ShotBuf = new ushort[AC_Data_Start + PointsCount*4];

            for (int i = 0; i < AC_Data_Start; i++)
            {
                {
                    ShotBuf[i] = raw.DataB[i];
                }
            }
            
            for (int i = 0; i < PointsCount; i++)
            {
                // Maps output index to source index by PointCount/520; e.g. PointCount 260 makes
                // i=10 read point 5, and a PointCount above 520 leaves out-of-range entries at
                // zero.
                int lookAt = i * PointCount / PointsCount;
                if ((lookAt >= 0) && (lookAt < PointsCount))
                {
                    DataS[i] = (int)data_s[lookAt];
                    DataD[i] = (int)data_d[lookAt];
                }
            }

            var _DataD = DataD.Where(v => v != 1200).ToList();

            if (_DataD.Count > 0)
            {
                AvgVal = _DataD.Average();
            }
            else
            {
                AvgVal = 0;
            }
            // Сдвиг
            int[] data_ds = new int[PointsCount];
            int[] data_dd = new int[PointsCount];
            for (int i = 0; i < PointsCount; i++)
            {
                // Rotates by Shift with a single wrap; e.g. Shift 5 makes i=2 read index 517,
                // while a Shift beyond ±520 leaves some entries zero.
                int lookAt = i-Shift;

                if (lookAt >= PointsCount)
                {
                    lookAt -= PointsCount;
                }
                if (lookAt < 0)
                {
                    lookAt += PointsCount;
                }

                if ((lookAt >= 0) && (lookAt < PointsCount))
                {
                    data_ds[i] = (int)DataS[lookAt];
                    data_dd[i] = (int)DataD[lookAt];
                }
            }
            int ac_index = AC_Data_Start;
            for (int i = 0; i < PointsCount; i++)
            {
                ShotBuf[ac_index++] = (ushort)data_d[i];
            }
            for (int i = 0; i < PointsCount; i++)
            {
                ShotBuf[ac_index++] = (ushort)data_s[i];
            }
            // Сдвиг
            for (int i = 0; i < PointsCount; i++)
            {
                ShotBuf[ac_index++] = (ushort)data_dd[i];
            }
            for (int i = 0; i < PointsCount; i++)
            {
                ShotBuf[ac_index++] = (ushort)data_ds[i];
            }

            // Later consumers of raw see the repacked layout instead of the original words.
            raw.DataB = ShotBuf;
        }
    }
}
