/*
 * Activation hands argument, plt and cfg to the base plugin first, and only afterwards checks
 * ArgParams for a "cmd" entry and reads it as a string.
 */
using Brideno.Common;
using Brideno.Registration;
using TalleTro.NL;
using TalleTro.NL.Readed;
using TalleTro.Settings;
using TalleTro.Zet;

namespace Brideno.Plugins
{
    public class KaskadComands : BasePlugin
    {
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            // Without a "cmd" key, activation ends right after the base call.
            if (ArgParams.ContainsKey("cmd"))
            {
                string comand = ArgParams["cmd"];
            }
        }
    }
}
