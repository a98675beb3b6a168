/*
 * Parses a raw binary dump of device flash into typed header fields, a table of name/index/value
 * entries and a trailing byte block. The constructor does all of the work in one forward pass
 * through a BinaryReader over the array. It reads fixed-width fields in order, then reads as many
 * 8-byte DataWord entries as the count says, skips one 16-bit word, jumps to offset LengthHF + 12
 * and keeps every byte from there to the end as ClbrFlash. The properties only wrap their backing
 * fields. DevNameStr and DevNumStr decode the ASCII name and number, and ToString prints them
 * together with Adress.
 */
using Brideno;
using Brideno.Plugins;
using Brideno.Plugins.Drameno76;

using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.IO;


namespace Brideno.Plugins.Drameno76
{
	public partial class HardFlash
	{
		/// <summary>
		/// Header fields are read in declaration order up to dataWordNb, starting with workTime at
		/// offset 0. BinaryReader decodes the multi-byte values as little-endian.
		/// </summary>
		private uint workTime;
		private uint workTimeHT;
		private ushort maxTemp;
		private ushort crc16;
		private ushort lengthHF;
		private byte[] devNum;
		private byte day;
		private byte month;
		private ushort year;
		private byte[] devName;
		private byte[] mkcb;
		private byte[] mkcb3;
		private byte verFlashMSB;
		private byte verFlashLSB;
		private byte verFirmwareMSB;
		private byte verFirmwareLSB;
		private byte bootFlag;
		private byte reservedValue;
		private byte[] version;
		private ushort length;
		private ushort dataWordNb;
		/// <summary>
		/// Filled only by the constructor, with one entry per count in dataWordNb, after any
		/// override of that count.
		/// </summary>
		private List<HardFlash.DataWord> dataWords;
		private ushort crc16HF;
		private byte[] clbrFlash;
		/// <summary>
		/// The constructor never reads this from the dump, so it stays 0 unless a caller assigns
		/// Adress.
		/// </summary>
		private int adress;

