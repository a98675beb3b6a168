/*
 * Activation runs the base plugin's Activate with the same three inputs, then reads a "cmd" entry
 * from ArgParams when present.
 */
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class KaskadComands : BasePlugin
    {
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            // A missing "cmd" key leaves activation as just the base call.
            if (ArgParams.ContainsKey("cmd"))
            {
                string comand = ArgParams["cmd"];
            }
        }
    }
}
