/*
 * Forwards calculated channels to a SovaAsm_TR plugin, which Init creates and tells that the
 * registrator is connected; raw frames need no processing here. Init must run before
 * ChannelsCalculated, which runs the base handling first and then the plugin.
 */
using Brideno.Plugins;

namespace Brideno.HorizProcessors
{
    public class SOVA_S9 : HorizDataProcessor
    {
        IRegPlugin SovaPlugin;

        public override void Init(HorizDeviceSettings s, int frameCicleFromTask)
        {
            SovaPlugin = PluginCreator.CreatePluginFromAssembly("Brideno.Plugins", "Brideno.Plugins.SovaAsm_TR");            
            SovaPlugin.RegistratorConnected();
        }

        public override void ProcessData(RegData rd, HorizDeviceSettings s)
        {
            //Не требуется
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
            SovaPlugin.ChannelsCalculated(data, raw);
        }
    }
}
