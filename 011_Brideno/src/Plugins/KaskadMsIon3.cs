/*
 * BasePlugin whose side panel is empty: GetSidePanelControl returns null.
 */
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;

namespace Brideno.Plugins
{
    public class KaskadMsIon3 : BasePlugin
    {

        public override object GetSidePanelControl() { return null; }
    }
}
