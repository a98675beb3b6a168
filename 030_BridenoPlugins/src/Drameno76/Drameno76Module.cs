/*
 * Base type for device modules. It rebuilds a data frame from numbered packet parts, turns the
 * frame into 16-bit words and copies them into a shared word array at the module's offset.
 * AddModPacket fills the frame, which GetDataB and SetDataB then read. SetFlash stores the serial
 * number, length and address before SaveConsts runs the overridable WriteConsts against the
 * constants file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brideno.Registration;

namespace Brideno.Plugins.Drameno76
{
    public class Drameno76Module
    {
        /// <summary>
        /// Bytes of the last complete frame. It stays null until a frame completes and keeps its
        /// value while later packets are still incomplete.
        /// </summary>
        private List<byte> frame;
        /// <summary>
        /// Part payloads keyed by part index. When an index repeats, the first payload is kept.
        /// </summary>
        private Dictionary<int, byte[]> parts;

        public Drameno76Module()
        {
            parts = new Dictionary<int, byte[]>();
        }

        public decimal Len { get; set; }

        public string SN { get; set; }

        public bool HasFlash { get; set; }

        public string Reg3Name { get; set; }

        protected HardFlash HardFlash { get; set; }

        public string DevName { get; set; }

        public int CurrentAdress { get; set; }

        public int KbPlace { get; set; }

        private int PartsCount { get; set; }

        public bool FrameReady
        {
            // Counts distinct stored parts against the count from the latest header; with PartsNum
            // 3 and parts 0, 1 and 2 stored, this is true.
            get { return parts.Count == PartsCount; }
        }

        public virtual void SetChannels(Dictionary<string, double> ch)
        {
        }

        /// <summary>
        /// The form with the raw record, for modules that read its words; the others get the
        /// channels alone.
        /// </summary>
        public virtual void SetChannels(RegData rd, Dictionary<string, double> ch)
        {
            // By default the raw record is ignored and only the channels are passed on.
            SetChannels(ch);
        }

        /// <summary>
        /// Consumes four bytes: day, month, then a little-endian year. An impossible date returns
        /// default(DateTime), and the reader has still advanced four bytes.
        /// </summary>
        protected DateTime ReadDate(BinaryReader br)
        {
            byte day = br.ReadByte();
            byte month = br.ReadByte();
            ushort year = br.ReadUInt16();
            DateTime date = default(DateTime);
            try
            {
                date = new DateTime(year, month, day);
            }
            catch
            {
            }
            return date;
        }

        public void SaveConsts()
        {
            // Any exception here is swallowed, so a failed load or save leaves no trace.
            try
            {
                string path = string.Concat(Brideno.RegPaths.ConstPath, Reg3Name, "CONSTS_FILE_SUFFIX");
                ConstantsCollection col;
                // An existing file is loaded so that its contents are the starting point for
                // WriteConsts.
                if (File.Exists(path))
                {
                    col = ConstantsCollection.FromFile(path);
                }
                else
                {
                    col = new ConstantsCollection();
                    col.FileName = path;
                }
                WriteConsts(col);
                col.Save();
            }
            catch
            {
            }
        }

        protected virtual void WriteConsts(ConstantsCollection col)
        {
        }

        /// <summary>
        /// Names and values are paired by index, so vals must be at least as long as cntNames. The
        /// set is stored under the current SN and Len.
        /// </summary>
        protected void SetCnt(ConstantsCollection col, string curve, string[] cntNames, double[] vals, DateTime date)
        {
            CurveConstants constants = new CurveConstants(curve);
            for (int i = 0; i < cntNames.Length; i++)
            {
                constants.Collection.Add(new Constant(cntNames[i], vals[i]));
            }
            col.SetCurveConstants(SN, constants, Len, date);
        }

        public virtual List<Drameno76Command> GetCommands()
        {
            return new List<Drameno76Command>();
        }

        public override string ToString()
        {
            return string.Format("NAME_FORMAT", CurrentAdress, DevName);
        }

        public void SetFlash(HardFlash f)
        {
            CurrentAdress = f.Adress;
            HasFlash = true;
            SN = f.DevNumStr;
            // SN and Len must be set before SaveConsts, because SetCnt reads them; a Length of
            // 2500 gives 2.5.
            Len = (decimal)f.Length / 1000m;
            HardFlash = f;
            SaveConsts();
        }

        public bool AddModPacket(ModPacket p)
        {
            // A PartsNum of zero is treated as a frame with one part.
            PartsCount = p.Header.PartsNum;
            if (PartsCount == 0)
            {
                PartsCount = 1;
            }
            if (!parts.ContainsKey((int)p.Header.PartCurr))
            {
                parts.Add((int)p.Header.PartCurr, p.Data);
            }
            if (FrameReady)
            {
                frame = new List<byte>();
                // Parts are joined in index order, and any index that is absent is skipped; parts
                // 0 and 1 with a count of 2 give part 0 followed by part 1.
                for (int i = 0; i < PartsCount; i++)
                {
                    if (parts.ContainsKey(i))
                    {
                        frame.AddRange(parts[i]);
                    }
                }
                parts.Clear();
                return true;
            }
            // Once the last part has arrived without completing the frame, the partial parts are
            // dropped so the next frame starts empty.
            if (p.Header.PartCurr == p.Header.PartsNum - 1)
            {
                parts.Clear();
            }
            return false;
        }

        public void SetDataB(ushort[] d)
        {
            ushort[] data = GetDataB();
            if (data == null)
            {
                return;
            }
            for (int i = 0; i < data.Length; i++)
            {
                // Words go to d starting at KbPlace, and any that fall past d's end are dropped;
                // with KbPlace 10, four words and a length of 12, only d[10] and d[11] are
                // written.
                int index = i + KbPlace;
                if (index < d.Length)
                {
                    d[index] = data[i];
                }
            }
        }

        public ushort[] GetDataB()
        {
            if (frame == null)
            {
                return null;
            }
            // An odd byte count is padded with a zero byte inside frame itself, so 5 bytes become
            // 6 bytes and give 3 words.
            if (frame.Count % 2 != 0)
            {
                frame.Add(0);
            }
            byte[] bytes = frame.ToArray();
            List<ushort> words = new List<ushort>();
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
            for (int i = 0; i < bytes.Length / 2; i++)
            {
                // Each word is read little-endian from consecutive byte pairs.
                words.Add(reader.ReadUInt16());
            }
            return words.ToArray();
        }
    }
}
