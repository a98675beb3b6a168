/*
 * Sets IGKS_BGOControl as the side panel interface type and builds a new GKS_BGOControl per call,
 * storing the requested name in its Tag.
 */
using Brideno;
using Brideno.Plugins;

namespace Plugins.UI.WPF.GKS_BGO
{
    public class GKS_BGO_UIProvider : PlugunUIProvider
    {
        public GKS_BGO_UIProvider()
        {
            SidePanelInterface = typeof(IGKS_BGOControl);
        }

        public override object CreateSidePanel(string name = "", object prm = null) => new GKS_BGOControl() { Tag = name};
    }
}
