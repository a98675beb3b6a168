/*
 * Stores a tool's 256-byte identification record as raw bytes, together with six text fields
 * decoded from it. Read keeps the array and splits it into fixed-width Windows-1251 fields, which
 * ToString joins into labeled lines. MakeFileMarker works from the stored Data, so Read or the
 * Data setter must first have supplied exactly 256 bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace PrivaVio
{
	public class ToolID
	{
		byte[] data;

		string mnem;

		string number;

		string manDate;

		string progDate;

		string softVer;

		string comment;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return string.Concat(new string[]
			{
					"Мнемоника: ",
					this.Mnem,
					"\nНомер: ",
					this.Number,
					"\nДата выпуска: ",
					this.ManDate,
					"\nДата настройки РСВ: ",
					this.ProgDate,
					"\nВерсия ПО: ",
					this.SoftVer,
					"\r\n",
					this.Comment
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] MakeFileMarker(string marker)
		{
			if (marker.Length != 4)
			{
				throw new Exception("File marker must be 4 characters long");
			}

			if (Data.Length != 256)
			{
				throw new Exception("ToolID data must be 256 bytes long");
			}

			MemoryStream ms = new MemoryStream();

			// The first 252 bytes are copied unchanged, and the four ASCII marker bytes fill the
			// last slots, so the result is again 256 bytes. For example, marker ABCD puts A at
			// index 252 and D at index 255.
			ms.Write(Data, 0, 252);

			byte[] b = System.Text.Encoding.ASCII.GetBytes(marker);

			ms.Write(b, 0, b.Length);

			return ms.ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Read(byte[] data)
		{
			BinaryReader r;

			// The same array reference is kept in Data for later use by MakeFileMarker.
			Data = data;

			r = new System.IO.BinaryReader(new System.IO.MemoryStream(data));

			// The field widths 4+12+8+8+4+220 add up to 256 bytes. On a shorter array, ReadBytes
			// returns whatever is left, so later fields come out truncated or empty rather than
			// throwing.
			Mnem = Trim(r, 4);

			Number = Trim(r, 12);

			ManDate = Trim(r, 8);

			ProgDate = Trim(r, 8);

			SoftVer = Trim(r, 4);

			Comment = Trim(r, 220);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string Trim(BinaryReader r, int count)
		{
			byte[] bb;

			bb = r.ReadBytes(count);

			// Trailing NUL padding is stripped before whitespace, because Trim alone keeps NULs.
			// The bytes for AB followed by two spaces and two zeros give AB, but a NUL followed by
			// a space survives inside the result.
			return System.Text.Encoding.GetEncoding(1251).GetString(bb).TrimEnd(new char[1]).Trim();
		}

		public byte[] Data
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.data;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.data = value;
			}
		}

		public string Mnem
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.mnem;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.mnem = value;
			}
		}

		public string Number
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.number;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.number = value;
			}
		}

		public string ManDate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.manDate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.manDate = value;
			}
		}

		public string ProgDate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.progDate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.progDate = value;
			}
		}

		public string SoftVer
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.softVer;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.softVer = value;
			}
		}

		public string Comment
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.comment;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.comment = value;
			}
		}

		/// <summary>
		/// Every field stays null until Read or the setters assign values.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ToolID()
		{
		}
	}
}
