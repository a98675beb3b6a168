/*
 * Declares a native signal-processing entry point and wraps it. ippsGetLibVersion calls the
 * unmanaged function, which returns a pointer, and builds an IppLibraryVersion from that pointer.
 * The class is partial, so other entry points can be declared alongside this one.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace ipp {
	// ****************************************************************************
	// Interface to functions from signal processing
	// ****************************************************************************
	internal partial class sp {
		#region ippsGetLibVersion
		// ****************************************************************************
		[DllImport("MathLib.SignalProcessing.dll", EntryPoint = "ippsGetLibVersion")]
		[SuppressUnmanagedCodeSecurity] public static extern unsafe int* xippsGetLibVersion();
		public static unsafe IppLibraryVersion ippsGetLibVersion() =>
			new IppLibraryVersion(xippsGetLibVersion());
		#endregion
	}
}
