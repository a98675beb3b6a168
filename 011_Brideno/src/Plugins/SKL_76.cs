/*
 * Plugin whose channel-calculated hook is overridden to do nothing with either data argument.
 */
using System.Windows.Forms;
using Brideno.Registration;
using Brideno.KPA;

namespace Brideno.Plugins
{    
    public class SKL_76 : BasePlugin
    {
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
           
        }

    }
}
