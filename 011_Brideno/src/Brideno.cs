using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Brideno.Registration;

namespace Brideno
{

	public class Onix
	{
		/// <summary>
		/// Imports from native CB2ONIX.dll using stdcall; the by-reference first string lets native
		/// code replace it, and bool marshals as a four-byte Win32 BOOL.
		/// </summary>
		[DllImport("CB2ONIX.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool Las2ONIXLibEx(ref string p0, string p1, string p2, bool p3);

		[DllImport("CB2ONIX.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool Las2ONIXLib(ref string p0, string p1);

		[DllImport("CB2ONIX.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool Save2ONIXLibEx(ref string p0, string p1);

		/// <summary>
		/// NoInlining stops the JIT from merging this method into its callers, so it keeps its own
		/// call frame.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ConvertLasToOnix(string lasFile, bool showWindow)
		{
		}
	}
}
