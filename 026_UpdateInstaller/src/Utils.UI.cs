using System.Collections.Generic;
using Brideno.Registration;

namespace Brideno
{
    // Brideno.Utils members whose work is done by 002's PluginCreator.
    public partial class Utils
    {
        public static IRegPlugin CreateRegPlugin(string prm, Planshet plt, PriborConfig cfg) => PluginCreator.CreateRegPlugin(prm, plt, cfg);
    }
}
