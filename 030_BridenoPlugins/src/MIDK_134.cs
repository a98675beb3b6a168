/*
 * Records frames from incoming registration data while recording is on, then writes them to a new
 * numbered file with a fixed-size header. StartRecord sets the timing reference and clears the
 * frame list; RegDataReceived appends one frame per update that has new data; WritingInterval
 * builds a header from the well and interval info and writes it, followed by every stored frame.
 * All text is encoded with code page 866, so each character becomes one byte.
 */
namespace Brideno.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    using Brideno.Registration;

    public class MIDK_134 : Brideno.BasePlugin
    {
        /// <summary>
        /// Set only by StartRecord and StopRecord; when false, incoming data is dropped.
        /// </summary>
        private bool isRecord;
        Encoding enc;

        /// <summary>
        /// Holds encoded frames from the last StartRecord onward. StopRecord does not clear it, so
        /// a later WritingInterval still writes them.
        /// </summary>
        public List<byte[]> Frames;

        /// <summary>
        /// Time of the last frame, or of StartRecord for the first frame, used to compute the
        /// per-frame interval.
        /// </summary>
        protected DateTime prevTime;

        /// <summary>
        /// Cuts or space-pads the string to exactly count characters, giving count bytes under code
        /// page 866; for example "СУДС" with count 40 becomes 4 letters and 36 spaces.
        /// </summary>
        protected byte[] GetStr(string str, int count)
        {
            if (str.Length > count)
                str = str.Substring(0, count);
            while (str.Length < count)
                str += " ";
            return enc.GetBytes(str);
        }
        public override void RegDataReceived(Brideno.RegData raw)
        {
            if (!isRecord)
                return;
            if (raw.HasNewData)
                Frames.Add(GetFrame(raw));
        }
        protected void WriteStr(BinaryWriter bw, string str)
        {
            bw.Write(enc.GetBytes(str));
        }
        /// <summary>
        /// Looks up a curve by trimmed, case-insensitive name and returns its two named constants
        /// as {g, c}; a missing curve or constant keeps the default 1 or 0.
        /// </summary>
        protected float[] GetConsts(string name)
        {
            var g = 1f;
            var c = 0f;
            var curve = (Planshet.LineCurves.FirstOrDefault(x => x.Name.Trim().ToLower() == name.Trim().ToLower()));
            if (curve != null && curve.Constants != null)
            {
                var konst = curve.Constants.GetConstant("А");
                var konstB = curve.Constants.GetConstant("В");
                if (konst != null)
                    g = (float)konst.Value;
                if (konstB != null)
                    c = (float)konstB.Value;
            }
            return new float[] { g, c };
        }

        /// <summary>
        /// Builds two 512-byte blocks and concatenates them: a text description, then a binary
        /// block of fixed-width fields.
        /// </summary>
        public virtual byte[] GetHeader(IntervalInfo info)
        {
            var res = new byte[512];
            var data = new byte[512];
            var wellInfo = WellInfo.CurrentWellInfo;
            // The text is written into a 2048-byte buffer and only its first 512 bytes are copied
            // out.
            using (var ms = new MemoryStream(new byte[2048]))
            using (var bw = new BinaryWriter(ms))
            {
                WriteStr(bw, "МИДК-1.34-СУДС \"Сергаза-15\"\r\n");
                WriteStr(bw, "\r\n");
                WriteStr(bw, "\r\n");
                WriteStr(bw, "\r\n");
                WriteStr(bw, "Скв  " + wellInfo.Fld + "\r\n");
                WriteStr(bw, "Площадь      " + wellInfo.Well + "\r\n");
                WriteStr(bw, "Дата начала  " + info.StartDateTime.ToShortDateString() + "\r\n");
                WriteStr(bw, "Время начала " + info.StartDateTime.ToShortTimeString() + " - " + info.EndDateTime.ToShortTimeString() + "\r\n");
                WriteStr(bw, "Режим тока   " + ((DepthDiapason)info.Diapason).ToStringM() + "\r\n");
                WriteStr(bw, "Скорость     " + info.AvgSpeed.ToString("0.00") + "\r\n");
                WriteStr(bw, "Оператор " + wellInfo.Operator + "\r\n");
                WriteStr(bw, "Примечание " + wellInfo.Description + "\r\n");
                WriteStr(bw, "Наблюдения в интервале:\r\n");
                WriteStr(bw, "№\tВремя начала\tВремя конца\tПоказания глубиномера\t" +
                          "Показания тахометра\tПоказания индикатора веса\r\n");
                // The end marker is placed at offset 507, after the free-form text.
                ms.Position = 507;
                WriteStr(bw, "КОНЕЦ ЗАГОЛОВКА");
                Array.Copy(ms.ToArray(), res, res.Length);
            }
            // This stream wraps the fixed 512-byte array, so it cannot grow past the block.
            using (var ms = new MemoryStream(data))
            using (var bw = new BinaryWriter(ms))
            {
                // The eight text fields take 12+40+40+10+11+16+9+9 = 147 bytes, each padded by
                // GetStr.
                bw.Write(GetStr("МИДК-1.34", 12));
                bw.Write(GetStr("СУДС", 40));
                bw.Write(GetStr(wellInfo.Fld, 40));
                bw.Write(GetStr(wellInfo.Well, 10));
                bw.Write(GetStr(DateTime.Now.ToShortDateString(), 11));
                bw.Write(GetStr(wellInfo.Operator, 16));
                bw.Write(GetStr(info.StartDateTime.ToShortTimeString(), 9));
                bw.Write(GetStr(info.EndDateTime.ToShortTimeString(), 9));
                bw.Write((float)((DepthDiapason)info.Diapason).DownM);
                bw.Write((float)((DepthDiapason)info.Diapason).UpM);
                bw.Write((float)Math.Abs(info.AvgSpeed));
                bw.Write((short)0);
                bw.Write((short)0);

                var constsDM = GetConsts("Глубиномер");
                var constsTn = GetConsts("Колонка НКТ");
                var constsNGS = GetConsts("Индикатор веса");
                var constsTh = GetConsts("Показания тахометра");
                var constsWt = GetConsts("Пoказания индикатора веса");

                bw.Write((short)304);
                bw.Write((short)16);
                bw.Write((short)5);
                bw.Write((short)54);
                // The frame count is stored as a float.
                bw.Write((float)Frames.Count);
                bw.Write(0.0f);
                bw.Write((float)constsDM[1]); bw.Write((float)constsDM[0]);
                bw.Write((float)constsTn[1]); bw.Write((float)constsTn[0]);
                bw.Write((float)constsNGS[0]);
                bw.Write((short)0);
                bw.Write((float)constsWt[1]); bw.Write((float)constsWt[0]);
                bw.Write((float)constsTh[0]); bw.Write((float)constsTh[1]);
                ms.Position = 507;
                // WriteStr writes bare bytes with no length prefix, unlike
                // BinaryWriter.Write(string), so the marker ends exactly at the end of the block.
                WriteStr(bw, "КОНЕЦ");
            }
            var result = new MemoryStream();
            result.Write(res, 0, res.Length);
            result.Write(data, 0, data.Length);
            return result.ToArray();
        }
        /// <summary>
        /// Encodes one frame: depth, absolute speed, milliseconds since the previous frame, a zero
        /// word, 16 words of which the first six come from DataB, then DataB[5..133] in five runs.
        /// The total is 12+2+32+258 = 304 bytes. DataB must hold at least 135 items because index
        /// 134 is read.
        /// </summary>
        protected virtual byte[] GetFrame(RegData rd)
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write((float)rd.Depth_M);
                bw.Write((float)Math.Abs(rd.Speed));
                bw.Write((float)(DateTime.Now - prevTime).TotalMilliseconds);
                // Updating prevTime here makes the next frame's interval measure from this frame.
                prevTime = DateTime.Now;
                bw.Write((ushort)0);

                var dataBuf = new ushort[16];
                dataBuf[0] = rd.DataB[0];
                dataBuf[1] = rd.DataB[1];
                dataBuf[2] = rd.DataB[2];
                dataBuf[3] = rd.DataB[3];
                dataBuf[4] = rd.DataB[4];
                dataBuf[5] = rd.DataB[134];
                for (int i = 0; i < 16; i++)
                    bw.Write(dataBuf[i]);

                for (int i = 0; i < 15; i++)
                    bw.Write((ushort)(rd.DataB[i + 5]));
                for (int i = 0; i < 15; i++)
                    bw.Write((ushort)(rd.DataB[i + 20]));
                for (int i = 0; i < 15; i++)
                    bw.Write((ushort)(rd.DataB[i + 35]));
                for (int i = 0; i < 30; i++)
                    bw.Write((ushort)(rd.DataB[i + 50]));
                for (int i = 0; i < 54; i++)
                    bw.Write((ushort)(rd.DataB[i + 80]));

                return ms.ToArray();
            }
        }
        /// <summary>
        /// Resets timing before enabling recording so the first frame's interval starts at this
        /// call.
        /// </summary>
        public override void StartRecord()
        {
            prevTime = DateTime.Now;
            isRecord = true;
            Frames.Clear();
        }
        public override void StopRecord()
        {
            isRecord = false;
        }
        /// <summary>
        /// The output name comes from GetFileName, not from the fileName argument. The header is
        /// written first, then frames in arrival order, and the new path is added to the interval's
        /// other-format file list.
        /// </summary>
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            string fName = GetFileName();
            using (var fs = new FileStream(fName, FileMode.Create))
            {
                byte[] header = GetHeader(info);
                // Write header
                fs.Write(header, 0, header.Length);
                // Write Data
                foreach (var item in Frames)
                    fs.Write(item, 0, item.Length);
            }
            info.OtherFormatFiles.Add(fName);
        }
        protected virtual string GetFileName(string p, int num)
        {
            return p + "_" + num.ToString("000") + "z.kp128";
        }
        /// <summary>
        /// Creates the MIDK folder under the recorded-data path if needed and returns the first
        /// unused name, for example MIDK_000z.kp128, then MIDK_001z.kp128 and so on.
        /// </summary>
        protected virtual string GetFileName()
        {
            int fileIndex = 0;
            string fld = RegPaths.RecordedDataPath + @"\MIDK";
            if (!Directory.Exists(fld))
            {
                Directory.CreateDirectory(fld);
            }
            while (File.Exists(GetFileName(fld, fileIndex)))
                fileIndex++;
            return GetFileName(fld, fileIndex);
        }

        public MIDK_134()
        {
            enc = Encoding.GetEncoding(866);
            Frames = new List<byte[]>();
            prevTime = DateTime.Now;
        }

    }
}
