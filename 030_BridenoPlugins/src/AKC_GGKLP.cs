/*
 * Plugin that keeps the latest raw registration packet and passes calculated channel data to a
 * side panel carrying a device address. The panel field is static, so every instance, subclasses
 * included, feeds whichever panel was built last. The address is copied into the panel when it is
 * built, so Activate must run first for an "ak" argument to reach it.
 */
using System.Windows.Forms;

using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Brideno.Plugins;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{    
    public class AKC_GGKLP : BasePlugin
    {
        RegData lastData;
        static AKC_NPF_GGKLP_Control controlPanel;
        int Adress = 1;

        public static AKC_GGKLP Current;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            controlPanel = new AKC_NPF_GGKLP_Control();
            controlPanel.Adress = Adress;
            return controlPanel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            lastData = raw;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (controlPanel == null) return;
            if (raw.HasNewData) controlPanel.SetData(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            Current = this;
            if (ArgParams.ContainsKey("ak"))
            {
                // If the value does not parse, TryParse writes 0, so the address becomes 0 rather
                // than staying 1.
                int.TryParse(ArgParams["ak"], out Adress);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Send(string cmd)
        {
            // Commands are dropped unless a Vulcan registrator is connected, and the text is sent
            // with an "AKM" prefix.
            if (Registrator.CurrentConnected == false) return;
            if (Registrator.Current is VulcanRegistrator)
                Registrator.SendRegComand(new RegCommand("AKM" + cmd), this);
        }
    }
}
