using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno
{
	/// <summary>
	/// One measurement sample, copied and stored through its own binary format rather than the
	/// Serializable attribute.
	/// </summary>
	[Serializable]
	[ComVisible(true)]
	public sealed class RegData : IRegdata
	{
		private long rg;

		private double _Tense;

		private bool _HasData;

		private int _DepthCM;

		private int _TrueDepth;

		private DateTime _Time = DateTime.Now;

		private MMark _Mark;

		private double _Speed;

		private bool _HasNewData;

		private short _U;

		private short _I;

		private int _Rele;

		private int _Counter;

		private int _Nabeg;

		private ushort[] _DataA;

		private ushort[] _DataB;

		private bool _IsOscData;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RegData Clone()
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				Serrialize(memoryStream);
				memoryStream.Position = 0L;
				RegData copy = Deserialize(memoryStream);
				copy._Mark = _Mark == null ? null : new MMark(_Mark.Code);
				return copy;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SerializeZip(Stream s)
		{
			// leaveOpen is true so the caller's stream stays usable; disposing the GZipStream
			// flushes the final compressed block.
			using (GZipStream zipStream = new GZipStream(s, CompressionMode.Compress, true))
			{
				Serrialize(zipStream);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static RegData DeserializeZip(Stream s)
		{
			using (GZipStream zipStream = new GZipStream(s, CompressionMode.Decompress, true))
			using (MemoryStream memoryStream = new MemoryStream())
			{
				// Decompress into memory first so Deserialize reads from a plain stream.
				zipStream.CopyTo(memoryStream);
				memoryStream.Position = 0L;
				return Deserialize(memoryStream);
			}
		}

		/// <summary>
		/// Field order and types here are the file format and must match Deserialize exactly;
		/// adding a field means changing both and breaks older files.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Serrialize(Stream s)
		{
			BinaryWriter writer = new BinaryWriter(s);
			writer.Write(rg);
			writer.Write(_Tense);
			writer.Write(_HasData);
			writer.Write(_DepthCM);
			writer.Write(_TrueDepth);
			// Time is stored as an OLE Automation date, a double of days, which drops
			// DateTime.Kind.
			writer.Write(_Time.ToOADate());
			writer.Write(_Speed);
			writer.Write(_HasNewData);
			writer.Write(_U);
			writer.Write(_I);
			writer.Write(_Rele);
			writer.Write(_Counter);
			writer.Write(_Nabeg);
			WriteArray(writer, _DataA);
			WriteArray(writer, _DataB);
			writer.Write(_IsOscData);
			writer.Flush();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static RegData Deserialize(Stream s)
		{
			BinaryReader reader = new BinaryReader(s);
			RegData regData = new RegData();
			regData.rg = reader.ReadInt64();
			regData._Tense = reader.ReadDouble();
			regData._HasData = reader.ReadBoolean();
			regData._DepthCM = reader.ReadInt32();
			regData._TrueDepth = reader.ReadInt32();
			regData._Time = DateTime.FromOADate(reader.ReadDouble());
			regData._Speed = reader.ReadDouble();
			regData._HasNewData = reader.ReadBoolean();
			regData._U = reader.ReadInt16();
			regData._I = reader.ReadInt16();
			regData._Rele = reader.ReadInt32();
			regData._Counter = reader.ReadInt32();
			regData._Nabeg = reader.ReadInt32();
			regData._DataA = ReadArray(reader);
			regData._DataB = ReadArray(reader);
			regData._IsOscData = reader.ReadBoolean();
			// The format holds no mark: a record read back gets an empty one, as the constructors with data give.
			regData._Mark = new MMark();
			return regData;
		}

		/// <summary>
		/// Length prefix of -1 marks a null array, so null and empty arrays stay distinct; an empty
		/// array writes 0 and no values.
		/// </summary>
		private static void WriteArray(BinaryWriter writer, ushort[] data)
		{
			if (data == null)
			{
				writer.Write(-1);
				return;
			}
			writer.Write(data.Length);
			foreach (ushort value in data)
			{
				writer.Write(value);
			}
		}

		/// <summary>
		/// A negative length gives null; a corrupt large length will try to allocate that many
		/// elements before reading.
		/// </summary>
		private static ushort[] ReadArray(BinaryReader reader)
		{
			int length = reader.ReadInt32();
			if (length < 0)
			{
				return null;
			}
			ushort[] data = new ushort[length];
			for (int index = 0; index < length; index++)
			{
				data[index] = reader.ReadUInt16();
			}
			return data;
		}

		public long LastMMDepth
		{
			get
			{
				return rg;
			}
			set
			{
				rg = value;
			}
		}

		/// <summary>
		/// Computed from Time each call, e.g. noon on 31 Dec 1899 gives 1.5.
		/// </summary>
		public double OADate
		{
			get
			{
				return _Time.ToOADate();
			}
		}

		public double Tense
		{
			get
			{
				return _Tense;
			}
			set
			{
				_Tense = value;
			}
		}

		public bool HasData
		{
			get
			{
				return _HasData;
			}
			set
			{
				_HasData = value;
			}
		}

		public int DepthCM
		{
			get
			{
				return _DepthCM;
			}
			set
			{
				_DepthCM = value;
			}
		}

		public int TrueDepth
		{
			get
			{
				return _TrueDepth;
			}
			set
			{
				_TrueDepth = value;
			}
		}

		public DateTime Time
		{
			get
			{
				return _Time;
			}
			set
			{
				_Time = value;
			}
		}

		public MMark Mark
		{
			get
			{
				return _Mark;
			}
			set
			{
				_Mark = value;
			}
		}

		public double Speed
		{
			get
			{
				return _Speed;
			}
			set
			{
				_Speed = value;
			}
		}

		/// <summary>
		/// One decimal place, with Math.Round's default banker's rounding: 2.25 becomes 2.2.
		/// </summary>
		public double RoundedSpeed
		{
			get
			{
				return Math.Round(_Speed, 1);
			}
		}

		public bool HasNewData
		{
			get
			{
				return _HasNewData;
			}
			set
			{
				_HasNewData = value;
			}
		}

		public short U
		{
			get
			{
				return _U;
			}
			set
			{
				_U = value;
			}
		}

		public short I
		{
			get
			{
				return _I;
			}
			set
			{
				_I = value;
			}
		}

		public int Rele
		{
			get
			{
				return _Rele;
			}
			set
			{
				_Rele = value;
			}
		}

		public int Counter
		{
			get
			{
				return _Counter;
			}
			set
			{
				_Counter = value;
			}
		}

		public int Nabeg
		{
			get
			{
				return _Nabeg;
			}
			set
			{
				_Nabeg = value;
			}
		}

		public ushort[] DataA
		{
			get
			{
				return _DataA;
			}
			set
			{
				_DataA = value;
			}
		}

		/// <summary>
		/// True when the CRC-16 of frame A's words before its checksum word equals that word. The
		/// checksum stands at pos; a negative pos counts from the end (-1: the last word).
		/// </summary>
		public bool CRCOK(int pos)
		{
			if (_DataA == null)
				return false;
			int p = pos < 0 ? _DataA.Length + pos : pos;
			if (p < 0 || p >= _DataA.Length)
				return false;
			ushort[] words = new ushort[p];
			Array.Copy(_DataA, words, p);
			return CRC.CRC16(words) == _DataA[p];
		}

		public ushort[] DataB
		{
			get
			{
				return _DataB;
			}
			set
			{
				_DataB = value;
			}
		}

		/// <summary>
		/// Centimetres times ten, so 1234 cm gives 12340 mm; int multiplication can overflow for
		/// very large depths.
		/// </summary>
		public int MM
		{
			get
			{
				return _DepthCM * 10;
			}
		}

		/// <summary>
		/// 1234 cm gives 12.34 m.
		/// </summary>
		public double Depth_M
		{
			get
			{
				return _DepthCM / 100.0;
			}
		}

		/// <summary>
		/// Channel of a tool with several (a GKS run drops channel 1 during its calibration passes).
		/// </summary>
		public int Channel { get; set; }

		/// <summary>
		/// An SGSL-2 tool's six 32-bit readings, handed to its form; set by whoever reads them from the tool.
		/// </summary>
		public int РИ32 { get; set; }
		public int ПСД32 { get; set; }
		public int ОСД32 { get; set; }
		public int ЗСД32 { get; set; }
		public int С32 { get; set; }
		public int Ф32 { get; set; }

		/// <summary>
		/// A KND tool's frame: its number (1 is the header), the state of its processor (battery and
		/// channel codes) and its readings.
		/// </summary>
		public int num { get; set; }

		CpuState _cpu;
		public CpuState cpu { get => _cpu ?? (_cpu = new CpuState()); set => _cpu = value; }

		System.Collections.Generic.List<ushort> _tv;
		public System.Collections.Generic.List<ushort> tv { get => _tv ?? (_tv = new System.Collections.Generic.List<ushort>()); set => _tv = value; }

		public class CpuState
		{
			public short kBat;
			public short kCh;
		}

		/// <summary>
		/// Whether the frame carries data read whole (the same flag as HasData); the Lannolix2 auto form's steps wait on it.
		/// </summary>
		public bool IsValid => _HasData;

		/// <summary>
		/// Arm position and state flag words of a tool that reports them; the Lannolix2 auto form's steps show them. Empty unless a reader sets them.
		/// </summary>
		public int Position { get; set; }

		public ushort[] Flags { get; set; }

		public bool IsOscData
		{
			get
			{
				return _IsOscData;
			}
			set
			{
				_IsOscData = value;
			}
		}

		/// <summary>
		/// The last record of a recording handed on by TCPClient; not part of the binary format.
		/// </summary>
		[NonSerialized]
		public bool end_rec;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RegData()
		{
		}

		/// <summary>
		/// Takes the depth in centimetres from the recorder's depth struct (VulcanRegistrator passes
		/// v3.CurrentDepth); the struct carries no speed, mark or last-mark depth, so those stay as set.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetDepth(DepthStruct ds)
		{
			DepthCM = ds.CM;
			TrueDepth = ds.CM;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RegData(ushort[] data_a, ushort[] data_b, DepthStruct depthStruct)
			: this(data_a, data_b)
		{
			SetDepth(depthStruct);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RegData(ushort[] data_a, ushort[] data_b)
		{
			// The arrays are stored by reference, so later changes by the caller show in this
			// sample.
			_DataA = data_a;
			_DataB = data_b;
			_Time = DateTime.Now;
			_Mark = new MMark();
			_Tense = 0.0;
			_HasData = false;
			_HasNewData = false;
			_U = 0;
			_I = 0;
			_Rele = 0;
			_Counter = 0;
			_Nabeg = 0;
			_DepthCM = 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RegData(ushort[] data_a, ushort[] data_b, short u, short i, int rele)
			: this(data_a, data_b)
		{
			_U = u;
			_I = i;
			_Rele = rele;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			// Time as HH:mm:ss and depth in metres to two places, e.g. "14:05:09 12.34".
			return string.Format("{0:HH:mm:ss} {1:F2}", _Time, Depth_M);
		}
	}
}
