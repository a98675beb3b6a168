/*
 * Passes each received RegData on to BasePlugin unchanged and adds nothing of its own.
 */
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class MT_8_MAK42C : BasePlugin
    {
        private ushort[] values;

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
        }
    }
}
