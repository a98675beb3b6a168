/*
 * After each channel calculation that brings new data, copies two channel values into the last
 * values of matching commands in the shared PriborConfig.VulcanCommands list. Every received
 * packet also has its Counter reset before the base class handles it.
 */
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Lornelio2Ig43 : BasePlugin
    {
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if(raw.HasNewData)
            {
                SetValue(data, "FrictionSwitchFlag", "SET-FRICTION");
                SetValue(data, "LatchSwitch", "SET-ARREZ");
            }
        }

        private void SetValue(RegistredData data, string chanel, string field)
        {
            // A channel absent from this calculation leaves the command's previous LastValue
            // untouched.
            if (data.Chanels.ContainsKey(chanel))
            {
                // Only the first command with this exact name is updated; with no match nothing
                // changes.
                var parm = PriborConfig.VulcanCommands.FirstOrDefault(m => m.CommandName == field);
                if (parm != null)
                {
                    parm.LastValue = (decimal)data.Chanels[chanel];
                }

            }

        }

        public override void RegDataReceived(RegData raw)
        {
            // Counter is overwritten with -1 before base processing sees the packet.
            raw.Counter = -1;
            base.RegDataReceived(raw);
        }

        public override void DeviceControlButton()
        {
            base.DeviceControlButton();
        }

    }
}
