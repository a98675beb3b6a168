using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Brideno
{
    /// <summary>
    /// LIS-79 basics shared by LISReader and LISWriter: big-endian words, the LIS 32-bit float
    /// (code 68), the header (128), data format (64) and table (34) records.
    /// Values returned by Swap and IEEEfloat2LIS are byte-swapped, so a BinaryWriter puts them
    /// into the file in LIS byte order.
    /// </summary>
    public class LIS
    {
        public static ushort Swap(ushort v) => (ushort)((v >> 8) | (v << 8));
        public static short Swap(short v) => (short)Swap((ushort)v);
        public static uint Swap(uint v) => (v >> 24) | ((v >> 8) & 0xFF00) | ((v << 8) & 0xFF0000) | (v << 24);
        public static int Swap(int v) => (int)Swap((uint)v);

        /// <summary>
        /// Code 68: sign, exponent excess 128, 23-bit fraction; a negative number is the two's
        /// complement of its positive form. The result is byte-swapped for writing.
        /// </summary>
        public static uint IEEEfloat2LIS(float value)
        {
            if (value == 0 || float.IsNaN(value))
                return 0;
            double a = Math.Abs((double)value);
            int e = (int)Math.Floor(Math.Log(a, 2)) + 1;
            double m = a / Math.Pow(2, e);
            if (m >= 1) { m /= 2; e++; }
            if (m < 0.5) { m *= 2; e--; }
            uint frac = (uint)Math.Round(m * 0x800000);
            if (frac >= 0x800000) { frac >>= 1; e++; }
            uint word = ((uint)(e + 128) << 23) | frac;
            if (value < 0)
                word = (uint)(-(int)word) | 0x80000000;
            return Swap(word);
        }

        /// <summary>
        /// Reads a code 68 float from four bytes in LIS order.
        /// </summary>
        public static float LIS2IEEEfloat(byte[] data, int offset)
        {
            uint word = ((uint)data[offset] << 24) | ((uint)data[offset + 1] << 16) | ((uint)data[offset + 2] << 8) | data[offset + 3];
            if (word == 0)
                return 0;
            bool negative = (word & 0x80000000) != 0;
            if (negative)
                word = (uint)(-(int)word);
            int e = (int)((word >> 23) & 0xFF) - 128;
            double m = (word & 0x7FFFFF) / (double)0x800000;
            return (float)((negative ? -m : m) * Math.Pow(2, e));
        }

        public static float[] ConvertToFloat32Data(byte[] data)
        {
            float[] r = new float[data.Length / 4];
            for (int i = 0; i < r.Length; i++)
                r[i] = LIS2IEEEfloat(data, i * 4);
            return r;
        }

        public static int[] ConvertToINT32Data(byte[] data)
        {
            int[] r = new int[data.Length / 4];
            for (int i = 0; i < r.Length; i++)
                r[i] = (data[i * 4] << 24) | (data[i * 4 + 1] << 16) | (data[i * 4 + 2] << 8) | data[i * 4 + 3];
            return r;
        }

        public static ushort[] ConvertToUINT16Data(byte[] data)
        {
            ushort[] r = new ushort[data.Length / 2];
            for (int i = 0; i < r.Length; i++)
                r[i] = (ushort)((data[i * 2] << 8) | data[i * 2 + 1]);
            return r;
        }

        /// <summary>
        /// Bytes taken by one value of a representation code; 0 for an unknown code.
        /// </summary>
        public static int GetLISValueSize(int viewCode)
        {
            switch (viewCode)
            {
                case 56: case 65: case 66: return 1;
                case 49: case 79: return 2;
                case 50: case 68: case 70: case 73: return 4;
                default: return 0;
            }
        }

        /// <summary>
        /// Mnemonics the program's own LIS files carry.
        /// </summary>
        public static class LibFormConsts
        {
            public const string BasicLevelDefinition = "BLD";
        }

        public static string GetFormatName(byte viewCode)
        {
            switch (viewCode)
            {
                case 49: return "16-bit float";
                case 50: return "32-bit low resolution float";
                case 56: return "8-bit integer";
                case 65: return "ASCII";
                case 66: return "byte";
                case 68: return "32-bit float";
                case 70: return "32-bit IBM float";
                case 73: return "32-bit integer";
                case 79: return "16-bit integer";
                default: return "code " + viewCode;
            }
        }

        /// <summary>
        /// File header record (type 128).
        /// </summary>
        public class Block128
        {
            public string FileName = "";
            public string ServiceName = "";
            public string Version = "";
            public string Date = "";
            public string MaxPhisRecLen = "1024";
            public string FileType = "LO";
        }

        /// <summary>
        /// One datum specification block of the data format record: one channel of a frame.
        /// </summary>
        public class Block64Datum01
        {
            public string Mnemonic = "";
            public string WorkID = "";
            public string WorkNumber = "";
            public string Units = "";
            public byte APICrvClass;
            public ushort Data_Size;
            public ushort DataCount = 1;
            public byte ViewCode = 68;
        }

        /// <summary>
        /// Data format specification record (type 64). UpDown is 1 for up, 255 for down;
        /// CadreStep is the frame spacing in CadreStepUnits.
        /// </summary>
        public class Block64
        {
            public byte RecordType;
            public byte DatumSpec;
            public byte UpDown = 255;
            public ushort DataFrameSize;
            public float CadreStep;
            public string CadreStepUnits = "CM";
            public byte Units = 255;
            public string DepthUnits = "CM";
            public int SourcePoint;
            public string SourcePointUnits = "CM";
            public byte MaxCadre;
            public float NullValue = -999.25f;
            /// <summary>
            /// 1: the depth is written once at the start of each data record.
            /// </summary>
            public byte DepthMode = 1;
            public byte DepthViewCode = 68;
            public byte DatumSubType = 1;
            public Block64Datum01[] Datum01 = new Block64Datum01[0];

            /// <summary>
            /// Bytes of one frame: the sizes of all channels.
            /// </summary>
            public int DataSize
            {
                get
                {
                    int size = 0;
                    foreach (var d in Datum01)
                        size += d.Data_Size;
                    return size;
                }
            }
        }

        /// <summary>
        /// A component block of a table record: type 73 names the table, 69 starts a row,
        /// 0 is a cell; Value is a string, float, int, short or byte by ReprCode.
        /// </summary>
        public class Block34Component
        {
            public byte Type;
            public byte ReprCode = 65;
            public byte Category;
            public string Mnemonic = "";
            public string Units = "";
            public object Value = "";

            public Block34Component() { }

            public Block34Component(byte type, string mnemonic, string units, object value)
            {
                Type = type;
                Mnemonic = mnemonic;
                Units = units ?? "";
                Value = value ?? "";
                ReprCode = value is float || value is double ? (byte)68 : value is int ? (byte)73 : value is ushort || value is short ? (byte)79 : value is byte ? (byte)66 : (byte)65;
            }

            public override string ToString() => Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture)?.Trim();
        }

        /// <summary>
        /// A table record (type 34) as its component blocks.
        /// </summary>
        public class Block34Datum
        {
            public byte Type = 34;
            public List<Block34Component> Components = new List<Block34Component>();

            public string Name
            {
                get
                {
                    foreach (var c in Components)
                        if (c.Type == 73)
                            return c.ToString();
                    return "";
                }
            }

            /// <summary>
            /// The cell mnemonics of the first row.
            /// </summary>
            public List<string> ColumnHeaders
            {
                get
                {
                    var list = new List<string>();
                    int rows = 0;
                    foreach (var c in Components)
                    {
                        if (c.Type == 69 && ++rows > 1)
                            break;
                        if (rows == 1)
                            list.Add(c.Mnemonic.Trim());
                    }
                    return list;
                }
            }

            /// <summary>
            /// One item a row, its cells as subitems.
            /// </summary>
            public List<ListViewItem> ListViewItems
            {
                get
                {
                    var list = new List<ListViewItem>();
                    foreach (var c in Components)
                    {
                        if (c.Type == 69)
                            list.Add(new ListViewItem(c.ToString()));
                        else if (c.Type == 0 && list.Count > 0)
                            list[list.Count - 1].SubItems.Add(c.ToString());
                    }
                    return list;
                }
            }
        }

        /// <summary>
        /// A named table of rows, each starting with its mnemonic.
        /// </summary>
        public class Block34Table
        {
            public string Name;
            public string[] Columns = new string[0];
            public List<object[]> Rows = new List<object[]>();

            public Block34Table() { }

            public Block34Table(string name)
            {
                Name = name;
            }

            public void MakeColumns(string[] columns) => Columns = columns;

            public void Make5Columns(string c1, string c2, string c3, string c4, string c5) => MakeColumns(new[] { c1, c2, c3, c4, c5 });

            public void AddRow(object[] row) => Rows.Add(row);

            public int RowsCount => Rows.Count;

            public void Add5ColumnRow(string mnem, string stat, string puni, string tuni, object value) => AddRow(new[] { mnem, stat, puni, tuni, value });

            /// <summary>
            /// The table as a type 34 record: the name, then per row a row start and its cells.
            /// </summary>
            public Block34Datum ToDatum()
            {
                var d = new Block34Datum();
                d.Components.Add(new Block34Component(73, "TYPE", "", Name));
                foreach (var row in Rows)
                    for (int i = 0; i < row.Length && i < Columns.Length; i++)
                        d.Components.Add(new Block34Component(i == 0 ? (byte)69 : (byte)0, Columns[i], "", row[i]));
                return d;
            }
        }
    }

    /// <summary>
    /// One frame's bytes of one channel, in LIS order, with the frame's depth.
    /// </summary>
    public class LISRecord
    {
        public double Depth;
        public byte[] Data;

        /// <summary>
        /// Frames the record holds; LISReader hands out one frame per record.
        /// </summary>
        public int FramesCount = 1;

        public LISRecord(double depth, byte[] data)
        {
            Depth = depth;
            Data = data;
        }
    }

    /// <summary>
    /// Reads a LIS file: Scan takes in the header, format and table records and the frames;
    /// GetData hands out one channel's values frame by frame.
    /// </summary>
    public class LISReader : LIS
    {
        readonly string fileName;
        readonly List<byte[]> frames = new List<byte[]>();
        readonly List<double> depths = new List<double>();

        public LISReader(string fileName)
        {
            this.fileName = fileName;
        }

        public Block128 Block128Data { get; } = new Block128();
        public Block64 Block64Data { get; } = new Block64();
        public List<Block34Datum> Block34Data { get; } = new List<Block34Datum>();

        /// <summary>
        /// Code page of the file's text fields.
        /// </summary>
        public int CodePage { get; set; } = 866;

        /// <summary>
        /// Frames read by Scan.
        /// </summary>
        public int FramesCount => frames.Count;

        /// <summary>
        /// Logical records read by Scan.
        /// </summary>
        public int RecordsCount { get; private set; }

        /// <summary>
        /// Scan reads the whole file at once and holds no handle open, so there is nothing left
        /// to close.
        /// </summary>
        public void CloseFile()
        {
        }

        Encoding Text => Encoding.GetEncoding(CodePage);

        /// <summary>
        /// Joins the physical records (2-byte length, 2-byte attributes; bit 0x0001 says the
        /// logical record goes on in the next one) into logical records and reads them.
        /// </summary>
        public void Scan()
        {
            frames.Clear();
            depths.Clear();
            Block34Data.Clear();
            RecordsCount = 0;
            byte[] file = File.ReadAllBytes(fileName);
            var record = new List<byte>();
            int pos = 0;
            while (pos + 4 <= file.Length)
            {
                int length = (file[pos] << 8) | file[pos + 1];
                int attributes = (file[pos + 2] << 8) | file[pos + 3];
                if (length < 4 || pos + length > file.Length)
                    throw new LISException("Ошибка структуры LIS файла в позиции " + pos);
                int trailer = ((attributes & 0x0200) != 0 ? 2 : 0) + ((attributes & 0x0400) != 0 ? 2 : 0) + ((attributes & 0x3000) != 0 ? 2 : 0);
                for (int i = pos + 4; i < pos + length - trailer; i++)
                    record.Add(file[i]);
                pos += length;
                if ((attributes & 0x0001) == 0)
                {
                    ReadLogicalRecord(record.ToArray());
                    record.Clear();
                }
            }
        }

        void ReadLogicalRecord(byte[] r)
        {
            if (r.Length < 2)
                return;
            RecordsCount++;
            switch (r[0])
            {
                case 128:
                    Block128Data.FileName = Text.GetString(r, 2, Math.Min(10, r.Length - 2)).Trim();
                    if (r.Length >= 2 + 58)
                    {
                        Block128Data.ServiceName = Text.GetString(r, 2 + 12, 6).Trim();
                        Block128Data.Version = Text.GetString(r, 2 + 18, 8).Trim();
                        Block128Data.Date = Text.GetString(r, 2 + 26, 8).Trim();
                        Block128Data.MaxPhisRecLen = Text.GetString(r, 2 + 35, 5).Trim();
                        Block128Data.FileType = Text.GetString(r, 2 + 42, 2).Trim();
                    }
                    break;
                case 34:
                    Block34Data.Add(ReadBlock34(r));
                    break;
                case 64:
                    ReadBlock64(r);
                    break;
                case 0:
                    ReadFrames(r);
                    break;
            }
        }

        Block34Datum ReadBlock34(byte[] r)
        {
            var d = new Block34Datum { Type = r[0] };
            int p = 2;
            while (p + 12 <= r.Length)
            {
                var c = new Block34Component
                {
                    Type = r[p],
                    ReprCode = r[p + 1],
                    Category = r[p + 3],
                    Mnemonic = Text.GetString(r, p + 4, 4),
                    Units = Text.GetString(r, p + 8, 4),
                };
                int size = r[p + 2];
                p += 12;
                if (p + size > r.Length)
                    break;
                c.Value = ReadValue(r, p, size, c.ReprCode);
                p += size;
                d.Components.Add(c);
            }
            return d;
        }

        object ReadValue(byte[] r, int p, int size, byte code)
        {
            switch (code)
            {
                case 68 when size == 4: return LIS2IEEEfloat(r, p);
                case 73 when size == 4: return ConvertToINT32Data(new[] { r[p], r[p + 1], r[p + 2], r[p + 3] })[0];
                case 79 when size == 2: return (short)((r[p] << 8) | r[p + 1]);
                case 66 when size == 1: return r[p];
                case 56 when size == 1: return (sbyte)r[p];
                default: return Text.GetString(r, p, size);
            }
        }

        void ReadBlock64(byte[] r)
        {
            int p = 2;
            // LIS-79: without entry 13 every frame carries its own depth.
            Block64Data.DepthMode = 0;
            while (p + 3 <= r.Length)
            {
                byte type = r[p], size = r[p + 1], code = r[p + 2];
                p += 3;
                if (type == 0)
                {
                    p += size;
                    break;
                }
                object v = ReadValue(r, p, size, code);
                p += size;
                switch (type)
                {
                    case 1: Block64Data.RecordType = Convert.ToByte(v); break;
                    case 2: Block64Data.DatumSpec = Convert.ToByte(v); break;
                    case 3: Block64Data.DataFrameSize = Convert.ToUInt16(v); break;
                    case 4: Block64Data.UpDown = Convert.ToByte(v); break;
                    case 5: Block64Data.Units = Convert.ToByte(v); break;
                    case 6: Block64Data.SourcePoint = Convert.ToInt32(v); break;
                    case 7: Block64Data.SourcePointUnits = v.ToString().Trim(); break;
                    case 8: Block64Data.CadreStep = Convert.ToSingle(v); break;
                    case 9: Block64Data.CadreStepUnits = v.ToString().Trim(); break;
                    case 11: Block64Data.MaxCadre = Convert.ToByte(v); break;
                    case 12: Block64Data.NullValue = Convert.ToSingle(v); break;
                    case 13: Block64Data.DepthMode = Convert.ToByte(v); break;
                    case 14: Block64Data.DepthUnits = v.ToString().Trim(); break;
                    case 15: Block64Data.DepthViewCode = Convert.ToByte(v); break;
                    case 16: Block64Data.DatumSubType = Convert.ToByte(v); break;
                }
            }
            var list = new List<Block64Datum01>();
            for (; p + 40 <= r.Length; p += 40)
                list.Add(new Block64Datum01
                {
                    Mnemonic = Text.GetString(r, p, 4).Trim(),
                    WorkID = Text.GetString(r, p + 4, 6),
                    WorkNumber = Text.GetString(r, p + 10, 8),
                    Units = Text.GetString(r, p + 18, 4).Trim(),
                    APICrvClass = r[p + 24],
                    Data_Size = (ushort)((r[p + 28] << 8) | r[p + 29]),
                    DataCount = r[p + 33],
                    ViewCode = r[p + 34],
                });
            Block64Data.Datum01 = list.ToArray();
            if (Block64Data.DataFrameSize == 0)
                Block64Data.DataFrameSize = (ushort)Block64Data.DataSize;
        }

        /// <summary>
        /// A data record holds whole frames. With depth recorded once per record the first
        /// value is the depth of its first frame and each next frame lies one step further;
        /// otherwise the first channel of a frame is its depth.
        /// </summary>
        void ReadFrames(byte[] r)
        {
            int frame = Block64Data.DataSize;
            if (frame <= 0)
                return;
            int p = 2;
            double depth = 0;
            int depthSize = GetLISValueSize(Block64Data.DepthViewCode);
            if (Block64Data.DepthMode == 1 && p + depthSize <= r.Length)
            {
                depth = Convert.ToDouble(ReadValue(r, p, depthSize, Block64Data.DepthViewCode));
                p += depthSize;
            }
            double step = Block64Data.CadreStep * (Block64Data.UpDown == 1 ? -1 : 1);
            for (; p + frame <= r.Length; p += frame)
            {
                byte[] f = new byte[frame];
                Array.Copy(r, p, f, 0, frame);
                frames.Add(f);
                if (Block64Data.DepthMode == 1)
                {
                    depths.Add(depth);
                    depth += step;
                }
                else
                    depths.Add(Block64Data.Datum01.Length > 0 ? Convert.ToDouble(ReadValue(f, 0, Block64Data.Datum01[0].Data_Size, Block64Data.Datum01[0].ViewCode)) : 0);
            }
        }

        public Block64Datum01 GetDatum(string mnemonic)
        {
            foreach (var d in Block64Data.Datum01)
                if (d.Mnemonic == mnemonic)
                    return d;
            throw new LISException("Нет канала " + mnemonic + " в LIS файле.");
        }

        /// <summary>
        /// The number of values the channel holds in one frame.
        /// </summary>
        public int GetDataCount(string mnemonic)
        {
            var d = GetDatum(mnemonic);
            int size = GetLISValueSize(d.ViewCode);
            return size == 0 ? 1 : d.Data_Size / size;
        }

        /// <summary>
        /// The byte offset of the channel within one frame.
        /// </summary>
        public int GetMnemonicPosition(string mnemonic)
        {
            var datum = GetDatum(mnemonic);
            int offset = 0;
            foreach (var d in Block64Data.Datum01)
            {
                if (d == datum)
                    break;
                offset += d.Data_Size;
            }
            return offset;
        }

        public List<LISRecord> GetData(string mnemonic)
        {
            var datum = GetDatum(mnemonic);
            int offset = GetMnemonicPosition(mnemonic);
            var list = new List<LISRecord>(frames.Count);
            for (int i = 0; i < frames.Count; i++)
            {
                byte[] b = new byte[datum.Data_Size];
                Array.Copy(frames[i], offset, b, 0, b.Length);
                list.Add(new LISRecord(depths[i], b));
            }
            return list;
        }

        /// <summary>
        /// The cell in column column of the row mnemonic of table tableName, as text; null when
        /// there is none.
        /// </summary>
        public string GetBlock34Param(string tableName, string mnemonic, int column)
        {
            foreach (var d in Block34Data)
            {
                if (d.Name != tableName)
                    continue;
                int col = -1;
                bool inRow = false;
                foreach (var c in d.Components)
                {
                    if (c.Type == 69)
                    {
                        col = 0;
                        inRow = c.ToString() == mnemonic;
                    }
                    else if (c.Type == 0 && col >= 0)
                        col++;
                    if (inRow && col == column)
                        return c.ToString();
                }
            }
            return null;
        }
    }
}
