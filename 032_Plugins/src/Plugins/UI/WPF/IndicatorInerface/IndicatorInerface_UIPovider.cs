/*
 * Sets IIndicatorInerfaceControl as the side panel interface type and returns a new
 * IndicatorInerfaceControlWpf from every CreateSidePanel call.
 */
using Plugins.UI.WPF.IndicatorInerface;
using Brideno.Plugins.IndicatorInerface;
using Brideno;
using Brideno.Plugins;

namespace Plugins.UI.WPF.IndicatorInerface
{
    public class IndicatorInerface_UIPovider : PlugunUIProvider
    {
        public IndicatorInerface_UIPovider()
        {
            SidePanelInterface = typeof(IIndicatorInerfaceControl);
        }

        /// <summary>
        /// Neither name nor prm reaches the control, so its Tag keeps its default.
        /// </summary>
        public override object CreateSidePanel(string name = "", object prm = null) => new IndicatorInerfaceControlWpf();
    }
}
