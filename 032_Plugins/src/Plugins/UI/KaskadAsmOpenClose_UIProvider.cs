/*
 * Declares IKaskadOpenCloseControl as the side-panel interface and builds a
 * KaskadOpenCloseControlWpf for the KaskadOpenClose passed as prm.
 */
using System.Windows;
using Brideno.Plugins.KaskadDlls;

namespace Plugins.UI
{
    public class KaskadAsmOpenClose_UIProvider : Brideno.PlugunUIProvider
    {
        public KaskadAsmOpenClose_UIProvider()
        {
            SidePanelInterface = typeof(Brideno.Plugins.IKaskadOpenCloseControl);
        }

        public override object CreateSidePanel(string name = "", object prm = null)
        {
            // The Tag set here replaces the module name that the constructor had set.
            return new KaskadOpenCloseControlWpf(prm as Brideno.Plugins.KaskadOpenClose) { Tag = name };
        }
    }
}
