/*
 * A plugin that, once activated, keeps the Signaliz part of the device configuration as its config
 * and hands every received registration packet to the Signaliz method of AMK_Plugin.
 */
using Brideno.Registration;
using System.Windows.Forms;
using Brideno.MemberWise;

using Brideno.CommDevWrappers.Protocols;
using Brideno.DeviceWorkflow;
using Brideno.Source.Tools;
using Form = System.Windows.Forms.Form;

namespace Brideno.Plugins
{
    public class MT_8_MAK9SK : BasePlugin
    {
        protected AMK2000SKU AMK_Plugin;

        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            m_config = cfg.Signaliz;
        }

        public override void RegDataReceived(RegData raw)
        {
            AMK_Plugin.Signaliz(raw);
        }

        public MT_8_MAK9SK() { }
    }
}
