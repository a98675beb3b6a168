/*
 * Decodes one raw block into eight frames of 56 twelve-bit sensor values plus a trailing block.
 * The decoded data is then either spread into a ushort array with a fixed layout or packed into a
 * 1024-byte record for a binary file with a text header. TMSFrames owns the parsing: its
 * constructor reads the eight frames and then the trailing block from one stream in order, so the
 * byte layout must match exactly. TMSFrame only holds one frame's values and copies or writes
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Brideno;

namespace Brideno.Plugins
{
    public class TMSFrame
    {
        /// <summary>
        /// Holds the 56 values that TMSFrames.AddFrame decodes from one frame.
        /// </summary>
        public ushort[] SensData { get; set; }

        /// <summary>
        /// Copies every value into dataB starting at pos; dataB must have at least pos +
        /// SensData.Length items.
        /// </summary>
        public void FillDataB(ushort[] dataB, int pos)
        {
            for (int i = 0; i < SensData.Length; i++)
            {
                dataB[i + pos] = SensData[i];
            }
        }

        /// <summary>
        /// Writes each value as a little-endian ushort, which is 112 bytes for a 56-value frame.
        /// </summary>
        public void WriteToTMSFile(Stream s)
        {
            var bw = new BinaryWriter(s);
            for (int i = 0; i < SensData.Length; i++)
            {
                bw.Write(SensData[i]);
            }
        }
    }

    public class TMSFrames
    {

        public List<TMSFrame> Frames
        {
            get;
            set;
        } = new List<TMSFrame>();

        /// <summary>
        /// Consumes 96 bytes for the first frame, which carries the header fields, 86 bytes for
        /// each of the other seven, then 110 for the trailing block, 808 bytes in all; a shorter
        /// array throws EndOfStreamException.
        /// </summary>
        public TMSFrames(byte[] arr)
        {
            var ms = new MemoryStream(arr);
            for (int i = 0; i < 8; i++)
            {
                AddFrame(i == 0, ms);
            }
            AddAlmGkm(ms);
        }

        /// <summary>
        /// The 108 bytes after the trailing block's 2-byte marker, copied unchanged into file
        /// records.
        /// </summary>
        private byte[] AlmGkmRawData
        {
            get;
            set;
        }

        /// <summary>
        /// The first 46 little-endian ushorts of AlmGkmRawData, which use 92 of its 108 bytes.
        /// </summary>
        private ushort[] AlmGkmSpec
        {
            get;
            set;
        }

        /// <summary>
        /// Frame i goes to index 1000 + 100*i, so frame 0 fills 1000..1055 and frame 7 fills
        /// 1700..1755; the 46 spectrum values fill 1900..1945, all inside a 2000-item array.
        /// </summary>
        public void FillDataB(ushort[] dataB)
        {
            for (int i = 0; i < 8; i++)
            {
                Frames[i].FillDataB(dataB, 1000 + 100 * i);
            }
            for (int i = 0; i < AlmGkmSpec.Length; i++)
            {
                dataB[i + 1900] = AlmGkmSpec[i];
            }
        }

        /// <summary>
        /// Builds the text header in code page 866, taking the field, well and operator names from
        /// WellInfo.CurrentWellInfo and adding today's date; the binary records follow the closing
        /// "~data" line.
        /// </summary>
        public static byte[] GetHeader()
        {
            var enc = Encoding.GetEncoding(866);
            var header = "~head\r\n" +
                  "Прибор TMS\r\n" +
                  "Формат TMS\r\n" +
                  "Версия 1.0\r\n" +
                  "Датчиков 56\r\n" +
                  "~well\r\n" +
                  "Площадь " + WellInfo.CurrentWellInfo.Fld + "\r\n" +
                  "Скважина " + WellInfo.CurrentWellInfo.Well + "\r\n" +
                  "Дата " + DateTime.Now.ToShortDateString() + "\r\n" +
                  "Оператор " + WellInfo.CurrentWellInfo.Operator + "\r\n" +
                  "~tool\r\n" +
                  " Точки записи\r\n" +
                  "TM 638\r\n" +
                  "АЛМ 2826\r\n" +
                  "ГК 2136\r\n" +
                  "АКС 2506\r\n" +
                  "ТЕРМ 1824\r\n" +
                  "МАНОМ 1860\r\n" +
                  "ПОЛОЖ 0\r\n" +
                  "~data\r\n";
            return enc.GetBytes(header);
        }

        /// <summary>
        /// Layout: marker 0x9999; SN, Year, U and T as bytes; eight frames of 112 bytes; marker
        /// 0x8888; the 108 raw bytes; Counter; marker 0xdddd; depth as an int; mm; tense; and a
        /// zero byte. That is 1024 bytes in total.
        /// </summary>
        public byte[] GetTMSFileFrame(int depthCm, byte mm, short tense)
        {
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);

            bw.Write((ushort)0x9999);
            bw.Write((byte)SN);
            bw.Write((byte)Year);
            bw.Write((byte)U);
            bw.Write((byte)T);
            for (int i = 0; i < 8; i++)
            {
                Frames[i].WriteToTMSFile(ms);
            }
            bw.Write((ushort)0x8888);
            bw.Write(AlmGkmRawData);
            // Only the low 16 bits of Counter are written.
            bw.Write((short)Counter);
            bw.Write((ushort)0xdddd);
            bw.Write(depthCm);
            bw.Write(mm);
            bw.Write(tense);
            bw.Write((byte)0);
            return ms.ToArray();
        }

        private void AddAlmGkm(Stream s)
        {
            var br = new BinaryReader(s);
            var frameHeader = br.ReadUInt16();
            AlmGkmRawData = br.ReadBytes(108);
            var ms = new MemoryStream(AlmGkmRawData);
            var br2 = new BinaryReader(ms);
            AlmGkmSpec = new ushort[46];
            for (int i = 0; i < AlmGkmSpec.Length; i++)
            {
                AlmGkmSpec[i] = br2.ReadUInt16();
            }
        }

        public int Counter
        {
            get;
            set;
        }

        public int SN
        {
            get;
            set;
        }

        public int Year
        {
            get;
            set;
        }

        public int U
        {
            get;
            set;
        }

        public int T
        {
            get;
            set;
        }

        /// <summary>
        /// Only the first frame starts with a 4-byte marker followed by Counter and four header
        /// bytes; the others start with a 2-byte marker. Both kinds of marker are read and
        /// discarded.
        /// </summary>
        private void AddFrame(bool header, Stream s)
        {
            var br = new BinaryReader(s);
            if (header)
            {
                var frameHeader = br.ReadInt32();
                Counter = br.ReadInt32();
                SN = br.ReadByte();
                Year = br.ReadByte();
                U = br.ReadByte();
                T = br.ReadByte();
            }
            else
            {
                var frameHeader = br.ReadUInt16();
            }
            var conv = new List<ushort>();
            for (int i = 0; i < 28; i++)
            {
                byte b1 = br.ReadByte();
                byte b2 = br.ReadByte();
                byte b3 = br.ReadByte();

                // Each 3-byte group packs two 12-bit values: b1 and b2 are their low bytes, the
                // low nibble of b3 holds the high bits of the first value and its high nibble
                // those of the second. For b1=0x34, b2=0x78, b3=0x56 this gives 0x634 = 1588 and
                // 0x578 = 1400.
                int n1 = b3 & 0x0F;
                int n2 = (b3 & 0xF0) >> 4;

                int i1 = b1 + (n1 << 8);
                int i2 = b2 + (n2 << 8);

                conv.Add((ushort)i1);
                conv.Add((ushort)i2);
            }
            Frames.Add(new TMSFrame() { SensData = conv.ToArray() });
        }
    }
}
