/*
 * Links the host plugin's lifecycle to one side panel shared by every instance. On activation, and
 * each time the panel is requested, it reads the optional Period argument into the static
 * LOM2.Period. The panel is created when absent or disposed, fed calculated channels while it
 * exists, and closed and dropped when the registrator disconnects.
 */
using System;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class LOM2Plugin : BasePlugin
    {
        private int period = 1;
        static LOM2Control panel;

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            ReadPeriod();
        }

        private void ReadPeriod()
        {
            // If the key is absent, the field keeps its last value (1 at first); an unparsable
            // value such as "abc" makes TryParse store 0.
            if (ArgParams.ContainsKey("Period"))
                Int32.TryParse(ArgParams["Period"], out period);

            LOM2.Period = period;
        }

        public override object GetSidePanelControl()
        {
            ReadPeriod();
            if (panel == null)
                panel = new LOM2Control();
            else if (panel.IsDisposed) panel = new LOM2Control();
            return panel;
        }

        public override void RegistratorDisconnected()
        {
            if (panel != null) panel.CloseLOM2();
            panel = null;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (panel != null) panel.ChannelsCalculated(data);
        }
    }
}
