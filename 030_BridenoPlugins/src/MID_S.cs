/*
 * Collects raw registration frames while recording is on and writes them, behind a fixed-layout
 * header, into a numbered binary file. StartRecord clears the frame list and turns capture on, and
 * RegDataReceived then appends one frame per reading with new data. StopRecord only stops capture,
 * so the frames stay until WritingInterval writes the header and every stored frame in order.
 * ChannelsCalculated runs separately, copying slices of the same raw array into named channels.
 * The timestamp prevTime is shared between StartRecord and GetFrame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Brideno.Registration;
using Brideno;

namespace Brideno.Plugins
{
    public class MID_S : BasePlugin
    {
        Encoding encoding = Encoding.GetEncoding(866);

        public List<byte[]> Frames = new List<byte[]>();

        protected DateTime prevTime = DateTime.Now;

        protected void WriteStr(BinaryWriter bw, string str)
        {
            bw.Write(encoding.GetBytes(str));
        }

        /// <summary>
        /// Pads with spaces or cuts to exactly count characters, so each text field has a fixed
        /// width, e.g. "ab" with count 4 becomes "ab  ", and an empty string becomes count spaces.
        /// </summary>
        protected byte[] GetStr(string str, int count)
        {
            if (str.Length <= count)
                str += new string(' ', count - str.Length);
            else
                str = str.Substring(0, count);
            return encoding.GetBytes(str);
        }

        /// <summary>
        /// Looks up the curve by trimmed, case-insensitive name and returns { LowTemperature,
        /// HighTemperature }, falling back to 1 and 0 for a missing curve, missing constants or
        /// either missing constant.
        /// </summary>
        float[] GetTemp(string a)
        {
            var pl = Planshet.LineCurves.FirstOrDefault(x => x.Name.Trim().ToLower() == a.Trim().ToLower());
            float c = 1;
            float d = 0;
            if (pl != null && pl.Constants != null)
            {
                var low = pl.Constants.GetConstant("LowTemperature");
                var thi = pl.Constants.GetConstant("HighTemperature");

                if (low != null)
                    c = (float) low.Value;
                if (thi != null)
                    d = (float) thi.Value;
            }

            return new[] {c, d};
        }

        /// <summary>
        /// Field order and widths form the file layout, so any insertion or reordering shifts every
        /// later field; only the first value of the tension pair is written.
        /// </summary>
        public byte[] GetHeader(Brideno.Registration.IntervalInfo info)
        {
            var wi = WellInfo.CurrentWellInfo;
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(GetStr("2|87Д", 8));
            bw.Write(GetStr("фаслдс-74", 10));
            bw.Write(GetStr("СКС-1(П,0-0,3МПа)", 30));
            bw.Write(GetStr(wi.Fld, 30));
            bw.Write(GetStr(wi.Well, 10));
            bw.Write(GetStr(DateTime.Now.ToShortDateString(), 12));
            bw.Write(GetStr(DateTime.Now.ToLongTimeString(), 12));
            bw.Write((Int16) 0);
            bw.Write(GetStr("", 20));
            bw.Write(GetStr("", 10));
            bw.Write(GetStr(info.Diapason.DownM.ToString(), 10));
            bw.Write(GetStr(info.Diapason.UpM.ToString(), 10));
            bw.Write(-0.0876f);
            bw.Write(1.0857f);
            bw.Write(0.0305f);
            bw.Write(-50f);
            var tension = GetTemp("Натяжение");
            var termo = GetTemp("Темп-ра стальн.");
            var amp = GetTemp("Амплитуда волны");
            bw.Write((float) termo[0]);
            bw.Write((float) termo[1]);
            bw.Write((float) tension[0]);
            bw.Write((float) 0);
            bw.Write((float) 0);
            bw.Write(0f);
            bw.Write((float) amp[0]);
            bw.Write((float) amp[1]);
            bw.Write(0.00625f);
            bw.Write(0f);
            bw.Write(new byte[54]);
            bw.Write(GetStr(wi.Operator, 16));
            return ms.ToArray();
        }

        /// <summary>
        /// Frame layout: depth, mark flag as 1 or 0, time since the previous frame, a zero word,
        /// then the first 178 raw values, so DataB must hold at least 178 entries.
        /// </summary>
        protected byte[] GetFrame(RegData rd)
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            bw.Write(rd.DepthCM);
            bw.Write((ushort) (rd.Mark.MMPresent ? 1 : 0));
            // Milliseconds times 1000 gives microseconds, e.g. a 2.5 ms gap is written as 2500.
            var diff = (DateTime.Now - prevTime).TotalMilliseconds*1000;
            bw.Write((float) diff);
            // Reset after measuring so each frame holds only its own gap; StartRecord resets it
            // too, so the first frame measures from the start.
            prevTime = DateTime.Now;
            bw.Write((ushort) 0);
            for (int i = 0; i < 178; i++)
            {
                bw.Write(rd.DataB[i]);
            }

            return ms.ToArray();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Copies e consecutive values starting at index c into keys "MID_" + lowercased d +
            // 1..e, skipping indices past the array end.
            void read(Dictionary<string, double> a, ushort[] b, int c, string d, int e)
            {
                for (int i = 0; i < e; i++)
                {
                    var k = c + i;
                    var key = "MID_" + d.ToLower() + (i + 1);
                    if (k < b.Length)
                        a.Set(key, b[k]);
                }
            }

            if (raw.HasNewData)
            {
                for (int i = 0; i < 12; i++)
                {
                    // Block i starts at 82 + 8*i, so the twelve blocks cover indices 82 through
                    // 177, following the other three ranges that cover 17 through 81.
                    read(data.Chanels, raw.DataB, 82 + 8*i, $"Ш{i+1}", 8);
                }
                read(data.Chanels, raw.DataB, 17, "БК", 10);
                read(data.Chanels, raw.DataB, 27, "НК", 15);
                read(data.Chanels, raw.DataB, 42, "МС", 40);
            }
        }

        /// <summary>
        /// Gates frame capture; set by StartRecord, cleared by StopRecord.
        /// </summary>
        bool record;

        public override void RegDataReceived(RegData raw)
        {
            if (record)
            {
                if (raw.HasNewData)
                    Frames.Add(GetFrame(raw));
            }
        }

        public override void StartRecord()
        {
            prevTime = DateTime.Now;
            record = true;
            Frames.Clear();
        }

        public override void StopRecord()
        {
            record = false;
        }

        /// <summary>
        /// Frames is not cleared here, so writing again before the next StartRecord repeats the
        /// same frames in a new file.
        /// </summary>
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            using (FileStream fs = new FileStream(GetFileName(), FileMode.Create))
            {
                byte[] Head = GetHeader(info);
                fs.Write(Head, 0, Head.Length);
                foreach (var f in Frames)
                {
                    fs.Write(f, 0, f.Length);
                }
            }
        }

        protected virtual string GetFileName(string p, int num)
        {
            // "D2" pads to at least two digits, e.g. 3 gives "03", while 100 gives "100".
            return p + @"\" + num.ToString("D2") + ".mid";
        }

        /// <summary>
        /// Creates the folder if needed and returns the lowest index from 0 whose file does not
        /// exist yet.
        /// </summary>
        protected virtual string GetFileName()
        {
            int fileIndex = 0;
            string p = Brideno.RegPaths.RecordedDataPath + "MidS";
            if (!Directory.Exists(p))
                Directory.CreateDirectory(p);
            while (File.Exists(GetFileName(p, fileIndex)))
            {
                fileIndex++;
            }
            return GetFileName(p, fileIndex);
        }
    }
}
