/*
 * Declares IPO_LM_MarkMakerControl as the side-panel interface and returns a new control, which
 * has no model until SetModel is called.
 */
using Plugins.UI.WPF.PO_LM_MarkMaker;

namespace Plugins.UI.WPF.PO_LM_MarkMaker
{
    public class PO_LM_MarkMaker_UIProvider : Brideno.PlugunUIProvider
    {
        public PO_LM_MarkMaker_UIProvider()
        {
            SidePanelInterface = typeof(Brideno.Plugins.IPO_LM_MarkMakerControl);
        }

        public override object CreateSidePanel(string name = "", object prm = null)
        {
            return new PO_LM_MarkMakerControl();
        }
    }
}
