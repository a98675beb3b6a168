/*
 * Decodes a short binary block into six decimal readings and formats three of them for display.
 * The constructor reads six consecutive little-endian 16-bit values, scales the first two by 1/43
 * and the last two by 0.1, and leaves the middle two unscaled. It stores all six through the
 * public properties.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace PrivaVio
{
	public class TechDataFrame
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TechDataFrame(byte[] data) //данные с 0х12 адреса по 32 байта
		{
			// Only the first 12 bytes are read. A shorter array makes a read throw
			// EndOfStreamException, and any extra bytes are ignored.
			BinaryReader r = new BinaryReader(new MemoryStream(data));
			// The unsigned raw value is multiplied by the rounded decimal factor 1/43, so raw 516
			// gives approximately 12.
			UAcc = r.ReadUInt16() * VoltageFactor;
			UIAU = r.ReadUInt16() * VoltageFactor;
			UIn = r.ReadUInt16();
			IIn = r.ReadUInt16();
			// Temperatures are read as signed values, so raw 0xFFCE (-50) becomes -5.0.
			TempDCU = r.ReadInt16() * TempFactor;
			TempAcc = r.ReadInt16() * TempFactor;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			// UIn, IIn and TempAcc are not included in this text.
			return $"UАКБ={UAcc}  UСУ={UIAU}  Tдку={TempDCU}";
		}

		private decimal VoltageFactor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 1m / 43;
			}
		}

		private decimal TempFactor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0.1m;
			}
		}

		private decimal uAcc;
		public decimal UAcc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.uAcc;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.uAcc = value;
			}
		}

		private decimal uIAU;
		public decimal UIAU
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.uIAU;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.uIAU = value;
			}
		}

		private decimal uIn;
		public decimal UIn
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.uIn;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.uIn = value;
			}
		}

		private decimal iIn;
		public decimal IIn
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.iIn;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.iIn = value;
			}
		}

		private decimal tempDCU;
		public decimal TempDCU
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.tempDCU;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.tempDCU = value;
			}
		}

		private decimal tempAcc;
		public decimal TempAcc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.tempAcc;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.tempAcc = value;
			}
		}
	}
}
