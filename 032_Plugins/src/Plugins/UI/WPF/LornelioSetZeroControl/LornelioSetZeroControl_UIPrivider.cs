/*
 * Sets ILornelioSetZeroControl as the side panel interface type and builds a
 * Brideno.Plugins.LornelioSetZeroControl per request, storing the requested panel name in its Tag.
 */
using Brideno;
using Brideno.Plugins;

namespace Plugins.UI.WPF.LornelioSetZeroControl
{
    public  class LornelioSetZeroControl_UIPrivider : PlugunUIProvider
    {
        public LornelioSetZeroControl_UIPrivider()
        {
            SidePanelInterface = typeof(ILornelioSetZeroControl);
        }

        public override object CreateSidePanel(string name = "", object prm = null) =>  new Brideno.Plugins.LornelioSetZeroControl() { Tag = name };
    }
}
