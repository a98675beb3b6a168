using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Brideno.Registration;

namespace Brideno
{
	/// <summary>
	/// Base for converters of recorded binary measurement files; each subclass supplies its channel
	/// name, wave count and wave-number mapping.
	/// </summary>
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
				// Returns null rather than throwing when no converter is set, so a list showing
				// these items shows a blank entry.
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
				// Always zero here; no subclass can change it because the property is not virtual.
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

		/// <summary>
		/// Maps an amplifier channel and emitter index to a wave number.
		/// </summary>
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

	public class Onix
	{
		[DllImport("CB2ONIX.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool Las2ONIXLibEx(ref string p0, string p1, string p2, bool p3);

		[DllImport("CB2ONIX.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool Las2ONIXLib(ref string p0, string p1);

		[DllImport("CB2ONIX.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool Save2ONIXLibEx(ref string p0, string p1);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ConvertLasToOnix(string lasFile, bool showWindow)
		{
		}
	}
}
