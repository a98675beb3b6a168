/*
 * Writes a LIS file by building each logical record in an in-memory buffer and then splitting it
 * into physical records, each with a 4-byte length and attribute header. Callers fill
 * Block128Data, Block64Data, StartDepth and the table lists (through AddLasInfo, AddMnemNumInfo or
 * Block34Data), then call WriteLIS. WriteLIS writes, in order, the header record (128), one record
 * per table and datum, the format record (64), data records holding groups of frames, and the
 * trailer (129). Every record starts with WriteRecordType, which gives the shared writer a fresh
 * buffer; it is filled through WriteString, WriteValue and WriteEntry, and FlushRecord sends it to
 * the file stream. The encoding and the file stream are set up only inside WriteLIS, so the public
 * WriteBlock128, WriteBlock64, WriteBlock34 and WriteDataBlock methods need that file to be open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno
{
	/// <summary>
	/// Класс для записи входного файла в формате LIS
	/// </summary>
	public class LISWriter : LIS 
	{
		private int StartDepth_Renamed;
		private string fileName = "";
		private Encoding Encode_Renamed;
		private Block128 blk128;
		private Block64 blk64;
		private bool opened;
		private bool startByte;
		private bool block128Correct;
		private byte[] DataToWrite_Renamed;
		private List<LIS.Block34Table> block34Tables;
		private FileStream fileStream;
		private BinaryWriter writer;
		private int codePage;
		private int recordLength;
		private List<LIS.Block34Datum> block34Data;

		/// <summary>
		/// WriteTableBlocks writes these tables before the raw Block34Data records, each one
		/// converted by ToDatum, in list order.
		/// </summary>
		public System.Collections.Generic.List<LIS.Block34Table> Block34Tables
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set;
		}
		/// <summary>
		/// Массив данных для записи
		/// </summary>
		public byte[] DataToWrite
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set;
		}
		/// <summary>
		/// Depth of the first frame; WriteDataBlocks adds each record's signed offset to it.
		/// </summary>
		public int StartDepth
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set;
		}
		/// <summary>
		/// Set only in the constructor; the file itself is opened from the private fileName field.
		/// </summary>
		public string FileName
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get;
		}
		public bool Opened
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set;
		}
		/// <summary>
		/// Данные для 128-байтового блока
		/// </summary>
		public Block128 Block128Data
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set;
		}
		/// <summary>
		/// Данные для 64-байтового блока
		/// </summary>
		public Block64 Block64Data
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set;
		}
		/// <summary>
		/// Turned into an Encoding only when WriteLIS starts, so a change made before that call
		/// still applies to every string written.
		/// </summary>
		public int CodePage
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set;
		}
		public System.Collections.Generic.List<LIS.Block34Datum> Block34Data
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set;
		}

		/// <summary>
		/// Adds a table named tableName with one MNEM/UNIT/VALU/DESC row per item, in collection
		/// order; repeated calls with the same name add separate tables.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void AddLasInfo(string tableName, LasInfoCollection col)
		{
			LIS.Block34Table table = new LIS.Block34Table(tableName);
			table.MakeColumns(new string[] { "MNEM", "UNIT", "VALU", "DESC" });
			foreach (LasInfo info in col)
				table.AddRow(new object[] { info.MNEM, info.UNITS, info.DATA, info.DESCRIPTION });
			Block34Tables.Add(table);
		}
		public void AddMnemNumInfo(string mnemonic, string number)
		{
			// Номера приборов по мнемоникам: одна таблица NUMB на файл
			LIS.Block34Table table = Block34Tables.Find(t => t.Name == "NUMB");
			// The first call creates the table; later calls append to it, so a repeated mnemonic
			// becomes an extra row.
			if (table == null)
			{
				table = new LIS.Block34Table("NUMB");
				table.MakeColumns(new string[] { "MNEM", "NUM" });
				Block34Tables.Add(table);
			}
			table.AddRow(new object[] { mnemonic, number });
		}
		/// <summary>
		/// Stores the path and prepares empty table lists and default header blocks; nothing is
		/// opened or written until WriteLIS.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LISWriter(string fileName)
		{
			this.fileName = fileName;
			FileName = fileName;
			Initialize();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Initialize()
		{
			Block34Tables = new List<LIS.Block34Table>();
			Block34Data = new List<LIS.Block34Datum>();
			// DOS Cyrillic code page, used for every text field of the file.
			CodePage = 866;
			InitializeBlocks();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeBlocks()
		{
			string name = Path.GetFileNameWithoutExtension(fileName);
			// The header file-name field is 10 bytes, so longer names are cut to their first 10
			// characters; the date format fills the 8-byte date field.
			Block128Data = new Block128
			{
				FileName = name.Length > 10 ? name.Substring(0, 10) : name,
				Date = DateTime.Now.ToString("yy/MM/dd"),
			};
			Block64Data = new Block64();
		}
		/// <summary>
		/// Field order is mnemonic, work ID, work number, units, reserved zeros, curve class, size,
		/// sample count, representation code and zero padding; the 2-byte values go through Swap
		/// like the other multibyte numbers here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteBlock64Datum(LIS.Block64Datum01 rec)
		{
			// Блок спецификации датум, подтип 1: 40 байт
			WriteString(rec.Mnemonic, 4);
			WriteString(rec.WorkID, 6);
			WriteString(rec.WorkNumber, 8);
			WriteString(rec.Units, 4);
			writer.Write((byte)0);
			writer.Write((byte)0);
			writer.Write(rec.APICrvClass);
			writer.Write((byte)0);
			writer.Write(Swap((ushort)0));
			writer.Write(Swap(rec.Data_Size));
			WritePadding(3, 0);
			writer.Write((byte)rec.DataCount);
			writer.Write(rec.ViewCode);
			WritePadding(5, 0);
		}
		/// <summary>
		/// Writes the length and attribute words high byte first, directly to the file stream
		/// rather than to the record buffer.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteRecordHeader(ushort byteCount, ushort altByteCount)
		{
			// Заголовок физической записи: длина вместе с заголовком и атрибуты
			// (0x0001 - логическая запись продолжается в следующей, 0x0002 - продолжение предыдущей)
			fileStream.Write(new byte[] { (byte)(byteCount >> 8), (byte)byteCount, (byte)(altByteCount >> 8), (byte)altByteCount }, 0, 4);
		}
		/// <summary>
		/// Parameters come in the order subtype, type, but the type byte is written first. Whatever
		/// the previous buffer held is dropped unless FlushRecord has already run.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteRecordType(byte subtype, byte type)
		{
			// Начало логической записи: тип и байт атрибутов
			writer = new BinaryWriter(new MemoryStream());
			writer.Write(type);
			writer.Write(subtype);
		}
		/// <summary>
		/// Writes the header record from Block128Data; it depends on the encoding and file stream
		/// that WriteFileHeader sets up.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteBlock128()
		{
			WriteFileRecord(128);
		}
		/// <summary>
		/// Writes exactly length bytes. "GR" with length 4 becomes "GR" plus two spaces, a longer
		/// text is cut to length bytes (the padding count is then negative and nothing is added),
		/// and null gives all spaces.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteString(string s, int length)
		{
			byte[] b = Encode_Renamed.GetBytes(s ?? "");
			writer.Write(b, 0, Math.Min(b.Length, length));
			WritePadding(length - b.Length, 32);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void PadData(int startIndex, int i, int padLength)
		{
		}
		/// <summary>
		/// A zero or negative length writes nothing.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WritePadding(int length, byte padValue)
		{
			for (int k = 0; k < length; k++)
				writer.Write(padValue);
		}
		/// <summary>
		/// Builds the format record from Block64Data and changes DataFrameSize and MaxCadre on that
		/// object in place; WriteDataBlocks reads MaxCadre, so this must run before it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteBlock64()
		{
			Block64 b = Block64Data;
			if (b.DataFrameSize == 0)
				b.DataFrameSize = (ushort)b.DataSize;
			// With depth mode 1 a single depth value comes before each record's frames, and its
			// size is taken off the room left for frames.
			int depthSize = b.DepthMode == 1 ? GetLISValueSize(b.DepthViewCode) : 0;
			// 6 bytes cover the physical header and the two type bytes. For a 1024-byte record, a
			// 4-byte depth and 40-byte frames: (1024-6-4)/40 = 25 frames per record. The result is
			// held to 1..255 because it is stored in one byte.
			b.MaxCadre = (byte)Math.Max(1, Math.Min(255, (MaxRecordLength - 6 - depthSize) / Math.Max(1, b.DataSize)));
			WriteRecordType(0, 64);
			WriteEntry(1, 66, b.RecordType);
			WriteEntry(2, 66, b.DatumSpec);
			WriteEntry(3, 79, b.DataFrameSize);
			WriteEntry(4, 66, b.UpDown);
			WriteEntry(5, 66, b.Units);
			WriteEntry(8, 68, b.CadreStep);
			WriteEntry(9, 65, b.CadreStepUnits);
			WriteEntry(11, 66, b.MaxCadre);
			WriteEntry(12, 68, b.NullValue);
			WriteEntry(13, 66, b.DepthMode);
			WriteEntry(14, 65, b.DepthUnits);
			WriteEntry(15, 66, b.DepthViewCode);
			WriteEntry(16, 66, b.DatumSubType);
			// Конец блоков входа
			writer.Write((byte)0);
			writer.Write((byte)0);
			writer.Write((byte)66);
			foreach (LIS.Block64Datum01 d in b.Datum01)
				WriteBlock64Datum(d);
			// The format record may be longer than one physical record; FlushRecord splits it.
			FlushRecord();
		}
		/// <summary>
		/// Picks the byte form from the LIS representation code: float through IEEEfloat2LIS, 4-
		/// and 2-byte integers through Swap, one signed or unsigned byte, or text in the invariant
		/// culture cut to 255 bytes for any other code.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteValue(object s, byte type)
		{
			switch (type)
			{
				case 68: writer.Write(IEEEfloat2LIS(Convert.ToSingle(s))); break;
				case 73: writer.Write(Swap(Convert.ToInt32(s))); break;
				case 79: writer.Write(Swap(Convert.ToInt16(s))); break;
				// Convert.ToByte and Convert.ToInt16 throw OverflowException when the value does
				// not fit, and the record is then left unwritten.
				case 66: writer.Write(Convert.ToByte(s)); break;
				case 56: writer.Write(Convert.ToSByte(s)); break;
				default:
					byte[] b = Encode_Renamed.GetBytes(Convert.ToString(s, System.Globalization.CultureInfo.InvariantCulture));
					writer.Write(b, 0, Math.Min(255, b.Length));
					break;
			}
		}
		/// <summary>
		/// Writes one information record with datum.Type as its type and attribute 0, followed by
		/// its components in order.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteBlock34(LIS.Block34Datum datum)
		{
			WriteRecordType(0, datum.Type);
			foreach (LIS.Block34Component c in datum.Components)
				WriteBlock34Component(c);
			FlushRecord();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteBlock34Component(LIS.Block34Component c)
		{
			int size = GetLISValueSize(c.ReprCode);
			// For text the size byte is the real encoded length, capped at 255 as in WriteValue,
			// so it matches the bytes that follow; "METERS" gives 6.
			if (c.ReprCode == 65)
				size = Math.Min(255, Encode_Renamed.GetByteCount(Convert.ToString(c.Value, System.Globalization.CultureInfo.InvariantCulture)));
			writer.Write(c.Type);
			writer.Write(c.ReprCode);
			writer.Write((byte)size);
			writer.Write(c.Category);
			WriteString(c.Mnemonic, 4);
			WriteString(c.Units, 4);
			WriteValue(c.Value, c.ReprCode);
		}
		/// <summary>
		/// The encoding must be set before the first WriteString. FileMode.Create replaces any
		/// existing file at the path.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteFileHeader()
		{
			Encode_Renamed = Encoding.GetEncoding(CodePage);
			fileStream = new FileStream(fileName, FileMode.Create);
			Opened = true;
			WriteBlock128();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteTableBlocks()
		{
			foreach (LIS.Block34Table table in Block34Tables)
				WriteBlock34(table.ToDatum());
			foreach (LIS.Block34Datum datum in Block34Data)
				WriteBlock34(datum);
		}
		/// <summary>
		/// Integer division drops any trailing bytes shorter than one frame. With DataSize 40 and
		/// 1010 bytes, 25 frames are written and 10 bytes are ignored.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteDataBlocks()
		{
			// Кадры идут записями по MaxCadre; глубина записи - глубина её первого кадра
			int frame = Block64Data.DataSize;
			// A zero frame size would make the division fail, so no data records are written in
			// that case.
			if (frame <= 0)
				return;
			long frames = dataLength / frame;
			// UpDown 1 makes depth decrease from record to record.
			double step = Block64Data.CadreStep * (Block64Data.UpDown == 1 ? -1 : 1);
			for (long f = 0; f < frames; f += Block64Data.MaxCadre)
			{
				int count = (int)Math.Min(Block64Data.MaxCadre, frames - f);
				byte[] data = new byte[count * frame];
				int read = 0;
				// Read may return fewer bytes than asked, so it loops. If the stream ends early,
				// the rest of the buffer stays zero bytes.
				while (read < data.Length)
				{
					int n = dataStream.Read(data, read, data.Length - read);
					if (n <= 0)
						break;
					read += n;
				}
				// With StartDepth 1000, CadreStep 0.1, UpDown 1 and MaxCadre 25, the second record
				// starts at f=25 and depth 1000 - 2.5 = 997.5. Rounding to 3 places removes
				// floating-point drift.
				WriteDataBlock(new LISRecord(StartDepth + Math.Round(f * step, 3), data) { FramesCount = count });
			}
		}
		/// <summary>
		/// The trailer has the same layout as the header and only a different type.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteFileTrailer()
		{
			WriteFileRecord(129);
		}
		/// <summary>
		/// The frame bytes are copied unchanged, so they must already be in the representation that
		/// the datum specs describe.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteDataBlock(LISRecord lisData)
		{
			WriteRecordType(0, 0);
			if (Block64Data.DepthMode == 1)
				WriteValue(Block64Data.DepthViewCode == 73 ? Math.Round(lisData.Depth) : lisData.Depth, Block64Data.DepthViewCode);
			writer.Write(lisData.Data);
			FlushRecord();
		}
		/// <summary>
		/// Записать данные в файл
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteLIS()
		{
			// With no data the file still gets its header, tables, format record and trailer, but
			// no data records.
			byte[] data = DataToWrite ?? new byte[0];
			WriteLIS(new MemoryStream(data), data.Length);
		}
		/// <summary>
		/// Reads length bytes from the stream's current position; length, not the stream's own
		/// length, decides the frame count.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteLIS(Stream s, long length)
		{
			dataStream = s;
			dataLength = length;
			WriteFileHeader();
			try
			{
				WriteTableBlocks();
				WriteBlock64();
				WriteDataBlocks();
				WriteFileTrailer();
			}
			finally
			{
				// Closes the output file even if writing fails partway; the input stream s is left
				// open.
				fileStream.Close();
				Opened = false;
			}
		}

		/// <summary>
		/// Set by WriteLIS for WriteDataBlocks to read.
		/// </summary>
		private Stream dataStream;
		private long dataLength;

		/// <summary>
		/// The text header value is parsed as an integer and kept between 64 and 65535, because a
		/// physical record's length must fit in the 16-bit length word.
		/// </summary>
		private int MaxRecordLength => Math.Max(64, Math.Min(65535, Convert.ToInt32(Block128Data.MaxPhisRecLen)));

		/// <summary>
		/// Заголовок (128) или концевик (129) файла: имя, сервис, версия, дата, длина записи, тип
		/// </summary>
		private void WriteFileRecord(byte type)
		{
			WriteRecordType(0, type);
			WriteString(Block128Data.FileName, 10);
			WritePadding(2, 32);
			WriteString(Block128Data.ServiceName, 6);
			WriteString(Block128Data.Version, 8);
			WriteString(Block128Data.Date, 8);
			WritePadding(1, 32);
			// Right-aligned in its 5-byte field, so "1024" is written as " 1024".
			WriteString(Block128Data.MaxPhisRecLen.PadLeft(5), 5);
			WritePadding(2, 32);
			WriteString(Block128Data.FileType, 2);
			WritePadding(2, 32);
			WriteString("", 10);
			FlushRecord();
		}

		/// <summary>
		/// Блок входа записи 64: тип, размер, код представления, значение
		/// </summary>
		private void WriteEntry(byte type, byte code, object value)
		{
			writer.Write(type);
			// Text entries always take 4 bytes; other codes use the size of their representation.
			writer.Write((byte)(code == 65 ? 4 : GetLISValueSize(code)));
			writer.Write(code);
			if (code == 65)
				WriteString(Convert.ToString(value), 4);
			else
				WriteValue(value, code);
		}

		/// <summary>
		/// Пишет собранную логическую запись физическими записями не длиннее MaxPhisRecLen
		/// </summary>
		private void FlushRecord()
		{
			// The cast works because WriteRecordType always puts the writer over a MemoryStream.
			byte[] body = ((MemoryStream)writer.BaseStream).ToArray();
			// Each physical record's length includes its 4-byte header, so MaxRecordLength - 4
			// bytes of body fit in each.
			int max = MaxRecordLength - 4;
			for (int pos = 0; ; pos += max)
			{
				int n = Math.Min(max, body.Length - pos);
				// Attribute 1 means more of this record follows and 2 means this part continues an
				// earlier one. A 2500-byte body with 1020-byte parts gives 1020 (1), 1020 (3) and
				// 460 (2).
				ushort attributes = (ushort)((pos > 0 ? 2 : 0) | (pos + n < body.Length ? 1 : 0));
				WriteRecordHeader((ushort)(n + 4), attributes);
				fileStream.Write(body, pos, n);
				// The loop always writes at least one physical record, even for a short body.
				if (pos + n >= body.Length)
					break;
			}
		}
	}

	public class DataIndicator
	{
		private PictureBox box;
		private bool status;
		private Graphics g;
		public Brush b1;
		public Brush b2;
		private Rectangle rect;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DataIndicator(PictureBox pBox)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Draw()
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void UpDate()
		{
		}
	}
}
