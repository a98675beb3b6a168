/*
 * Plugin whose side panel is a fresh IEM36_Control per call.
 */
using System.Windows.Forms;
using Brideno.WinForms;

namespace Brideno.Plugins
{
	public class IEM_36 : BasePlugin
	{
		public override object GetSidePanelControl()
		{
			return new IEM36_Control();
		}
	}
}
