/*
 * A BasePlugin subclass that holds one VulcanDepthControl in a static field, shared by all
 * instances; its side-panel getter returns null and its data hooks do nothing.
 */
using Brideno;
using Brideno.Registration;
using System.Windows.Forms;
using Brideno.Core;

namespace Brideno.Plugins
{
    public class VulcanDepth : BasePlugin
    {
        static VulcanDepthControl vulcanControl;

        public VulcanDepth()
        {
        }

        public override object GetSidePanelControl()
        {
            return null;
        }

        public override void RegDataReceived(RegData raw)
        {
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }
    }
}
