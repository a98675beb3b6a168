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
				// A single offset of zero.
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
				// Follows SpecSize, so the checksum range ends where the spectrum ends.
				return SpecSize;
			}
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override IgnBase.z30z60 GetSpecs(RegData raw, int offset)
		{
			int[] array = new int[SpecSize];
			int[] array2 = new int[SpecSize];
			// Each of the 28 words at DataB[1..28] fills two slots in each spectrum, so 28
			// iterations fill all 56 = SpecSize values, each in 0..15.
			for (int i = 0;; i++)
			{
				if (i >= 28)
				{
					IgnBase.z30z60 z30z = new IgnBase.z30z60();
					z30z.z30 = array.Select((int f) => (float)f).ToArray<float>();
					z30z.z60 = array2.Select((int f) => (float)f).ToArray<float>();
					z30z.Z30Source = array;
					z30z.Z60Source = array2;
					return z30z;
				}

				ushort num = raw.DataB[i + 1];
				int num2 = (int)(num & 15);
				int num3 = (int)(num >> 4 & 15);
				int num4 = (int)(num >> 8 & 15);
				int num5 = (int)(num >> 12 & 15);
				// Nibbles, high to low, go to z30 even, z60 even, z30 odd, z60 odd. For example,
				// 0x1234 gives z30[2i]=1, z60[2i]=2, z30[2i+1]=3, z60[2i+1]=4.
				array2[i * 2] = num4;
				array[i * 2 + 1] = num3;
				array2[i * 2 + 1] = num2;
				array[i * 2] = num5;
			}
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override IgnBase.fonData GetFonData(RegData raw, int offset)
		{
			IgnBase.fonData fonData = new IgnBase.fonData();
			// Word 29 packs f30 in its high byte and f60 in its low byte. Word 33 does the same
			// for knam30 and knam60.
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
