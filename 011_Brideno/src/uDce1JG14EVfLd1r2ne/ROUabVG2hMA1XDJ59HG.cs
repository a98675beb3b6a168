/*
 * Static constructor calls tgCQjFlxtPM once. Initialize has an empty body, so calling it only
 * makes that static constructor run first.
 */
using System.Runtime.CompilerServices;

namespace uDce1JG14EVfLd1r2ne
{
	internal partial class ROUabVG2hMA1XDJ59HG
	{
		private static bool initialized;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ROUabVG2hMA1XDJ59HG()
		{
			BSHgnc2xKAvJ4egR9aIK(this);
		}

		static ROUabVG2hMA1XDJ59HG()
		{
			Pwy58nG89u40fANRQ9f.KFgLHuGA8FgNkAUX4i2.tgCQjFlxtPM();
		}
	}
}
