/*
 * Defines an abstract base for restore converters of particular devices. Each subclass supplies a
 * Name, a wave count, and a way to turn an amplifier channel and emitter pair into a wave number.
 * MAK9SKO_BIN_RESTORE fills these in for a 12-wave device. ConverterItem wraps a converter so that
 * a selection list shows its Name.
 */
using System.Runtime.CompilerServices;
using Brideno.Registration;

namespace Brideno
{
    public   class MAK9SKO_BIN_RESTORE : MAK_BIN_RESTORE
    {
        public override int WaveCount
        {
            get
            {
                return 12;
            }
        }
        public override string Name
        {
            get
            {
                return "МАК-9СКО";
            }
        }
        /// <summary>
        /// Takes the wave number from the low four bits of amp_ch and ignores izl. For example,
        /// amp_ch 0x2B gives 11.
        /// </summary>
        public override int GetWaveNum(int amp_ch, int izl)
        {
            return amp_ch & 0x0F;
        }
    }

	public abstract class MAK_BIN_RESTORE
	{
		private class ConverterItem
		{
			private MAK_BIN_RESTORE converter;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public ConverterItem(MAK_BIN_RESTORE a)
			{
				converter = a;
			}

			public MAK_BIN_RESTORE Converter
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return converter;
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					converter = value;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override string ToString()
			{
				// Lets a list display the converter's Name, or nothing when no converter is set.
				return converter == null ? null : converter.Name;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ConvertUniversal()
		{
		}

		public int DataBSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}

		public abstract string Name
		{
			get;
		}

		public abstract int WaveCount
		{
			get;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ConvertToInterval()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PreparePlanshet(Planshet plt)
		{
		}

		public abstract int GetWaveNum(int amp_ch, int izl);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ConvertToInterval(string makFile, string intervalFile)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected MAK_BIN_RESTORE()
		{
		}
	}
}
