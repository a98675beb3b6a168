/*
 * Three plugins each build a new side-panel control on every request, so no control instance is
 * shared between calls; the third derives from KaskadDllBase and also supplies a fixed tool
 * address.
 */
using Brideno;
using TalleTro.Control;

namespace Brideno.Plugins
{
	public class KaskadMsIon3 : BasePlugin
	{
		public override object GetSidePanelControl()
		{
			return new IonAsmUniversalControl();
		}

		public KaskadMsIon3()
		{
		}
	}
	public class KaskadMsSgdt : BasePlugin
	{
		public override object GetSidePanelControl()
		{
			return new KaskadMsSgdtControl();
		}

		public KaskadMsSgdt()
		{
		}
	}
	public class KaskadMsVikiz : KaskadDllBase
	{
		/// <summary>
		/// The value is a constant, so every read of this property returns the same number.
		/// </summary>
		public override int ToolAdress => 34816;

		public override object GetSidePanelControl()
		{
			return new KaskadMsVikizControl();
		}

		public KaskadMsVikiz()
		{
		}
	}
}
