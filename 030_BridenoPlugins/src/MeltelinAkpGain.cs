/*
 * Supplies a new MeltelinAkpGainControl on every GetAcControl call, ignoring its parameter.
 */
using Brideno;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    public class MeltelinAkpGain : BasePlugin
    {
        public override object GetAcControl(object param)
        {
            return new MeltelinAkpGainControl();
        }
    }
}
