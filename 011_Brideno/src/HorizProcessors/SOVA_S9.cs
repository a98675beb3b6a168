/*
 * Handles the SOVA-S9-TR device by passing work to a SovaAsm_TR plugin that the constructor
 * creates. Init runs the base setup and then reports the registrator as connected to that plugin.
 * ProcessData does nothing here.
 */
using Brideno;


namespace Brideno.HorizProcessors
{
    /// <summary>
    /// Обработка СОВА-С9-ТР
    /// </summary>
    public class SOVA_S9 : HorizDataProcessor
    {
        /// <summary>
        /// Created in the constructor, so Init and ChannelsCalculated can call it without a null
        /// check.
        /// </summary>
        Plugins.SovaAsm_TR devSovaAsm_TR;

        public override void Init(HorizDeviceSettings s)
        {
            base.Init(s);
            devSovaAsm_TR.RegistratorConnected();
        }

        public override void ProcessData(RegData rd, HorizDeviceSettings s)
        {
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
            // Runs after the base handler, so the plugin sees channels that have already been
            // calculated.
            devSovaAsm_TR.ChannelsCalculated(data, raw);
        }


        public SOVA_S9()
        {
            devSovaAsm_TR = new Plugins.SovaAsm_TR();
        }
    }
}