		public uint WorkTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.workTime;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.workTime = value;
			}
		}

		public uint WorkTimeHT
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.workTimeHT;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.workTimeHT = value;
			}
		}

		public ushort MaxTemp
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.maxTemp;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.maxTemp = value;
			}
		}

		public ushort CRC16
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.crc16;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.crc16 = value;
			}
		}

		public ushort LengthHF
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.lengthHF;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.lengthHF = value;
			}
		}

		public byte[] DevNum
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.devNum;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.devNum = value;
			}
		}

		public byte Day
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.day;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.day = value;
			}
		}

		public byte Month
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.month;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.month = value;
			}
		}

		public ushort Year
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.year;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.year = value;
			}
		}

		public byte[] DevName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.devName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.devName = value;
			}
		}

		public byte[] MKCB
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.mkcb;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.mkcb = value;
			}
		}

		public byte[] MKCB_3
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.mkcb3;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.mkcb3 = value;
			}
		}

		public byte VerFlashMSB
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.verFlashMSB;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.verFlashMSB = value;
			}
		}

		public byte VerFlashLSB
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.verFlashLSB;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.verFlashLSB = value;
			}
		}

		public byte VerFirmwareMSB
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.verFirmwareMSB;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.verFirmwareMSB = value;
			}
		}

		public byte VerFirmwareLSB
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.verFirmwareLSB;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.verFirmwareLSB = value;
			}
		}

		public byte BootFlag
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.bootFlag;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.bootFlag = value;
			}
		}

		public byte reserved
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.reservedValue;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.reservedValue = value;
			}
		}

		public byte[] Version
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.version;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.version = value;
			}
		}

		public ushort Length
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.length;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.length = value;
			}
		}

		public ushort DataWordNb
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.dataWordNb;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.dataWordNb = value;
			}
		}

		/// <summary>
		/// Private, so the parsed entries are reachable only from inside this class.
		/// </summary>
		private List<HardFlash.DataWord> DataWords
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.dataWords;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.dataWords = value;
			}
		}

		public ushort CRC16HF
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.crc16HF;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.crc16HF = value;
			}
		}

		public byte[] ClbrFlash
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.clbrFlash;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.clbrFlash = value;
			}
		}

		public int Adress
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.adress;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.adress = value;
			}
		}

		public string DevNameStr
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Trim removes NUL padding only at the two ends, so a NUL inside the name stays in
				// the string. Encoding.ASCII turns bytes above 0x7F into '?'.
				return Encoding.ASCII.GetString(this.DevName).Trim('\0');
			}
		}

		public string DevNumStr
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Encoding.ASCII.GetString(this.DevNum).Trim('\0');
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			// With the default Adress this yields text such as "name;number;Adress:0".
			return string.Format("{0};{1};Adress:{2}", new object[]
			{
				this.DevNameStr,
				this.DevNumStr,
				this.Adress
			});
		}

		private partial class DataWord
		{
			/// <summary>
			/// One table entry, 8 bytes like the mnemonic records of the Drameno-M flash: 4 name
			/// bytes, then the index and the value as 16-bit words.
			/// </summary>
			public DataWord(BinaryReader br)
			{
				// ReadBytes returns fewer than 4 bytes at the end of the stream instead of
				// throwing. The two ReadUInt16 calls that follow throw EndOfStreamException when
				// too few bytes remain.
				this.NameData = br.ReadBytes(4);
				this.Index = br.ReadUInt16();
				this.Value = br.ReadUInt16();
			}

			public string Name
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					// Unlike DevNameStr, this does not trim NUL padding, so a short name keeps its
					// trailing '\0' characters.
					return Encoding.ASCII.GetString((byte[])this.NameData);
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override string ToString()
			{
				return string.Format("{0}:{1};{2}", new object[]
				{
					this.Name,
					this.Index,
					this.Value
				});
			}

			/// <summary>
			/// Declared as object but filled with the byte[] from ReadBytes. Name casts it back, so
			/// storing any other type makes Name throw InvalidCastException.
			/// </summary>
			public object NameData;

			public ushort Index;

			public ushort Value;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public HardFlash(byte[] data)
		{
			// A dump too short for any fixed field makes the matching Read call throw
			// EndOfStreamException. The byte-array fields are truncated instead.
			BinaryReader binaryReader = new BinaryReader(new MemoryStream(data));
			this.WorkTime = binaryReader.ReadUInt32();
			this.WorkTimeHT = binaryReader.ReadUInt32();
			this.MaxTemp = binaryReader.ReadUInt16();
			this.CRC16 = binaryReader.ReadUInt16();
			this.LengthHF = binaryReader.ReadUInt16();
			// DevNum occupies offsets 14 to 25, and DevName follows at offsets 30 to 45.
			this.DevNum = binaryReader.ReadBytes(12);
			this.Day = binaryReader.ReadByte();
			this.Month = binaryReader.ReadByte();
			this.Year = binaryReader.ReadUInt16();
			this.DevName = binaryReader.ReadBytes(16);
			this.MKCB = binaryReader.ReadBytes(6);
			this.MKCB_3 = binaryReader.ReadBytes(6);
			this.VerFlashMSB = binaryReader.ReadByte();
			this.VerFlashLSB = binaryReader.ReadByte();
			this.VerFirmwareMSB = binaryReader.ReadByte();
			this.VerFirmwareLSB = binaryReader.ReadByte();
			this.BootFlag = binaryReader.ReadByte();
			this.reserved = binaryReader.ReadByte();
			this.Version = binaryReader.ReadBytes(20);
			this.Length = binaryReader.ReadUInt16();
			// The count sits at offsets 86 to 87, so the first DataWord starts at offset 88.
			this.DataWordNb = binaryReader.ReadUInt16();
			// For these two device names the count read from the dump is discarded and replaced by
			// a fixed value. The DataWordNb property then reports the replaced count. The
			// comparison is case-sensitive and runs after the NUL padding is trimmed.
			if (this.DevNameStr == "ins")
			{
				this.DataWordNb = 21;
			}
			if (this.DevNameStr == "srgc")
			{
				this.DataWordNb = 13;
			}
			this.DataWords = new List<HardFlash.DataWord>();
			// Each entry consumes 8 bytes. With a count of 21, for example, the entries span
			// offsets 88 to 255 and the skipped word sits at offsets 256 to 257.
			for (int i = 0; i < (int)this.DataWordNb; i++)
			{
				this.DataWords.Add(new HardFlash.DataWord(binaryReader));
			}
			// This 16-bit word is read and thrown away. CRC16HF is not assigned anywhere in this
			// constructor, so it stays 0.
			binaryReader.ReadUInt16();
			// The position is set absolutely, so where ClbrFlash starts depends only on LengthHF
			// and not on how many entries were read. For example, LengthHF 300 places the start at
			// offset 312.
			binaryReader.BaseStream.Position = this.LengthHF + 12;
			// If LengthHF + 12 lies beyond the end of the dump, remainingBytes is negative and ReadBytes
			// throws ArgumentOutOfRangeException. If it equals the length, ClbrFlash is empty.
			int remainingBytes = (int)(binaryReader.BaseStream.Length - binaryReader.BaseStream.Position);
			this.ClbrFlash = binaryReader.ReadBytes(remainingBytes);
		}
	}
}
