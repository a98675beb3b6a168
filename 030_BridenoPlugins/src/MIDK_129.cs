/*
 * Serializes registration data into a 1024-byte file header and fixed-size binary frames. The
 * header is a 512-byte text block of readable field, well, time, depth and operator lines,
 * followed by a 512-byte binary block of the same facts plus frame layout numbers and curve
 * constants. Each frame holds depth, speed, the time gap since the previous frame, tension and 129
 * ushort samples. StoreValues separately fills the kx map from a sample array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Brideno.Plugins
{
    public class MIDK_129 : MIDK_134
    {
        /// <summary>
        /// Values keyed by a symbol plus a 1-based position, filled by StoreValues through
        /// Utils.Set.
        /// </summary>
        Dictionary<string, double> kx;
        public MIDK_129() : base()
        {
            kx = new Dictionary<string, double>();
        }
        public override byte[] GetHeader(Brideno.Registration.IntervalInfo info)
        {
            byte[] h1, h2;
            MemoryStream ms;
            BinaryWriter wr;
            h1 = new byte[512];
            // The stream wraps the fixed 512-byte array and cannot grow, so every field written
            // below must fit in it or the writer throws NotSupportedException.
            ms = new MemoryStream(h1);
            wr = new BinaryWriter(ms);

            Brideno.WellInfo wi = Brideno.WellInfo.CurrentWellInfo;

            wr.Write(GetStr("", 12));
            wr.Write(GetStr("", 40));
            wr.Write(GetStr(wi.Fld, 40));
            wr.Write(GetStr(wi.Well, 10));
            wr.Write(GetStr(DateTime.Now.ToShortDateString(), 11));
            wr.Write(GetStr(wi.Operator, 16));
            wr.Write(GetStr(info.StartDateTime.ToShortTimeString(), 9));
            wr.Write(GetStr(info.EndDateTime.ToShortTimeString(), 9));
            wr.Write((float)(info.Diapason.DownM));
            wr.Write((float)(info.Diapason.UpM));
            wr.Write((float)(Math.Abs(info.AvgSpeed)));
            wr.Write((short)0);
            wr.Write((short)0);
            // 274 matches the byte length of each frame built by GetFrame: four floats (16 bytes)
            // plus 129 ushort samples (258 bytes).
            wr.Write((short)274);
            wr.Write((short)16);
            wr.Write((short)5);
            wr.Write((short)54);
            // The number of frames collected so far is stored as a float.
            wr.Write((float)((List<byte[]>)Frames).Count);
            wr.Write(0f);
            wr.Write(0.1046512f);
            wr.Write(0f);
            wr.Write(0.0305f);
            wr.Write(-49.9848f);
            wr.Write((float)CSV("")[0]);
            wr.Write((short)0);
            wr.Write((float)CSV("")[0]);
            wr.Write((float)CSV("")[1]);
            wr.Write((float)CSV("")[0]);
            wr.Write((float)CSV("")[1]);
            wr.Write((ushort)0);
            ms.Position = 507;
            wr.Write("");

            h2 = new byte[512];
            // The text block is written into a 2048-byte buffer and then cut to its first 512
            // bytes, so overlong text is truncated instead of throwing.
            ms = new MemoryStream(new byte[2048]);
            wr = new BinaryWriter(ms);
            WriteStr(wr, "МИДК-1-29");
            WriteStr(wr, "");
            WriteStr(wr, "");
            WriteStr(wr, "");

            WriteStr(wr, $"Месторождение {wi.Fld}");
            WriteStr(wr, $"Скважина {wi.Well}");
            WriteStr(wr, $"Начало  {info.StartDateTime.ToShortDateString()}");
            WriteStr(wr, $"Интервал {info.StartDateTime.ToShortTimeString() }-{info.EndDateTime.ToShortTimeString() }");
            WriteStr(wr, $"Детекция {((Brideno.Registration.DepthDiapason)info.Diapason).ToStringM() }");
            WriteStr(wr, $"Скорость СП от {info.AvgSpeed.ToString("0.000")} м/ч");
            WriteStr(wr, $"Оператор {wi.Operator  }");
            WriteStr(wr, $"{wi.Description}");
            WriteStr(wr, "");
            WriteStr(wr, "");
            ms.Position = 507;
            wr.Write("");
            Array.Copy(ms.ToArray(), h2, 512);
            ms = new MemoryStream();
            ms.Write(h2, 0, h2.Length);
            // The text block comes first and the binary block second, giving 1024 bytes.
            ms.Write(h1, 0, h1.Length);
            return ms.ToArray();

        }
        /// <summary>
        /// Finds a curve by case-insensitive name and returns up to its first two constants,
        /// keeping the defaults 1 and 0 for anything missing; for example, constants {2.5} give
        /// {2.5, 0}, and no matching curve gives {1, 0}.
        /// </summary>
        float[] CSV(string a)
        {
            float[] c = { 1.0f, 0.0f };
            Brideno.Registration.LineCurve curv=Planshet.LineCurves.FirstOrDefault(x => x.Name.ToLower()==a.ToLower());
            if (curv != null)
            {
                float[] fa = curv.Constants.Collection.Select(c1 => (float)c1.Value).ToArray();
                for (int i = 0; i < fa.Length; i++)
                {
                    if (i >= c.Length) break;
                    c[i] = fa[i];
                }
            }
            return c;
        }
        protected override byte[] GetFrame(Brideno.RegData rd)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter wr = new BinaryWriter(ms);

            wr.Write((float)(rd.Depth_M));
            wr.Write((float)(Math.Abs(rd.Speed)));
            // This is the gap in milliseconds since the previous frame; prevTime is reset right
            // after, so each frame measures from the one before it.
            wr.Write((float)((DateTime.Now - prevTime).TotalMilliseconds));
            prevTime = DateTime.Now;
            wr.Write((float)(rd.Tense));
            // The sample count is fixed, so rd.DataB must hold at least 129 elements.
            for (int i = 0; i < 129; i++)
            {
                wr.Write((ushort)((char[])(object)rd.DataB)[i]);
            }
            return ms.ToArray();
        }
        public override void RegDataReceived(Brideno.RegData raw)
        {
            base.RegDataReceived(raw);
        }
        /// <summary>
        /// Reads a[from-1] through a[from+count-2], drops entries equal to 32768, then stores the
        /// n-th remaining value under sym followed by n for each n in num.
        /// </summary>
        void StoreValues(ushort[] a, string sym, int from, int count, params int[] num)
        {
            List<int> ls = new List<int>();
            for (int i = from; i < from + count; i++)
            {
                ushort s = a[i - 1];
                // Skipped entries shift later positions: for a = {10, 32768, 30} with from 1 and
                // count 3, the list is {10, 30}, so n = 2 stores 30.
                if (s == 32768)
                    continue;
                ls.Add(s);
            }
            int[] cs = num;
            for (int k = 0; k < cs.Length; k++)
            {
                int n = cs[k];
                // An n larger than the number of kept values throws ArgumentOutOfRangeException.
                Utils.Set(kx, $"{sym}{n.ToString()}", (double)ls[n - 1]);
            }
        }
    }
}
