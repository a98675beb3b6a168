using System.Collections.Generic;
using Brideno.Registration;

namespace Brideno
{
    // Brideno.Utils members whose work is done by 031's WinForms.GlobalUIWinForms, 002's
    // PluginCreator and 011's Registration.ConstatntsExtentions; built in Brideno.dll once those build.
    public partial class Utils
    {
        public static List<string> GetGDTFromClipboard() => WinForms.GlobalUIWinForms.GetGDTFromClipboard();

        public static IRegPlugin CreateRegPlugin(string prm, Planshet plt, PriborConfig cfg) => PluginCreator.CreateRegPlugin(prm, plt, cfg);

        /// <summary>
        /// Updates the device constants of the planshet from the web-service export; returns the
        /// report (updated devices, then failed ones).
        /// </summary>
        public static string UpdateWS(string planshetFile) => ConstatntsExtentions.UpdateConstsWs(Planshet.FromFile(planshetFile));

        public static string UpdateWS() => UpdateWS(RegPaths.PlanshPath + "IxveRex");
    }
}
