using System.Collections.Generic;

namespace Brideno.Plugins
{
    /// <summary>
    /// File names the TSM_2_120 plug-in appends to its folders: its settings file in the user
    /// device settings folder and the extension of the planshet's assembly file.
    /// </summary>
    public static class TSMRegLists
    {
        public enum TsmPaths
        {
            PluginSettingsPath,
            MainAsmPath,
        }

        public static readonly Dictionary<TsmPaths, string> List = new Dictionary<TsmPaths, string>
        {
            { TsmPaths.PluginSettingsPath, "TSM_2_120.xml" },
            { TsmPaths.MainAsmPath, RegExts.Assmenbly },
        };
    }
}
