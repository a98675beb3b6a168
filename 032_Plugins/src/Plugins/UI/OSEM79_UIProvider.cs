/*
 * Declares IOSEM79Control as the side-panel interface and returns a new OSEM79Control, ignoring
 * name and prm, so no Tag is set.
 */
using Brideno.Plugins;

namespace Plugins.UI
{
    public class OSEM79_UIProvider : Brideno.PlugunUIProvider
    {
        public OSEM79_UIProvider()
        {
            SidePanelInterface = typeof(Brideno.Plugins.IOSEM79Control);
        }
        public override object CreateSidePanel(string name = "", object prm = null)
        {
            return new OSEM79Control();
        }
    }
}
