/*
 * Sets IKronosPluginControl as the side panel interface type and builds a new
 * KronosPluginControlWpf per request, with the passed name stored in its Tag.
 */
using Plugins.UI.WPF.Kronos;
using Brideno;
using Brideno.Plugins.Kronos;
using Brideno.Plugins;

namespace Plugins.UI.WPF.Kronos
{
    public class Kronos_UIProvider : PlugunUIProvider
    {
        public Kronos_UIProvider()
        {
            SidePanelInterface = typeof(IKronosPluginControl);
        }

        public override object CreateSidePanel(string name= "", object prm = null) => new KronosPluginControlWpf() { Tag = name };
    }
}
