/*
 * Produces the pieces of a logging data file for an MIDK-GK tool: a binary record for each frame
 * and a combined header. GetFrame packs depth, speed, the time since the previous call and raw
 * channel words. GetHeader joins a 512-byte text block ending in "~ASC" with a 512-byte binary
 * block holding well data, interval, frame count and curve constants, ending in "~BIN". prevTime,
 * Frames, GetConsts, WriteStr and GetStr belong to the base type.
 */
using Brideno.Plugins;
using Brideno.Registration;
using System;
using System.IO;
using System.Linq;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

namespace Brideno.Plugins
{
    public class MIDK_GK_TD3: MIDK_134
    {
        /// <summary>
        /// Record order is: float depth, float absolute speed, float milliseconds since the last
        /// call, ushort mark flag, raw words 0..6, short tension, ten zero ushorts, then raw words
        /// 7..252. rd.DataB therefore needs at least 253 elements, or indexing throws.
        /// </summary>
        protected override byte[] GetFrame(RegData rd)
        {
            // prevTime is reset on every call, so ms is the gap between consecutive frames.
            float ms = (float)(DateTime.Now - prevTime).TotalMilliseconds;
            prevTime = DateTime.Now;
            var ms1 = new MemoryStream();
            var bw = new BinaryWriter(ms1);

            var data = rd.DataB;
            bw.Write((float)rd.Depth_M);
            bw.Write((float)Math.Abs(rd.Speed));
            bw.Write(ms);
            bw.Write((ushort)(rd.Mark.MMPresent ? 1 : 0));
            for (int i=0; i<7; i++)
                bw.Write(data[i]);
            bw.Write((short)rd.Tense);
            for (int i = 0; i < 10; i++)
                bw.Write((ushort) 0);
            for (int i = 0; i < 246; i++)
                bw.Write(data[i + 7]);
            return ms1.ToArray();
        }

        public override byte[] GetHeader(IntervalInfo info)
        {
            byte[] res2 = new byte[512];

            // The text is built in a 2048-byte buffer so long field values cannot overflow it.
            // Only the first 512 bytes are kept, so any text reaching offset 508 is overwritten by
            // the marker or cut off.
            var ms_2 = new MemoryStream(new byte[2048]);
            var bw_2 = new BinaryWriter(ms_2);

            WellInfo well = WellInfo.CurrentWellInfo;
            short pribNumb = 0;
            // An unparsable instrument number leaves 0.
            short.TryParse(Planshet.PriborNumber.Default, out pribNumb);
            short current_channels = 542;

            WriteStr(bw_2, "LOGDATA" + "\n");
            WriteStr(bw_2, "Метод : МИД-К" + "\n");
            WriteStr(bw_2, "Версия : 1.1" + "\n");
            WriteStr(bw_2, "Заказчик : " + "\n");
            WriteStr(bw_2, "Площадь : " + well.Fld + "\n");
            WriteStr(bw_2, "Скважина : " + well.Well + "\n");

            WriteStr(bw_2, "Дата каротажа     : " + info.StartDateTime.ToShortDateString() + "\n");
            WriteStr(bw_2, "Время каротажа    : " + info.StartDateTime.ToShortTimeString() + " - " + info.EndDateTime.ToShortTimeString() + "\n");
            WriteStr(bw_2, "Интервал глубин   : " + info.Diapason.ToStringM() + "\n"); 
            WriteStr(bw_2, "Скорость каротажа : " + info.AvgSpeed.ToString("0.0") + "\n");
            WriteStr(bw_2, "Оператор          : " + well.Operator + "\n");
            WriteStr(bw_2, "Тип измерения     : " + well.Description + "\n");
            WriteStr(bw_2, "МИД-К номер модуля: " + "\n");
            WriteStr(bw_2, "ГК номер модуля   : " + "\n");

            ms_2.Position = 508;
            WriteStr(bw_2, "~ASC");
            Array.Copy(ms_2.ToArray(), res2, 512);

            // A MemoryStream over a fixed array cannot grow, so writing past 512 bytes throws
            // NotSupportedException. The fields and padding below must fit inside it.
            byte[] res = new byte[512];
            var ms = new MemoryStream(res);
            var bw = new BinaryWriter(ms);


            bw.Write(GetStr("MIDK04", 12));
            bw.Write(GetStr("Заказчик", 40));
            bw.Write(GetStr(well.Fld, 40));
            bw.Write(GetStr(well.Well, 10));
            bw.Write(GetStr(DateTime.Now.ToShortDateString(), 11));
            bw.Write(GetStr(well.Operator, 16));
            bw.Write(GetStr(info.StartDateTime.ToShortTimeString(), 9));
            bw.Write(GetStr(info.EndDateTime.ToShortTimeString(), 9));
            bw.Write((float)info.Diapason.DownM);
            bw.Write((float)info.Diapason.UpM);
            bw.Write((float)Math.Abs(info.AvgSpeed));
            bw.Write(pribNumb);
            bw.Write((short)0);
            bw.Write(current_channels);
            bw.Write(new byte[6]);
            bw.Write((float)Frames.Count);
            bw.Write((float)0);

            // Each constant pair is written as index 1, then index 0, except GK, which is written
            // first as index 0 alone and later as index 0 and index 1.
            var iZL = GetConsts("I ZL");
            var iZS = GetConsts("I ZS");
            var tIn = GetConsts("T In");
            var gk = GetConsts("GK");
            var tOut = GetConsts("T Out");
            var press = GetConsts("Давление");

            bw.Write((float)iZL[1]);
            bw.Write((float)iZL[0]);
            bw.Write((float)tIn[1]);
            bw.Write((float)tIn[0]);
            bw.Write((float)gk[0]);
            bw.Write((ushort)0);
            bw.Write((float)0);
            bw.Write((float)0);
            bw.Write((float)tOut[1]);
            bw.Write((float)tOut[0]);
            bw.Write((ushort)0);//бериллий
            bw.Write((float)gk[0]);
            bw.Write((float)gk[1]); // scale gk
            bw.Write((float)press[1]);
            bw.Write((float)press[0]);
            bw.Write((float)iZS[1]);
            bw.Write((float)iZS[0]);
            // Zero padding before the closing marker.
            bw.Write(new byte[265]);

            WriteStr(bw, "~BIN");

            // The header is the text block followed by the binary block.
            using (MemoryStream bg = new MemoryStream())
            {
                bg.Write(res2, 0, res2.Length);
                bg.Write(res, 0, res.Length);
                return bg.ToArray();
            }
        }
    }
}
