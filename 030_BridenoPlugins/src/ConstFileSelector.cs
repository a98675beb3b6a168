/*
 * Lets the user pick a calibration file for each tool on the Linux runtime and remembers the
 * choice in a per-device settings file, keyed by tool name. Activate turns the "ext" and "name"
 * arguments into Filter and ToolName. StartRegistringAsync shows the open dialog, reloads the
 * store, records the path relative to the application folder and rewrites the whole store.
 * GetConstFile reloads the store and turns the stored relative path back into an absolute path for
 * the current platform. The static Items dictionary is the in-memory copy shared by all instances;
 * Read merges into it and Write saves it.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class ConstFileSelector : BasePlugin
    {
        /// <summary>
        /// Swaps separators so a path stored on one OS resolves on another; null or empty input is
        /// returned unchanged. For example, "Const\a.clb" becomes "Const/a.clb" on Linux.
        /// </summary>
        public static string ConvertPathToCurrentPlatform(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            if (Path.DirectorySeparatorChar == '\\')
            {
                return path.Replace('/', '\\');
            }
            else
            {
                return path.Replace('\\', '/');
            }
        }

        /// <summary>
        /// Both paths are made absolute, then Uri.MakeRelativeUri computes the relative form. For
        /// example, base "/opt/app" and file "/opt/app/Const/x.clb" give "Const/x.clb", and a file
        /// outside the base gets "../" segments.
        /// </summary>
        public static string GetRelativePath(string basePath, string filePath)
        {
            basePath = Path.GetFullPath(basePath);
            filePath = Path.GetFullPath(filePath);
            // The trailing separator makes Uri treat the base as a directory. Without it,
            // "/opt/app" would yield "app/Const/x.clb".
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            var baseUri = new Uri(basePath);
            var fileUri = new Uri(filePath);
            var relativeUri = baseUri.MakeRelativeUri(fileUri);
            // MakeRelativeUri escapes characters (a space becomes %20) and uses '/', so the result
            // is unescaped and converted to the local separator.
            var relativePath = Uri.UnescapeDataString(relativeUri.ToString()).Replace('/', Path.DirectorySeparatorChar);

            return relativePath;
        }

        public string ToolName { get; set; }
        public string InitDir { get; set; } = RegPaths.ConstPath;
        public string Filter { get; set; }
        /// <summary>
        /// Records are JsonSettingsItem entries written one after another.
        /// </summary>
        private static string FileName = Path.Combine(RegPaths.UserDeviceSettingsPath, "ConstFileSelectorData.bjson");
        private static Dictionary<string, JsonSettingsItem> Items = new Dictionary<string, JsonSettingsItem>();

        /// <summary>
        /// Does nothing off the Linux runtime. ToolName falls back to the Planshet name and Filter
        /// to all files when Activate set neither. A cancelled dialog returns null and leaves the
        /// store untouched.
        /// </summary>
        public override async Task StartRegistringAsync()
        {
            if (RegPaths.IsLinuxRuntime)
            {
                if (string.IsNullOrWhiteSpace(ToolName))
                {
                    ToolName = Planshet.Name;
                }
                if (string.IsNullOrWhiteSpace(Filter))
                {
                    Filter = "Файлы калибровок (*.*)|*.*";
                }
                var file = await GlobalUI.UI.OpenFileAsync("Укажите файл калибровок для " + ToolName, Filter, InitDir);
                if (file != null)
                {
                    // Reloading before the change merges entries saved elsewhere, so Write, which
                    // rewrites the whole file, does not drop them.
                    Read();
                    var rp = GetRelativePath(RegPaths.App, file);
                    Items[ToolName] = new JsonSettingsItem(ToolName, rp);
                    Write();
                }
            }
        }

        /// <summary>
        /// Returns null when the tool is unknown or its stored object is not a string. Keys are
        /// case-sensitive, and Activate uppercases names.
        /// </summary>
        public static string GetConstFile(string toolName)
        {
            Read();
            if (Items.ContainsKey(toolName))
            {
                var relPath = Items[toolName].GetObject() as string;
                if (relPath != null)
                {
                    return Path.Combine(RegPaths.App, ConvertPathToCurrentPlatform(relPath));
                }
            }
            return null;
        }

        static object WriteMutex = new object();
        /// <summary>
        /// Reads records until the end of the file, overwriting entries with the same key. Keys
        /// absent from the file stay in Items. Errors are logged and swallowed.
        /// </summary>
        private static void Read()
        {
            try
            {
                if (File.Exists(FileName))
                {
                    using (var file = File.OpenRead(FileName))
                    {
                        while (file.Position < file.Length)
                        {
                            var item = JsonSettingsItem.Read(file);
                            Items[item.Key] = item;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "UserSettingsJson Read");
            }
        }
        /// <summary>
        /// Truncates the file and writes every item; the lock serialises concurrent Write calls.
        /// Errors are logged.
        /// </summary>
        private static void Write()
        {
            try
            {
                lock (WriteMutex)
                {
                    using (var file = File.Create(FileName))
                    {
                        foreach (var item in Items.Values)
                        {
                            item.Write(file);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e, "UserSettingsJson Write");
            }
        }

        /// <summary>
        /// For example, ext "clb" gives the filter "... CLB (*.clb)|*.clb".
        /// </summary>
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            if (ArgParams.ContainsKey("ext"))
            {
                var ext = ArgParams["ext"].Trim();
                Filter = "Файлы калибровок " + ext.ToUpper() + $" (*.{ext})|*." + ext;
            }

            if (ArgParams.ContainsKey("name"))
            {
                ToolName = ArgParams["name"].Trim().ToUpper();
            }
        }
    }
}
