/*
 * Parses one binary logging frame from a stream: a fixed 128-byte header followed by a block of
 * 16-bit wave samples. The constructor reads the whole frame at once, so every property is filled
 * before SetChannels or GetParamsList is called. The stream is left just past the frame's samples.
 * Header fields are taken partly by direct byte indexing and partly through a second reader over a
 * copy of the header. The tool title in the header decides which name table turns the wave number
 * into ZondName.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Brideno.Plugins
{
    public class MMPFrame
    {
        /// <summary>
        /// Order matters: GetToolType compares against these entries by index 0, 1 and 2.
        /// </summary>
        string[] toolTitles = { "МАК-МП", "МАК-100СК", "МАК-73МУ" };

        /// <summary>
        /// Indexed by WaveNum starting at 1, so entry 0 belongs to wave number 1; which table
        /// applies depends on the tool type read from the header.
        /// </summary>
        string[] zondTitlesMP = { "РЗп3S-А20-ЭН-ВрВн", "РЗп3S-Б20-ЭН-ВрВн", "РЗп3S-А16-ЭН-ВрВн", "РЗп3S-Б16-ЭН-ВрВн", "РЗп3S-А12-ЭН-ВрВн", "РЗп3S-Б12-ЭН-ВрВн", "РЗп3S-А8-ЭН-ВрВн", "РЗп3S-Б8-ЭН-ВрВн",
                                             "ОЗп3S-А5,3-ЭН-ВрВн", "ОЗп3S-А2,51-ЭН-ВрВн", "ИЗп3S-А1,35-ЭН-ВрВн", "НЗп3S-Б0,76-ЭН-ВрВн", "РЗп3S-Б1-ЭН-ВрВн", "РЗп3S-Б41-ЭН-ВрВн", "РЗп3S-А3-ЭН-ВрВн", "РЗп3S-А3-ЭНГ-ВрВн",
                                             "РЗп3SRe-А20-ЭН-ВрВн", "РЗп3SRe-Б20-ЭН-ВрВн", "РЗп3SRe-А16-ЭН-ВрВн", "РЗп3SRe-Б16-ЭН-ВрВн", "РЗп3SRe-А12-ЭН-ВрВн", "РЗп3SRe-Б12-ЭН-ВрВн", "РЗп3SRe-53-ЭН-ВрВн", "РЗп3SRe-Б5-ЭН-ВрВн" };
        string[] zondTitlesMU = { "МК-А5,6-ЭН-ВВ", "МК-А2,21-ЭН-ВВ", "МК-А0,23-ЭН-ВВ", "МК-Б1,2-ЭН-ВВ", "ИК-А0,23Н-ВВ", "ЭК-А2,21-ВВ", "ЭК-А0,23-ВВ", "ИК-А5,6-ВВ",
                                              "МГ-А5,6-ЭН-ВВ", "МГ-А2,21-ЭН-ВВ", "МГ-А0,23-ЭН-ВВ", "ИГ-А0,23-ВВ", "ЭГ-А2,21-ВВ", "ИГ-А5,6-ВВ" };
        string[] zondTitlesInt = { "НЧ", "НЧ", "ВЧ", "НЧ", "ВЧ", "ВЧ" };

        public int DeltaNS { get; set; }
        public int Adress { get; set; }
        public byte DipKU { get; set; }
        public byte MonKU { get; set; }
        public byte IntKU { get; set; }
        public ushort[] MinGKData { get; set; }
        public ushort[] Wave { get; set; }
        public MMPIzlType Izl { get; set; }
        public MMPReceiverType Receiver { get; set; }

        public string ZondName { get; set; }

        public int WaveNum { get; set; }
        public int WavesCount { get; set; }
        public int FrameSize { get; set; }
        public int WaveSize { get; set; }

        /// <summary>
        /// Packs the emitter into the high 16 bits and the receiver into the low 16; Izl X (35)
        /// with Receiver X1 (16) gives 35 &lt;&lt; 16 | 16 = 2293776.
        /// </summary>
        public int WaveCode => (int)Izl << 16 | (int)Receiver;

        public const int HeadeSizeBytes = 128;

        private ToolType pribor;

        public enum ToolType
        {
            Unknown,
            MAK_MP,
            MAK_100SK,
            MAK_73MU
        }

        public MMPFrame(Stream s)
        {
            ReadMMP(s);
        }

        /// <summary>
        /// Maps a 1-based wave number to a name from the current tool's table; an out-of-range
        /// number, or any number for an unknown tool (empty table), gives "?" plus the number, e.g.
        /// "?0".
        /// </summary>
        private string GetZondName(int n)
        {
            string[] src = new string[0];

            var zond = pribor;

            switch (zond)
            {
                case ToolType.MAK_100SK:
                    src = zondTitlesInt;
                    break;
                case ToolType.MAK_73MU:
                    src = zondTitlesMU;
                    break;
                case ToolType.MAK_MP:
                    src = zondTitlesMP;
                    break;
            }

            if (n <= 0 || n > src.Length)
                return "?" + n.ToString();

            return src[n - 1];
        }

        /// <summary>
        /// Exact, case-sensitive match; any other text yields Unknown.
        /// </summary>
        private ToolType GetToolType(string title)
        {
            if (title == toolTitles[1])
                return ToolType.MAK_100SK;
            if (title == toolTitles[0])
                return ToolType.MAK_MP;
            if (title == toolTitles[2])
                return ToolType.MAK_73MU;
            return ToolType.Unknown;
        }

        /// <summary>
        /// Decodes a packed range code: bits 0-2 are tenths and bits 3-5 the whole part, so 29
        /// (0b011101) gives 3 + 5/10 = 3.5; higher bits are ignored.
        /// </summary>
        private decimal convert(int n)
        {
            int t = n & 0b111;
            int t1 = (n >> 3) & 0x07;
            return t1 + t / 10m;
        }

        private string strValue(int n)
        {
            return convert(n).ToString("0.0");
        }

        /// <summary>
        /// Writes the range codes decoded as in GetParamsList, the raw IntKU value and the address
        /// into the named channels of d.
        /// </summary>
        public void SetChannels(Brideno.RegistredData d)
        {
            var ch = d.Chanels;
            Brideno.Utils.Set(ch, "ЭК-Т", (double)convert(DipKU));
            Brideno.Utils.Set(ch, "ЭГ-Т", (double)convert(MonKU));
            Brideno.Utils.Set(ch, "МК-ОВЧ", (double)IntKU);
            Brideno.Utils.Set(ch, "Адрес", (double)Adress);
        }

        /// <summary>
        /// Relies on MinGKData having nine entries, which ReadMMP guarantees. X and Alfa are shown
        /// raw; Y, Z, Hv and Inc are divided by 10; P and T by 1000; Azim is also offset, so raw
        /// 1234 gives 123.4 - 100 = 23.4.
        /// </summary>
        public Brideno.KeyValueItem[] GetParamsList()
        {
            var p = new List<Brideno.KeyValueItem>
            {
                new Brideno.KeyValueItem("Адрес", Adress.ToString()),
                new Brideno.KeyValueItem("диапазон ЭК", strValue(DipKU)),
                new Brideno.KeyValueItem("диапазон ЭГ", strValue(MonKU)),
                new Brideno.KeyValueItem("ВЧ", IntKU.ToString()),

                new Brideno.KeyValueItem("Инклинометр", "", System.Drawing.Color.Gray),

                new Brideno.KeyValueItem("Х", MinGKData[0].ToString()),
                new Brideno.KeyValueItem("Y", (MinGKData[1]/10m).ToString()),
                new Brideno.KeyValueItem("Z", (MinGKData[2]/10m).ToString()),
                new Brideno.KeyValueItem("Hv", (MinGKData[3]/10m).ToString()),
                new Brideno.KeyValueItem("P", (MinGKData[4]/1000m).ToString()),
                new Brideno.KeyValueItem("T", (MinGKData[5]/1000m).ToString()),
                new Brideno.KeyValueItem("Inc", (MinGKData[6]/10m).ToString()),
                new Brideno.KeyValueItem("Azim", (MinGKData[7]/10m - 100).ToString()),
                new Brideno.KeyValueItem("Alfa", MinGKData[8].ToString())
            };

            return p.ToArray();
        }

        private void ReadMMP(Stream stream)
        {
            var reader = new System.IO.BinaryReader(stream);

            // The whole header is read up front so later fields can be reached by fixed offsets
            // through ms without moving the outer stream.
            var head = reader.ReadBytes(HeadeSizeBytes);

            var ms = new System.IO.MemoryStream(head);

            var hr = new System.IO.BinaryReader(ms);

            var sn = hr.ReadBytes(MMPFileReader.synq.Length);
            // The first bytes must match the sync marker, otherwise the frame is rejected.
            if (!MMPFileReader.ArrEquals(sn, MMPFileReader.synq))
                throw new Exception("Ошибка в формате mmp");

            // 24-bit big-endian address: bytes 01 02 03 at offsets 9-11 give 0x010203 = 66051.
            Adress = head[11] | head[10] << 8 | head[9] << 16;

            // Big-endian total frame length including the header; 1152 leaves (1152 - 128) / 2 =
            // 512 two-byte samples.
            FrameSize = (head[14] << 8 | head[15]);
            WaveSize = (FrameSize - HeadeSizeBytes) / 2;

            WaveNum = head[16];
            WavesCount = head[17];

            // Also big-endian, high byte first.
            DeltaNS = ((head[18] << 8) | (head[19]));

            // Jumping to fixed offsets skips header bytes this class does not use.
            ms.Position = 22;

            // Read as a two-byte field at offsets 22-23 and passed through Swap, unlike the words
            // read later at offset 38.
            Receiver = (MMPReceiverType)Brideno.LIS.Swap(hr.ReadUInt16());

            // One byte at offset 24, directly after the receiver field.
            Izl = (MMPIzlType)hr.ReadByte();

            DipKU = head[25];
            MonKU = head[26];
            IntKU = head[27];

            ms.Position = 38;

            // Nine words in BinaryReader's little-endian order, with no Swap.
            MinGKData = new ushort[9];
            for (int i = 0; i < MinGKData.Length; i++)
                MinGKData[i] = hr.ReadUInt16();

            ms.Position = 107;

            // Tool title: 20 bytes in Windows code page 1251 at offset 107, with NUL padding
            // stripped before matching.
            var str = System.Text.Encoding.GetEncoding(1251).GetString(hr.ReadBytes(20));
            string toolTitle = str.Trim(new char[] { '\0' });

            // Must run before GetZondName, which picks its table from pribor.
            this.pribor = GetToolType(toolTitle);

            ms.Position = 127;

            ZondName = GetZondName(WaveNum);

            // Samples come from the outer reader, right after the 128 header bytes; each value
            // returned by Swap is shifted by 0x8000 and the ushort cast keeps the low 16 bits, so
            // 0x8005 becomes 5 and 0x7FFF wraps to 0xFFFF.
            Wave = new ushort[WaveSize];
            for (int i = 0; i < Wave.Length; i++)
                Wave[i] = (ushort)(Brideno.LIS.Swap(reader.ReadUInt16()) - 0x8000);
        }

        /// <summary>
        /// Values run from 16 to 288, so they fit in the low half of WaveCode.
        /// </summary>
        public enum MMPReceiverType : int
        {
            X1 = 16, // 0x00000010
            Y1 = 17, // 0x00000011
            X2 = 18, // 0x00000012
            Y2 = 19, // 0x00000013
            X3 = 20, // 0x00000014
            Y3 = 21, // 0x00000015
            X4 = 22, // 0x00000016
            Y4 = 23, // 0x00000017
            X5 = 24, // 0x00000018
            Y5 = 25, // 0x00000019
            X6 = 26, // 0x0000001A
            Y6 = 27, // 0x0000001B
            X7 = 28, // 0x0000001C
            Y7 = 29, // 0x0000001D
            X8 = 30, // 0x0000001E
            Y8 = 31, // 0x0000001F
            П1 = 32, // 0x00000020
            МОН1 = 273, // 0x00000111
            МОН2 = 275, // 0x00000113
            МОН3 = 277, // 0x00000115
            МОН4 = 279, // 0x00000117
            МОН5 = 281, // 0x00000119
            МОН6 = 283, // 0x0000011B
            МОН7 = 285, // 0x0000011D
            МОН8 = 287, // 0x0000011F
            П2 = 288, // 0x00000120
        }

        /// <summary>
        /// Read from a single header byte; every value fits in one byte and fills the high half of
        /// WaveCode.
        /// </summary>
        public enum MMPIzlType : int
        {
            X = 35, // 0x00000023
            Y = 37, // 0x00000025
            НЧ = 41, // 0x00000029
            ВЧ = 49, // 0x00000031
        }
    }
}
