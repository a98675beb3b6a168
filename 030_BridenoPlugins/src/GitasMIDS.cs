/*
 * Turns each received register block into a binary log record for one tool. RegDataReceived first
 * rescales two word windows of the block in place with FilterMean. GetFrame then packs depth,
 * speed, the time since the last frame and 129 words at the configured word offset into one
 * record. GetHeader builds the fixed-layout file header. StartRegistring reads the word offset and
 * instrument number that these steps use, and it and StartRecord reset the timestamp that GetFrame
 * measures from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Brideno;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    public class GitasMIDS : GitasBase
    {
        protected override bool WiriteOnCounter => false;

        private int priborNumber;
        /// <summary>
        /// Time of the last frame, so each frame's elapsed time counts from the previous frame or
        /// from the latest start.
        /// </summary>
        private DateTime dt = DateTime.Now;
        /// <summary>
        /// Word offset added to every data index; it stays 0 unless the offset argument parses.
        /// </summary>
        private int wordPlot;

        /// <summary>
        /// Rescales lenD words starting at incrementCorr in place. A word equal to short.MinValue
        /// is a marker: the first one switches the divisor from 1 to stepD, the second to coef,
        /// later ones change nothing, and every marker is dropped. The remaining values are divided
        /// with truncation and written back packed from incrementCorr, so the last words of the
        /// window keep their old contents. For example, [10, M, 50, M, 500] with stepD 25 and coef
        /// 250 becomes [10, 2, 2, M, 500].
        /// </summary>
        private void FilterMean(ushort[] data, int incrementCorr, int lenD, int stepD, int coef)
        {
            var values = new List<short>();
            int divisor = 1;
            int markers = 0;

            for (int k = 0; k < lenD; k++)
            {
                int index = k + incrementCorr;
                if (index >= data.Length)
                {
                    // If the window runs past the array end, data is left unchanged, because
                    // nothing has been written back yet.
                    return;
                }

                short value = (short)data[index];
                if (value == short.MinValue)
                {
                    if (markers == 0)
                    {
                        divisor = stepD;
                    }
                    else if (markers == 1)
                    {
                        divisor = coef;
                    }
                    markers++;
                    continue;
                }

                values.Add((short)(value / divisor));
            }

            for (int i = 0; i < values.Count; i++)
            {
                data[i + incrementCorr] = (ushort)values[i];
            }
        }

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);

            ushort[] b = raw.DataB;
            // Two adjacent windows are filtered: 44 words from wordPlot+6, then the next 31, each
            // with its own divisors.
            FilterMean(b, wordPlot + 6, 44, 25, 250);
            FilterMean(b, wordPlot + 6 + 44, 31, 10, 10);
        }

        protected override byte[] GetHeader()
        {
            WellInfo wi = WellInfo.CurrentWellInfo;

            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            var date = DateTime.Now;

            // Fixed byte layout: every field sits at a set offset, so the order and widths of
            // these writes must not change.
            bw.Write(new byte[508]);
            bw.Write(GetStrBytes("HEADER_TAG", 4));
            bw.Write(GetStrBytes("DEVICE_NAME", 12));
            bw.Write(GetStrBytes("", 40));
            bw.Write(GetStrBytes(wi.Fld, 40));
            bw.Write(GetStrBytes(wi.Well, 10));
            bw.Write(GetStrBytes(date.ToShortDateString(), 11));
            bw.Write(GetStrBytes("", 16));
            bw.Write(GetStrBytes(date.ToShortTimeString(), 9));
            bw.Write(GetStrBytes(date.ToShortTimeString(), 9));
            bw.Write((float)StartDepth);
            bw.Write((float)EndDepth);
            bw.Write((float)Speed);

            bw.Write((ushort)0);
            bw.Write((ushort)0);
            bw.Write((ushort)274);
            bw.Write((ushort)0);
            bw.Write((ushort)0);
            bw.Write((ushort)0);

            bw.Write((float)Frames.Count);
            bw.Write(0f);
            bw.Write(0f);
            bw.Write(0.1046512f);
            bw.Write(-49.9848f);
            bw.Write(0.0305f);
            bw.Write((float)GetConsts("CONSTS_A")[0]);
            bw.Write((ushort)0);
            bw.Write(0f);
            bw.Write(0f);
            bw.Write((float)GetConsts("CONSTS_B")[1]);
            bw.Write((float)GetConsts("CONSTS_B")[0]);
            bw.Write(-7.6171f);
            bw.Write(0.0364f);

            bw.Write(new byte[283]);
            bw.Write(GetStrBytes("TRAILER_TAG", 4));

            return ms.ToArray();
        }

        protected override string MainFileExt => "FILE_EXT";

        public override void StartRegistring()
        {
            base.StartRegistring();

            dt = DateTime.Now;

            if (ArgParams.ContainsKey("ARG_WORD_OFFSET") && int.TryParse(ArgParams["ARG_WORD_OFFSET"], out int offset))
            {
                wordPlot = offset;
            }

            var plan = (Registration.Planshet)Planshet;
            var depthCode = plan.PriborNumber.GetNumber("Gitas_MIDS");
            if (depthCode != null && int.TryParse(depthCode, out int number))
            {
                priborNumber = number;
            }
        }

        public override void StartRecord()
        {
            base.StartRecord();
            dt = DateTime.Now;
        }

        protected override byte[] GetFrame(RegData rd)
        {
            TimeSpan elapsed = DateTime.Now - dt;
            float elapsedMs = (float)elapsed.TotalMilliseconds;
            dt = DateTime.Now;

            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            ushort[] data = rd.DataB;

            bw.Write((float)rd.Depth_M);
            bw.Write((float)Math.Abs(rd.Speed));
            bw.Write(elapsedMs);
            bw.Write((float)data[129 + wordPlot]);
            bw.Write((ushort)priborNumber);

            // Words 1 to 128 past the offset; word 129 was already written above as a float.
            for (int i = 0; i < 128; i++)
            {
                bw.Write(data[i + 1 + wordPlot]);
            }

            return ms.ToArray();
        }

        public GitasMIDS()
        {
        }
    }
}
