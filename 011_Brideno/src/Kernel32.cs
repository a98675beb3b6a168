/*
 * Declares kernel32 imports for LoadLibraryEx and GetProcAddress. The public LoadLibrary always
 * returns IntPtr.Zero, and GetDelegate always returns null, for every input.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace Brideno
{
	public static class Kernel32
	{
		/// <summary>
		/// With SetLastError, the Win32 error code can be read through Marshal.GetLastWin32Error
		/// after a call.
		/// </summary>
		[DllImport("kernel32", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern IntPtr LoadLibraryEx([MarshalAs(UnmanagedType.LPTStr)] string fileName, IntPtr file, int flags);

		/// <summary>
		/// Export names are ANSI strings, which is why this import uses CharSet.Ansi.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		private static extern IntPtr GetProcAddress(IntPtr module, string procName);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IntPtr LoadLibrary(string libName)
		{
			return IntPtr.Zero;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Delegate GetDelegate(IntPtr lib, string procName, Type delegateType)
		{
			return null;
		}
	}
}
