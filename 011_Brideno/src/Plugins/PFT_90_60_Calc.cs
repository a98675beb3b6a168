/*
 * Plugin that keeps a static PFT_90_CLB backend, creates it again only if it is null, and stores
 * the most recently activated instance in Current. It starts that backend when registration
 * begins.
 */
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class PFT_90_60_Calc : BasePlugin
    {
        static PFT_90_CLB backend = new PFT_90_CLB();
        public static PFT_90_60_Calc Current = null;

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            if (backend == null)
            {
                backend = new PFT_90_CLB();                
            }
            Current = this;
        }

        public override void StartRegistring()
        {
            backend.Start();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }
    }
}
