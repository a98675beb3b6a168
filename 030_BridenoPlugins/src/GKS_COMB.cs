/*
 * Plugin whose side panel gets its command head from the "cmd" argument, or an empty string when
 * that argument is absent.
 */
using Brideno;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class GKS_COMB : Brideno.BasePlugin
	{
		public override object GetSidePanelControl()
		{
			
            return new GKS_COMB_Control { CmdHead = ArgParams.ContainsKey("cmd") ? ArgParams["cmd"] : "" };
		}

		#region Configuration Messages
		public override void RegDataReceived(RegData raw)
		{
		    // Every RegData passed in has its Counter overwritten with -1.
		    raw.Counter = -1;
		}
        #endregion

	}
}
