/*
 * Plugin class that keeps a shared table of two power-supply modes, a static reference to a
 * current instance and control, and a per-instance parameter object.
 */
using System.Windows.Forms;
using Brideno.Devices;
using Brideno.Registration;
using Brideno.Registration.Params;
using Brideno.Registration.Spectr.FilterImpl;
using Brideno.Spectr;
using Brideno.Spectr.Asm;
using Brideno.Spectr.ExtendSpectr;


namespace Brideno.Plugins
{
	public class MeltelinAsm : BasePlugin
	{
		/// <summary>
		/// Each entry pairs a display label, a numeric code and a synchronisation description with
		/// a ToolPowerMode: AC_50HZ or DC.
		/// </summary>
		public static MeltelinPowerType[] PowerTypes = new MeltelinPowerType[]
		{
			new MeltelinPowerType("Сеть 220 В, 50 Гц", 0x18042A48, "Синхронизация по сети 220В", ToolPowerMode.AC_50HZ),
			new MeltelinPowerType("Аккумулятор 12 В", 0x2A01, "Синхронизация по таймеру", ToolPowerMode.DC)
		};

		private MeltelinParams _params;

		public static MeltelinAsm CurrentMeltelinAsm;

		private static MeltelinControl _meltelinControl;

		/// <summary>
		/// A get-only auto-property can be assigned only in a constructor or initializer.
		/// </summary>
		public MeltelinPowerType CurrentMeltelinPowerType { get; }

		/// <summary>
		/// Passes values straight to _params with no checks, so null is accepted.
		/// </summary>
		public MeltelinParams MeltelinParams
		{
			get => _params;
			set => _params = value;
		}
	}
}
