/*
 * Subclass of MI3803 whose DataShift override returns 0, the same as the base.
 */
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
	public class PRK4203_2015 : MI3803
	{
		public override int DataShift
		{
			get
			{
				return 0;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PRK4203_2015()
		{
		}
	}
}
