using System.IO;
using System.Linq;
using System.Text;

namespace Brideno
{
    /// <summary>
    /// Registration3's devices report (Refresh) and its common libraries' arguments (F2).
    /// </summary>
    public partial class Utils
    {
        /// <summary>
        /// Writes a report of the device configurations (each *.pcfg of the configuration folder:
        /// its driver files with their dates and its plug-in libraries) to DevicesReport.txt in
        /// the program's folder, shows it and returns the file's name.
        /// </summary>
        public static string MakeDevicesReport()
        {
            var report = new StringBuilder();
            foreach (string file in Directory.GetFiles(RegPaths.CfgPath, "*.pcfg").OrderBy(f => f))
            {
                PriborConfig cfg = PriborConfig.FromFile(file);
                report.AppendLine(Path.GetFileNameWithoutExtension(file));
                report.Append(cfg.GetDriverVersions());
                foreach (string lib in cfg.Libs.Where(l => l.Trim().Length > 0))
                    report.AppendLine("  " + lib.Trim());
                report.AppendLine();
            }

            string fileName = RegPaths.App + "DevicesReport.txt";
            File.WriteAllText(fileName, report.ToString(), Encoding.GetEncoding(1251));
            _ = GlobalUI.UI.ShowMessageBoxAsync(report.ToString(), fileName);
            return fileName;
        }

        /// <summary>
        /// Hands the arguments of the common libraries (Reg3Config.CommonLibs, "Asm : Type : a = 1;
        /// b = 2", the variables a plug-in reads through its ArgParams) to the running plug-ins of
        /// the connected registrator that were made from them, so that edited settings reach them.
        /// </summary>
        public static void ApplyStandardLibVaribles()
        {
            if (!Registrator.CurrentConnected)
                return;
            foreach (string lib in Reg3Config.Instance.CommonLibs)
            {
                string[] prms = lib.Split(':');
                if (prms.Length < 3 || prms[0].Trim().ToUpper() == "DLL")
                    continue;
                string typeName = prms[0].Trim() + "." + prms[1].Trim();
                foreach (IRegPlugin plugin in Registrator.Current.Plugins.OfType<IRegPlugin>())
                    if (plugin.GetType().FullName == typeName)
                        plugin.Argument = prms[2].Trim();
            }
        }
    }
}
