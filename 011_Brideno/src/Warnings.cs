/*
 * Holds one shared warnings form, which the static constructor creates the first time any member
 * of this class is used.
 */
using System.Runtime.CompilerServices;

namespace Brideno
{
	public static class Warnings
	{
		private static WarningsForm warningsForm;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Show(string msg)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Warnings()
		{
			// Module initialization runs before the form is constructed.
			InitializeModule();
			warningsForm = new WarningsForm();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeModule()
		{
		}
	}
}
