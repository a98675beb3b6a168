/*
 * Unpacks one register block into two 56-entry nibble arrays plus several byte-sized values, and
 * gives IgnBase its fixed size and range bounds. GetSpecs reads DataB words 1 to 28, and
 * GetFonData reads words 29, 33 and 34.
 */
using Brideno;
using Brideno.Plugins;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
	public class Ign_3_36m : IgnBase
	{
		public override int[] Offsets
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// A single-element array whose only offset is zero.
				return new int[1];
			}
		}

		public override int SpecSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 56;
			}
		}

		protected override int SumStart
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 9;
			}
		}

		protected override int SumEnd
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Ends the range at SpecSize, so the range follows SpecSize if that value changes.
				return SpecSize;
			}
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override IgnBase.z30z60 GetSpecs(RegData raw, int offset)
		{
			int[] z30Source = new int[SpecSize];
			int[] z60Source = new int[SpecSize];
			for (int i = 0;; i++)
			{
				// 28 words, each giving two nibbles to each array, fill exactly the 56 SpecSize
				// entries.
				if (i >= 28)
				{
					IgnBase.z30z60 z30z = new IgnBase.z30z60();
					z30z.z30 = z30Source.Select((int f) => (float)f).ToArray<float>();
					z30z.z60 = z60Source.Select((int f) => (float)f).ToArray<float>();
					z30z.Z30Source = z30Source;
					z30z.Z60Source = z60Source;
					return z30z;
				}

				ushort word = raw.DataB[i + 1];
				int nibble0 = word & 15;
				int nibble1 = word >> 4 & 15;
				int nibble2 = word >> 8 & 15;
				// For word 0x1234, z30 gets 1 then 3 and z60 gets 2 then 4, at positions 2i and
				// 2i+1.
				int nibble3 = word >> 12 & 15;
				z60Source[i * 2] = nibble2;
				z30Source[i * 2 + 1] = nibble1;
				z60Source[i * 2 + 1] = nibble0;
				z30Source[i * 2] = nibble3;
			}
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override IgnBase.fonData GetFonData(RegData raw, int offset)
		{
			IgnBase.fonData fonData = new IgnBase.fonData();
			// Each word packs two values: the shift takes the high byte and the mask takes the low
			// byte.
			fonData.f30 = (int)raw.DataB[29] >> 8;
			fonData.f60 = (int)raw.DataB[29] & byte.MaxValue;
			fonData.f2000 = (int)raw.DataB[34] >> 8;
			fonData.knam30 = (int)raw.DataB[33] >> 8;
			fonData.knam60 = (int)raw.DataB[33] & byte.MaxValue;
			fonData.knam2000 = (int)raw.DataB[34] & byte.MaxValue;
			return fonData;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public Ign_3_36m()
		{
		}
	}
}
