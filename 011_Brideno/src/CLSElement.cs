/*
 * Holds one value of a frame: the header fields inherited from CLSElementHeader, a numeric Val and
 * a byte stream Data. DataType decides which of these carries the value. Read takes exactly Count
 * bytes from a stream and fills Val and/or Data. Write turns them back into exactly Count bytes.
 * Text editing through IStringEditable is offered only for string elements and goes through
 * StringVal, which stores text as code page 866 bytes.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.IO;

namespace Brideno
{
	[TypeConverter(typeof(ObjectInListTypeConverter))]
	public partial class CLSElement : CLSElementHeader, IStringEditable
	{
		private static Encoding _Encoding = Encoding.GetEncoding(866);
		
		public double Val
		{
			get { return _Val; }
			set { _Val = value; }
		}
		
		private double _Val;
		
		public string StringVal
		{
			get {
				// Decodes up to the first zero byte, or the whole buffer if it has none.
				var b = Data.ToArray().TakeWhile(q=>q != '\0').ToArray();
				return _Encoding.GetString(b);
			}
			set {
				if (DataType != CLSDataType.StringType) throw new Exception("Присвоение строки переменной неверного типа");
				var src = _Encoding.GetBytes(value);
				// The text is padded with zeros or cut to exactly Count bytes, e.g. Count 8 and
				// "AB" gives 2 text bytes and 6 zeros. It overwrites Data from position 0, so Data
				// must already exist.
				var arr = new byte[Count];
				Array.Copy(src, arr, Math.Min(src.Length, Count));
				Data.Position = 0;
				Data.Write(arr, 0, Count);
			}
		}
		
		public CLSElement()
		{
		}
		
		public CLSElement(string s)
		{
			
		}
		
		public string GetDataString()
		{
			var data = new MemoryStream();
			Write(data);
			var ar = data.ToArray();

			// A 4-byte single is formatted through LKBSettingsCLSElement; anything else is shown
			// as hyphen-separated hex such as "01-02-0A".
			if (ar.Length == 4 && DataType == CLSDataType.SingleType)
				return "("+new LKBSettingsCLSElement(Mnem, 0){ Arr = ar }.ToString()+")";
		
			return BitConverter.ToString(ar);
		}
		
		public override string ToString()
		{
			string Mnm = Mnem == "" ? "Неизвестная" : Mnem;
			
			// Val is used unless the type gives a better form: string elements show their text and
			// unsigned shorts show an integer.
			IComparable RealVal = Val;
			switch(DataType)
			{
				case CLSDataType.StringType:
				{
					RealVal = StringVal;
				}
				break;
				
				case CLSDataType.UnsignedShortType:
				{
					RealVal = (int) (ushort) Val;
				}
				break;
			}
			
			return "Переменная " + Mnm + " содержит данные " + RealVal + " (" + GetDataString() + ")";
		}
		
		public void Read(Stream s)
		{
			// At the end of the stream ReadByte returns -1, which the cast stores as 0xFF.
			byte[] arr = new byte[Count];
			
			for (int i = 0; i < Count; i++)
				arr[i] = (byte)s.ReadByte();
			
			var arrm = new MemoryStream(arr);
			
			switch(DataType)
			{
				case CLSDataType.StringType:
				{
					Data = arrm;
				}
				break;
					
				case CLSDataType.UnsignedShortType:
				{
					// Big-endian: the first byte is high, e.g. 0x01,0x02 gives 258; Data is not
					// set for this type.
					Val = (double) (ushort) (arrm.ReadByte() << 8 | arrm.ReadByte());
				}
				break;
					
				case CLSDataType.SingleType:
				{
					Data = arrm;
					// An empty buffer gives Val -1.
					Val = arrm.Length == 0 ? -1 : arrm.ReadSingle();
				}
				break;
					
				case CLSDataType.SingleArrayType:
				{
					Data = arrm;
				}
				break;
					
				case CLSDataType.ClusteredType:
				{
					Data = arrm;
					// The width comes from the byte count; only 1, 2 or 4 are accepted.
					switch (arrm.Length)
					{
						case 1: Val = arrm.ReadByte(); break;
						case 2: Val = arrm.ReadUInt16(); break;
						case 4: Val = arrm.ReadUInt32(); break;
						default: throw new Exception("Неизвестный формат данных в случае");
					}
					
				}
				break;
			}
		}
		public byte[] ToArray()
		{
			var memStream = new MemoryStream();
			
			Write(memStream);
			
			return memStream.ToArray();
		}
		public void Write(Stream s)
		{
			// Starts as Count zero bytes; the string, single and array cases replace it.
			var arr = new byte[Count];
	
			switch(DataType)
			{
				case CLSDataType.StringType:
				{
					var d = Data.ToArray();
					// A one-byte string is always written as a single zero byte.
					if (d.Count() == 1) d[0] = (byte) '\0';
					arr = d;
				}
				break;
					
				case CLSDataType.UnsignedShortType:
				{
					// High byte first, matching Read.
					arr[0] = (byte) (((ushort)Val) >> 8);
					arr[1] = (byte) (((ushort)Val) & 0xFF);
				}
				break;
					
				case CLSDataType.SingleType:
				{
					arr = BitConverter.GetBytes((float)Val);
				}
				break;
					
				case CLSDataType.SingleArrayType:
				{
					arr = Data.ToArray();
				}
				break;
					
				case CLSDataType.ClusteredType:
				{
					switch (Count)
					{
						// Low byte first, unlike UnsignedShortType, e.g. Val 258 with Count 2
						// writes 02 01.
						case 1: arr[0] = (byte) (Val); break;
						case 2: arr[0] = (byte) (Val); 
							arr[1] = (byte) ((uint)Val >> 8); break;
						case 4: 
							arr[0] = (byte) (Val);
							arr[1] = (byte) ((uint)Val >> 8);
							arr[2] = (byte) ((uint)Val >> 16);
							arr[3] = (byte) ((uint)Val >> 24);
							break;
						default: throw new Exception("Неизвестный формат данных в случае");
					}
				}
				break;
					
			}
			
			// Exactly Count bytes are emitted, whatever length arr has.
			s.Write(arr, 0, Count);
		}
		
		
		public bool CanConvertFromString()
		{
			return DataType == CLSDataType.StringType;
		}
		public string ConvertToString()
		{
			return StringVal;
		}
		public void ConvertFromString(string str)
		{
			StringVal = str;
		}
	}
}
