using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Brideno.Standard.KIP
{
    /// <summary>
    /// Hands recorded intervals to the data centre (KIP): Scan lists the interval files of the
    /// registration data folder, MakeData puts the chosen ones into the output folder. Failures
    /// are collected in ErrorReport, which stays empty when all succeed.
    /// </summary>
    public class SendToKIP_Base
    {
        public string KipPath { get; set; } = Path.Combine(RegPaths.RegistrationDataPath, "KIP");

        public string ErrorReport { get; protected set; } = "";

        public List<KipIntervalItem> FoundIntervals { get; } = new List<KipIntervalItem>();

        /// <summary>
        /// The newest interval first; a file that cannot be read is left out.
        /// </summary>
        public System.Threading.Tasks.Task Scan()
        {
            FoundIntervals.Clear();
            if (!Directory.Exists(RegPaths.RegistrationDataPath))
                return System.Threading.Tasks.Task.CompletedTask;
            var items = new List<KipIntervalItem>();
            foreach (var f in Directory.GetFiles(RegPaths.RegistrationDataPath, "*" + RegExts.Interval, SearchOption.AllDirectories))
            {
                try
                {
                    var item = new KipIntervalItem(f);
                    if (item.Info != null)
                        items.Add(item);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "KIP scan " + f);
                }
            }
            FoundIntervals.AddRange(items.OrderByDescending(i => i.Info.StartDateTime));
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// The distinct well names of the intervals, for the output folder name.
        /// </summary>
        public string GetWellsString(List<KipIntervalItem> intervals)
        {
            return string.Join(", ", intervals.Select(i => i.Info?.Well?.Well).Where(w => !string.IsNullOrEmpty(w)).Distinct()).NormalizeFileName();
        }

        /// <summary>
        /// The file of the same name in basePath, for a stored path that no longer exists.
        /// </summary>
        protected static string GetRelativeFileName(string basePath, string file) => Path.Combine(basePath, Path.GetFileName(file));

        /// <summary>
        /// Copies each interval file, keeping its path below basePath, into outputPath.
        /// </summary>
        public virtual void MakeData(string basePath, string outputPath, List<string> intervals)
        {
            var sb = new StringBuilder();
            foreach (var f in intervals)
            {
                try
                {
                    string rel = f.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) ? f.Substring(basePath.Length).TrimStart('\\', '/') : Path.GetFileName(f);
                    string dest = Path.Combine(outputPath, rel);
                    Directory.CreateDirectory(Path.GetDirectoryName(dest));
                    File.Copy(f, dest, true);
                }
                catch (Exception ex)
                {
                    sb.AppendLine(Path.GetFileName(f));
                    sb.AppendLine(ex.Message);
                    sb.AppendLine();
                }
            }
            ErrorReport = sb.ToString();
        }
    }
}
