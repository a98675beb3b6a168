/*
 * Hands calculated channel data and its raw RegData on to BasePlugin's ChannelsCalculated
 * unchanged, adding no behaviour of its own.
 */
using System.Windows.Forms;
using Brideno.Registration;
using GarteDex;
using ICSharpCode.SharpZipLib.Zip;

namespace Brideno.Plugins
{
    public class Oven : BasePlugin
    {
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
        }
    }
}
