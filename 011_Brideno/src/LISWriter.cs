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
		/// <summary>
		/// The backing name starts as an empty string rather than null, so string operations on it
		/// do not need a null check before the constructor runs.
		/// </summary>
		private string fileName = "";
		private Encoding Encode_Renamed;
		private Block128 blk128;
		private Block64 blk64;
		private bool opened;
		private bool startByte;
		private bool block128Correct;
		private byte[] DataToWrite_Renamed;
		/// <summary>
		/// These lists are typed against the nested LIS.Block34Table and LIS.Block34Datum types, so
		/// whatever fills them must use the nested types from the LIS base class.
		/// </summary>
		private List<LIS.Block34Table> block34Tables;
		private FileStream fileStream;
		private BinaryWriter writer;
		private int codePage;
		private int recordLength;
		private List<LIS.Block34Datum> block34Data;

		public System.Collections.Generic.List<LIS.Block34Table> Block34Tables
		{
			// NoInlining stops the JIT from inlining the accessor, so each member keeps its own
			// stack frame and shows up by name in stack traces. The same attribute is on every
			// member below.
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
		public int StartDepth
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set;
		}
		/// <summary>
		/// FileName has only a getter, so it can be assigned only from the constructor and stays
		/// fixed for the life of the writer.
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

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void AddLasInfo(string tableName, LasInfoCollection col)
		{
		}
		public void AddMnemNumInfo(string mnemonic, string number)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LISWriter(string fileName)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Initialize()
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeBlocks()
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteBlock64Datum(LIS.Block64Datum01 rec)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteRecordHeader(ushort byteCount, ushort altByteCount)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteRecordType(byte subtype, byte type)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteBlock128()
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteString(string s, int length)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void PadData(int startIndex, int i, int padLength)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WritePadding(int length, byte padValue)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteBlock64()
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteValue(object s, byte type)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteBlock34(LIS.Block34Datum datum)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteBlock34Component(LIS.Block34Component c)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteFileHeader()
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteTableBlocks()
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteDataBlocks()
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WriteFileTrailer()
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteDataBlock(LISRecord lisData)
		{
		}
		/// <summary>
		/// Записать данные в файл
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteLIS()
		{
		}
		/// <summary>
		/// This overload takes a caller-supplied Stream and an explicit length instead of the file
		/// name, so output can go somewhere other than a file.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteLIS(Stream s, long length)
		{
		}
	}

	public class DataIndicator
	{
		private PictureBox box;
		private bool status;
		private Graphics g;
		/// <summary>
		/// b1 and b2 are public fields, not properties, so callers can replace the brushes at any
		/// time with no notification to the indicator.
		/// </summary>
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
