/*
 * Defines a plugin, derived from BasePlugin, that declares two native entry points in libis48m.dll
 * and overrides the registration callbacks. The overrides and the constructor have empty bodies.
 * The static helpers return null or true regardless of input, so nothing shown here calls into the
 * native library.
 */
using System.Runtime.InteropServices;

namespace Brideno.Plugins {
	public class IS_48M : BasePlugin {
		/// <summary>
		/// Binds the LoadClb export with stdcall; the string argument is marshalled as an ANSI
		/// BSTR, and the native int result comes back as is.
		/// </summary>
		[DllImport("libis48m.dll", EntryPoint = "LoadClb", CallingConvention = CallingConvention.StdCall)]
		private static extern int LoadCalibration([MarshalAs(UnmanagedType.AnsiBStr)] string p0, int p1);

		/// <summary>
		/// Takes raw pointers, so any caller needs an unsafe context and must keep its ushort and
		/// double buffers pinned for the duration of the call.
		/// </summary>
		[DllImport("libis48m.dll", EntryPoint = "Calc", CallingConvention = CallingConvention.StdCall)]
		private static unsafe extern int Calculate(ushort* p0, double* p1);

		private bool isTestMode;
		private bool isFirstDataSkipped;

		public override void StartRegistring() {
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw) {
		}

		public override void RegDataReceived(RegData raw) {
		}

		public IS_48M() {
		}

		internal static bool IsSet(int value) {
			return true;
		}

		internal static object GetInfoEnumerator(object list) {
			return null;
		}

		internal static object ClearList(object list) {
			return null;
		}

		internal static object CreateList() {
			return null;
		}

		internal static object CreateArray(int length) {
			return null;
		}

		internal static object CompareAddress(
		  object address,
		  object other
		) {
			return null;
		}

		internal static object GetCurrent(object enumerator) {
			return null;
		}

		internal static object GetCurrentEntry(object enumerator) {
			return null;
		}

		internal static bool IsAvailable() {
			return true;
		}

		internal static bool IsEnabled() {
			return true;
		}

		internal static object CreateDictionary() {
			return null;
		}

		internal static object GetDictionaryEnumerator(object dictionary) {
			return null;
		}

		internal static void Initialize() {
		}
	}
}
