/*
 * Forwards each of its three overridden callbacks (calculated channels, received raw frames and
 * calculated curves) straight to BasePlugin, so it behaves just as the base plugin does.
 */
using Brideno.Logic.BizLogic;
using GarteDex;
using Brideno.IO;
using Brideno.SoftSettings;

namespace Brideno.Plugins
{
    public class VALMETIX_42 : BasePlugin
    {
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
        }

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
        }

        public override void CurvesCalculated(OneStepRecord data)
        {
            base.CurvesCalculated(data);
        }

    }

}
