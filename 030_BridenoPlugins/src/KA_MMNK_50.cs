/*
 * Produces the binary header and per-frame records that GitasBase writes out. Each record carries
 * depth, a mark flag, the milliseconds since the previous frame, tension, speed, reserved zero
 * bytes and 562 raw words from word 32. prevTime is the only state carried between records.
 */
using System;
using System.IO;
using Brideno;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    public class KA_MMNK_50 : GitasBase
    {
        public override void StartRegistring()
        {
            base.StartRegistring();

        }
        
        protected override byte[] GetFrame(RegData rd)
        {
            // prevTime starts at the object's creation time, so the first interval is measured
            // from then. The cast truncates fractional milliseconds.
            float d = (float)(rd.Time - prevTime).TotalMilliseconds;
            prevTime = rd.Time;

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            ushort[] arr = rd.DataB;

            bw.Write(rd.DepthCM);
            bw.Write((ushort)(rd.Mark.MMPresent ? 1 : 0));
            bw.Write((int)d);
            bw.Write((float)rd.Tense);
            bw.Write((float)rd.Speed);
            // Fourteen zero bytes in all from here: ten bytes, one word and two single bytes.
            bw.Write(new byte[10]);
            bw.Write((ushort)0);
            bw.Write((byte)0);
            bw.Write((byte)0);
            // Needs DataB to hold at least 594 words (32 + 562); otherwise indexing throws.
            for(int i=0;i<562;i++)
            {
                bw.Write(arr[32 + i]);
            }
            bw.Write(new byte[8]);

            return ms.ToArray();
        }

        private DateTime prevTime = DateTime.Now;

        protected override byte[] GetHeader()
        {
            WellInfo w = WellInfo.CurrentWellInfo;
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            DateTime now = DateTime.Now;

            bw.Write(GetStrBytes("LOGDATA", 8));
            bw.Write(GetStrBytes("KAMMHK502", 10));
            bw.Write(GetStrBytes("", 30));
            bw.Write(GetStrBytes(w.Fld, 30));
            bw.Write(GetStrBytes(w.Well, 10));
            string date = now.ToString("dd:MM:yyyy");
            string time = now.ToString("HH:mm");
            bw.Write(GetStrBytes(date, 12));
            bw.Write(GetStrBytes(time, 12));
            bw.Write(GetStrBytes(w.Operator, 16));
            bw.Write(GetStrBytes(StartDepth.ToString(), 10));
            bw.Write(GetStrBytes(EndDepth.ToString(), 10));
            // Only the first two values of each constant group are written, as 4-byte floats.
            float[] v = GetConsts("Т внутр");
            bw.Write(v[0]);
            bw.Write(v[1]);
            v = GetConsts("Т внеш");
            bw.Write(v[0]);
            bw.Write(v[1]);
            v = GetConsts("ГК");
            bw.Write(v[0]);
            bw.Write(v[1]);
            v = GetConsts("Давление");
            bw.Write(v[0]);
            bw.Write(v[1]);
            // конст неустойчивости
            bw.Write((float)0);
            // конст d
            bw.Write((float)1);
            // темп нейтронозамедляющей породы
            bw.Write(0.00);
            // The literal 0.00 is a double, so each of these six writes emits 8 bytes, unlike the
            // 4-byte floats before them.
            bw.Write(0.00);
            // темп поглошающей породы
            bw.Write(0.00);
            bw.Write(0.00);
            bw.Write(0.00);
            bw.Write(0.00);
            // Six one-character fields, followed by a 28-character filler.
            bw.Write(GetStrBytes("M", 1));
            bw.Write(GetStrBytes("M", 1));
            bw.Write(GetStrBytes(" ", 1));
            bw.Write(GetStrBytes(" ", 1));
            bw.Write(GetStrBytes(" ", 1));
            bw.Write(GetStrBytes(" ", 1));
            bw.Write(GetStrBytes("", 28));
            return ms.ToArray();
        }
    }
}
