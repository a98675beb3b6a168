/*
 * Describes one channel of a GDF record: its name, element type, array dimension and byte offset.
 * It maps to a fixed 44-byte block made of a 32-byte ASCII name padded with NUL, one type byte,
 * then 11 bytes whose first four hold the position. The Stream constructor reads that block and
 * GetBytes writes it. A channel read from a stream always gets dimension 1, because the block
 * stores no dimension.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace Brideno
{
	public partial class GDFChanelInfo
	{
		private string _name;

		private GDFDataType _dataType;

		private int _arrayDimention;

		private uint _position;

		private Encoding _encoding;

		/// <summary>
		/// Length of the serialized block, set to 44 by the static constructor; after the 32-byte
		/// name and 1 type byte, 11 bytes remain.
		/// </summary>
		private static int _byteCount;

		public static int ByteCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _byteCount;
			}
		}

		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _name;
			}
		}

		public GDFDataType DataType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _dataType;
			}
		}

		public int ArrayDimention
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _arrayDimention;
			}
		}

		public uint Position
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _position;
			}
		}

		public uint EndPosition
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Offset just past this channel's data; for example, Position 8 with DataSize 12
				// gives 20.
				return ((Position) + ((uint)DataSize));
			}
		}

		public int DataSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Total bytes for the channel: the per-element size of its type times the array
				// dimension.
				return ((GetDataSize(DataType)) * (ArrayDimention));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public GDFChanelInfo(string name, GDFDataType type, int dimention, uint position)
		{
			_name = new string(name.ToCharArray());
			_dataType = type;
			_arrayDimention = dimention;
			_position = position;
			_encoding = Encoding.ASCII;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public GDFChanelInfo(Stream s)
		{
			_encoding = Encoding.ASCII;
			byte[] buffer = new byte[32];
			s.Read(buffer, 0, 32);
			// Trim() runs first and does not treat NUL as whitespace, so it strips only whitespace
			// at the very ends of the raw 32 bytes; Trim('\0') then removes the padding.
			_name = _encoding.GetString(buffer).Trim().Trim('\0');
			buffer = new byte[1];
			s.Read(buffer, 0, 1);
			_dataType = (GDFDataType)buffer[0];
			_arrayDimention = 1;
			buffer = new byte[_byteCount - 32 - 1];
			s.Read(buffer, 0, buffer.Length);
			// Only the first 4 of the 11 trailing bytes are used; BitConverter decodes them in the
			// machine's byte order.
			_position = BitConverter.ToUInt32(buffer, 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] GetBytes()
		{
			MemoryStream memoryStream = new MemoryStream();
			// PadRight never shortens, so the name must be at most 32 characters to keep the block
			// at 44 bytes; ASCII encoding writes non-ASCII characters as '?'.
			byte[] array = _encoding.GetBytes(_name.PadRight(32, (char)0));
			memoryStream.Write(array, 0, array.Length);
			array = new byte[1]
			{
				(byte)DataType
			};
			memoryStream.Write(array, 0, array.Length);
			array = new byte[_byteCount - 32 - 1];
			// The position fills the first 4 bytes, and the other 7 are left zero, which matches
			// what the Stream constructor expects.
			BitConverter.GetBytes(_position).CopyTo(array, 0);
			memoryStream.Write(array, 0, array.Length);
			return memoryStream.ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static GDFChanelInfo()
		{
			_byteCount = 44;
		}
	}
}
