/*
 * Plugin that adds a side panel to BasePlugin and builds a new MTP_43_12_Control on every
 * GetSidePanelControl call.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Plugins.МТП_43_12
{
    public class MTP_43_12 : BasePlugin
    { 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            return new MTP_43_12_Control();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MTP_43_12() : base() { }
    }
}
