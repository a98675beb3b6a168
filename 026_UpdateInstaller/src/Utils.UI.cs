using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno
{
    // Brideno.Utils members whose work is done by classes of 031 (UIUtils, GlobalUIWinForms), 002
    // (GlobalUI, PluginCreator, Standard.Export, Registration.Planshet) and 011
    // (Registration.ConstatntsExtentions); built in Brideno.dll once those build.
    public partial class Utils
    {
        public static void ActivateWindow(Form form) => UIUtils.ActivateWindow(form);
        public static void CopyFileProgress(string from, string to) => UIUtils.CopyFileProgress(from, to);
        public static void ShowNotFocused(Form f) => UIUtils.ShowNotFocused(f);
        public static void SetScaelFactor(IntPtr handle) => UIUtils.SetScaelFactor(handle);
        public static void ApplyScaleToColumns(ListView listView) => UIUtils.ApplyScaleToColumns(listView);
        public static void SaveValue(NumericUpDown control, string key) => UIUtils.SaveValue(control, key);
        public static void LoadValue(NumericUpDown control, string key) => UIUtils.LoadValue(control, key);

        public static void CopyGDTToClipboard(List<string> list) => GlobalUI.UI.CopyGDTToClipboard(list);
        public static List<string> GetGDTFromClipboard() => WinForms.GlobalUIWinForms.GetGDTFromClipboard();

        public static IRegPlugin CreateRegPlugin(string prm, Planshet plt, PriborConfig cfg) => PluginCreator.CreateRegPlugin(prm, plt, cfg);

        public static void Unzip(string zipFile, string dest) => Standard.Export.Unzip(zipFile, dest);

        /// <summary>
        /// Unpacks into the cache folder, then copies the unpacked files into the working folder.
        /// </summary>
        public static void Unzip(string zipFile, string cachePath, string workingPath)
        {
            Standard.Export.Unzip(zipFile, cachePath);
            foreach (string file in System.IO.Directory.GetFiles(cachePath, "*", System.IO.SearchOption.AllDirectories))
            {
                string dest = System.IO.Path.Combine(workingPath, file.Substring(cachePath.Length).TrimStart('\\', '/'));
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(dest));
                System.IO.File.Copy(file, dest, true);
            }
        }

        /// <summary>
        /// Updates the device constants of the planshet from the web-service export; returns the
        /// report (updated devices, then failed ones).
        /// </summary>
        public static string UpdateWS(string planshetFile) => ConstatntsExtentions.UpdateConstsWs(Planshet.FromFile(planshetFile));

        public static string UpdateWS() => UpdateWS(RegPaths.PlanshPath + "IxveRex");
    }
}
