/*
 * Plugin that overrides the base side-panel hook to construct and return a fresh COMB_NGK_Control
 * on every call.
 */
using IGN43Lib;
using System.Text.Json;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace Brideno.Plugins
{
	#region Class: COMB_NGK

	public class COMB_NGK : BasePlugin
	{
		#region Side panel

		public override object GetSidePanelControl()
		{
			return new COMB_NGK_Control();
		}

		public COMB_NGK()
		{
		}

		#endregion Side panel
	}

	#endregion Class: COMB_NGK
}
