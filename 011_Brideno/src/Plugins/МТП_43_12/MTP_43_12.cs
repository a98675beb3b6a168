/*
 * Plugin that overrides GetSidePanelControl to return null rather than a control.
 */
using System.Windows.Forms;

namespace Brideno.Plugins.МТП_43_12
{
	public class MTP_43_12 : BasePlugin
	{
	    public override object GetSidePanelControl()
	    {
            return null;
	    }
	}	
	
}
