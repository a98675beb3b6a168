using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class SAS90_Clb : BasePlugin
    {


        private SAS90ClbControl control;
        private string argument;
        private int state = 0;

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            control?.UpdateChannels(data);
        }

        public override void RegDataReceived(RegData raw)
        {
            control?.LoadRawData(raw);
        }
    }
}
