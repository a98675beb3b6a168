/*
 * Plugin deriving from BasePlugin that supplies no side panel control and ignores received
 * register data.
 */
using Brideno.Plugins.Helper;
using Brideno.UtilsLib;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class GKS_COMB : BasePlugin
	{

		#region IElicomplugin Members

		public override object GetSidePanelControl()
		{
			return null;
		}
		#endregion

		#region BasePlugin Members

		public override void RegDataReceived(RegData raw)
		{

		}

		#endregion
	}
}
