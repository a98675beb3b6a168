/*
 * Copies configuration between the program folder (RegPaths.App) and other folders, and packs or
 * unpacks folders as zip archives. Import walks a settings folder recursively: it merges
 * .constants files into the program folder and copies other files only when their content hash
 * differs. Export starts from one .planshet file and gathers what it references into a folder that
 * mirrors the program layout, then can zip that folder. The referenced items are assembly
 * planshets, palettes, the device .pcfg with its required files and drivers, and constants and
 * calibrations. Zip and Unzip both set the library-wide ZipStrings.CodePage before use.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Brideno.Standard
{
    public class Export
    {
        /// <summary>
        /// A missing source is skipped. The destination is rewritten only when it is absent or its
        /// FileUtils.ComputeHash differs, so an identical destination is never touched and raises
        /// no copy error.
        /// </summary>
        static void CopyFileIfNotEqual(string source, string dest)
        {
            if (File.Exists(source))
                if (!File.Exists(dest) || FileUtils.ComputeHash(source) != FileUtils.ComputeHash(dest))
                {
                    File.Copy(source, dest, true);
                }
        }

        /// <summary>
        /// Returns true whenever a folder was chosen, even if some copies failed; the list of files
        /// that could not be copied is discarded here.
        /// </summary>
        public static async Task<bool> ImportSettings()
        {
            var folder = await GlobalUI.UI.OpenFolder("Укажите папку с настройками", null, null);
            if (folder != null)
            {
                await ImportSettings(folder);
                return true;
            }
            return false;
        }

        public static async Task<string[]> ImportSettings(string path)
        {
            return await ImportSettings(path, true, false);
        }

        public static async Task<string[]> ImportSettings(string path, bool showMsg)
        {
            return await ImportSettings(path, showMsg, false);
        }

        /// <summary>
        /// Returns null when the folder has none of the Drv, Cfg or plansh subfolders. Otherwise it
        /// returns the source paths whose copy threw, which is empty if every copy succeeded. With
        /// onlyConsts, only .constants files are merged and every other file is skipped.
        /// </summary>
        public static async Task<string[]> ImportSettings(string path, bool showMsg, bool onlyConsts)
        {
            List<string> cantCopyFiles = new List<string>();
            var dir = path;
            if (!(Directory.Exists(Path.Combine(dir, "Drv")) || Directory.Exists(Path.Combine(dir, "Cfg")) || Directory.Exists(Path.Combine(dir, "plansh"))))
            {
                await GlobalUI.UI.ShowErrorMessageBoxAsync("Директория не является папкой с настройками:\r\n" + dir, "ImportSettings");
                return null;
            }
            var dest = RegPaths.App;
            var source = dir;
            int count = 0;
            // The lower-cased file name is compared against this list, so these two names are
            // excluded in any letter case.
            List<string> noAddFiles = new List<string>(new string[] { "install.exe", "constsaver.exe" });
            foreach (var item in Directory.GetFiles(source, "*.*", SearchOption.AllDirectories))
                if (!noAddFiles.Contains(Path.GetFileName(item).ToLower()))
            {
                // count grows for every file that is not excluded: merged constants, files skipped
                // as identical, files left out by onlyConsts and failed copies alike.
                count++;
                var l = source.Length;
                // This is the relative path inside the settings folder. With source "C:\set" and
                // item "C:\set\Cfg\a.pcfg", the substring is "\Cfg\a.pcfg" and Trim drops the
                // leading separator, giving "Cfg\a.pcfg", which is then rooted in the program
                // folder.
                var name = item.Substring(l, item.Length - l).Trim(Path.DirectorySeparatorChar);
                var newPath = Path.Combine(dest, name);
                // A constants file is merged into the existing destination file instead of
                // replacing it.
                if (Path.GetExtension(item).ToLower() == ".constants".ToLower())
                    CombineConst(item, newPath);
                else if (!onlyConsts)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(newPath));
                    if (File.Exists(newPath))
                        XmlSerrializedObject.RemoveReadOnly(newPath);
                    // A failed copy does not stop the import: the source path is recorded and the
                    // loop goes on.
                    try
                    {
                        CopyFileIfNotEqual(item, newPath);
                    }
                    catch
                    {
                        cantCopyFiles.Add(item);
                    }

                }
            }
            if(showMsg) await GlobalUI.UI.ShowMessageBoxAsync("Импорт выполнен\r\nСкопировано файлов: " + count, "ImportSettings");
            return cantCopyFiles.ToArray();
        }

        /// <summary>
        /// Loads the incoming collection and the destination collection, using a new empty one when
        /// newPath does not exist yet. Every curve of every incoming device goes into the
        /// destination through SetCurveConstants, with that device's number, length and date. The
        /// result is saved over newPath.
        /// </summary>
        public static void CombineConst(string item, string newPath)
        {
            var cur = Registration.ConstantsCollection.FromFile(item);
            Registration.ConstantsCollection constansts = null;
            if (File.Exists(newPath))
                constansts = Registration.ConstantsCollection.FromFile(newPath);
            else
                constansts = new Registration.ConstantsCollection();
            foreach (var dev in cur.Collection)
                  {                       
                      foreach (var curve in dev.Collection)
                        constansts.SetCurveConstants(dev.Number, curve, dev.DeviceLength, dev.Date);
                  }
            constansts.Save(newPath);
        }

        /// <summary>
        /// Uses the program folder as the source root for every referenced file.
        /// </summary>
        public static void ExportPlanshet(string pltFile, string destPath, bool doArch, bool CopyDrivers = false, bool createSubDir = false)
        {
            ExportPlanshet(pltFile, destPath, doArch, CopyDrivers, createSubDir, RegPaths.App);
        }

        /// <summary>
        /// reg3Path is concatenated directly, so it must end with a separator; ExportPlanshet
        /// ensures this. For each line curve it copies const/&lt;ConstantSourse&gt;.constants and
        /// Calibrations/&lt;CalibrationFile&gt;.calibration into the matching subfolders of path,
        /// overwriting existing copies. A subfolder is created only when a file for it exists, and
        /// missing files are skipped.
        /// </summary>
        static void CopyConsts(Registration.Planshet plt, string path, string reg3Path)
        {
            char sep = Path.DirectorySeparatorChar;
            var constDest = Path.Combine(path, "const");
            var calibrDest = Path.Combine(path, "Calibrations");
            foreach (var curve in plt.LineCurves)
            {
                var constSourse = reg3Path + "const" + sep + curve.ConstantSourse + ".constants";
                if (File.Exists(constSourse))
                {
                    if (!Directory.Exists(constDest))
                        Directory.CreateDirectory(constDest);
                    File.Copy(constSourse, Path.Combine(constDest, curve.ConstantSourse + ".constants"), true);
                }
                var calibrationSource = reg3Path + "Calibrations" + sep + curve.CalibrationFile + ".calibration";
                if (File.Exists(calibrationSource))
                {
                    if (!Directory.Exists(calibrDest))
                        Directory.CreateDirectory(calibrDest);
                    File.Copy(calibrationSource, Path.Combine(calibrDest, curve.CalibrationFile + ".calibration"), true);
                }
            }
        }

        /// <summary>
        /// Resolves both paths with GetFullPath, so ".." segments are applied before the check,
        /// then compares them case-insensitively. The root gets a trailing separator so that
        /// "C:\app2\x" is not treated as inside "C:\app". The base folder itself does not count as
        /// inside.
        /// </summary>
        static bool IsInsideFolder(string baseDir, string path)
        {
            var root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Clears read-only on an existing destination so the overwrite can proceed, then clears it
        /// again on the new copy, because File.Copy carries the source's attributes across.
        /// </summary>
        static void CopyReadOnly(string sourse, string dest)
        {
            if (File.Exists(dest))
                XmlSerrializedObject.RemoveReadOnly(dest);
            File.Copy(sourse, dest, true);
            XmlSerrializedObject.RemoveReadOnly(dest);
        }

        public static void ExportPlanshet(string pltFile, string destPath, bool doArch, bool CopyDrivers, bool createSubDir, string reg3Path)
        {
            Console.WriteLine("ExportPlanshet " + pltFile + " to " + destPath );
            char sep = Path.DirectorySeparatorChar;
            // Normalises the source root to exactly one trailing separator, which the string
            // concatenations below and in CopyConsts rely on.
            reg3Path = reg3Path.TrimEnd(sep) + sep;
            var plt = Registration.Planshet.FromFile(pltFile);
            var basePath = destPath.TrimEnd(sep);
            // With createSubDir the export goes to destPath/<PriborName>; for example, "D:\out"
            // with PriborName "X" gives "D:\out\X".
            if (createSubDir)
                basePath = basePath + sep + plt.PriborName;
            if (!Directory.Exists(basePath))
                Directory.CreateDirectory(basePath);
            // This is the name of the folder that holds the planshet file:
            // ".../plansh/Set1/a.planshet" gives "Set1", so the copy lands at
            // basePath/plansh/Set1/<Name>.planshet.
            var pltPathName = Path.GetFileName(Path.GetDirectoryName(plt.FileName));
            var plshPathFile = Path.Combine(basePath, "plansh", pltPathName);
            if (!Directory.Exists(plshPathFile))
                Directory.CreateDirectory(plshPathFile);
            plt.SaveCopy(plshPathFile + sep + plt.Name + ".planshet");
            var pltFormsFile = PlanshetForms.GetFileName(plt);
            if (File.Exists(pltFormsFile))
                CopyReadOnly(pltFormsFile, Path.Combine(plshPathFile, Path.GetFileName(pltFormsFile)));

            var palettsDir = basePath + sep + "Paletts" + sep;
            // The Paletts folder is created as soon as any acoustic entry exists, even if none of
            // the palette files are found.
            foreach (var acoustic in plt.Acoustics)
            {
                if (!Directory.Exists(palettsDir))
                    Directory.CreateDirectory(palettsDir);
                var palettSetFile = reg3Path + "Paletts" + sep + acoustic.PalettFile + ".Palett";
                if (File.Exists(palettSetFile))
                {
                    CopyReadOnly(palettSetFile, palettsDir + Path.GetFileName(palettSetFile));
                }
            }

            // The assembly file is looked up beside the planshet file, not under reg3Path. Each
            // planshet it lists is saved into the same plansh folder and has its own constants and
            // calibrations copied.
            var asmFile = Path.GetDirectoryName(plt.FileName) + sep + plt.AssemblyFile + ".asmbl";
            if (File.Exists(asmFile))
            {
                var asm = Registration.Asm.FromFile<Registration.Asm>(asmFile);
                File.Copy(asmFile, plshPathFile + sep + plt.AssemblyFile + ".asmbl", true);
                foreach (var pltAsm in asm.Available)
                    if (pltAsm is Registration.PltAsmEntry)
                    {
                        var aplilifr = (pltAsm as Registration.PltAsmEntry).Planshet;
                        aplilifr.SaveCopy(plshPathFile + sep + aplilifr.Name + ".planshet");
                        CopyConsts(aplilifr, basePath, reg3Path);
                    }
            }
            // Everything up to the end of the driver block depends on this device config existing;
            // without it, neither required files nor drivers are exported.
            var pcfgFile = Path.Combine(reg3Path, "Cfg", plt.PriborName) + ".pcfg";
            if (File.Exists(pcfgFile))
            {
                var cfg = PriborConfig.FromFile(pcfgFile);
                var cfgPath = basePath + sep + "Cfg" + sep;
                if (!Directory.Exists(cfgPath))
                    Directory.CreateDirectory(cfgPath);
                cfg.SaveCopy(cfgPath + cfg.Name + ".pcfg");
                if (cfg.RequredFiles != null)
                    foreach (var filePath in cfg.RequredFiles.Select((r) => r.Replace('\\', sep)))
                    {
                        Console.WriteLine("RequredFile: " + filePath );
                        // A name containing "*" is split into a directory and a file pattern, and
                        // only that one directory is searched, not its subfolders.
                        if (filePath.Contains("*"))
                        {
                            var sourceDir = Path.Combine(reg3Path, Path.GetDirectoryName(filePath));
                            // Testing a child name "x" lets a pattern that sits directly in
                            // reg3Path pass, because IsInsideFolder does not count the base folder
                            // itself. Directories that resolve outside reg3Path are skipped.
                            if (!IsInsideFolder(reg3Path, Path.Combine(sourceDir, "x")))
                                continue;
                            if (Directory.Exists(sourceDir))
                                foreach (var sourceFile in Directory.GetFiles(sourceDir, Path.GetFileName(filePath)))
                                {
                                    var destPathFile = Path.Combine(basePath, Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(sourceFile)));
                                    // Each matched file is checked again, and its destination must
                                    // also stay inside basePath.
                                    if (!IsInsideFolder(reg3Path, sourceFile) || !IsInsideFolder(basePath, destPathFile))
                                        continue;
                                    Directory.CreateDirectory(Path.GetDirectoryName(destPathFile));
                                    if (File.Exists(sourceFile))
                                        CopyReadOnly(sourceFile, destPathFile);
                                }
                        }
                        else
                        {
                            var sourceFile = Path.Combine(reg3Path, filePath);
                            var destFile = Path.Combine(basePath, filePath);
                            Console.WriteLine(sourceFile + " -> " + destFile);
                            // A plain entry is copied only if its source stays under reg3Path and
                            // its destination under basePath. A missing source leaves just the
                            // newly created directory.
                            if (!IsInsideFolder(reg3Path, sourceFile) || !IsInsideFolder(basePath, destFile))
                                continue;
                            Directory.CreateDirectory(Path.GetDirectoryName(destFile));
                            if (File.Exists(sourceFile))
                                CopyReadOnly(sourceFile, destFile);
                        }
                    }

                // All four driver folders are created even when none of the config's driver files
                // exist.
                if (CopyDrivers)
                {
                    var drvPath = basePath + sep + "Drv" + sep;
                    if (!Directory.Exists(drvPath))
                        Directory.CreateDirectory(drvPath);
                    var drv6Path = basePath + sep + "DRV6" + sep;
                    if (!Directory.Exists(drv6Path))
                        Directory.CreateDirectory(drv6Path);
                    var drv7Path = basePath + sep + "DRV7" + sep;
                    if (!Directory.Exists(drv7Path))
                        Directory.CreateDirectory(drv7Path);

                    var drv4Path = basePath + sep + "DRV4" + sep;
                    if (!Directory.Exists(drv4Path))
                        Directory.CreateDirectory(drv4Path);

                    var drv3b = reg3Path + "Drv" + sep + cfg.V3DriverB;
                    if (File.Exists(drv3b))
                        CopyReadOnly(drv3b, drvPath + cfg.V3DriverB);

                    var drv3bXml = reg3Path + "Drv" + sep + cfg.V3DriverB + ".xml";
                    if (File.Exists(drv3bXml))
                        CopyReadOnly(drv3bXml, drvPath + cfg.V3DriverB + ".xml");

                    var dv4v3b = reg3Path + "DRV4" + sep + cfg.V3DriverB;
                    if (File.Exists(dv4v3b))
                        CopyReadOnly(dv4v3b, drv4Path + cfg.V3DriverB);

                    var dv3aAdd = reg3Path + "Drv" + sep + cfg.V3AddDriver;
                    if (File.Exists(dv3aAdd))
                        CopyReadOnly(dv3aAdd, drvPath + cfg.V3AddDriver);

                    var gektor = reg3Path + "Drv" + sep + cfg.GektorDriver;
                    if (File.Exists(gektor))
                        CopyReadOnly(gektor, drvPath + cfg.GektorDriver);

                    var drv6bits = reg3Path + "DRV6" + sep + cfg.V6BitFile;
                    if (File.Exists(drv6bits))
                        CopyReadOnly(drv6bits, drv6Path + cfg.V6BitFile);

                    // The bit6 and bit7 files share the base name of V3DriverB; for example,
                    // "abc.drv" gives "abc.bit6" and "abc.bit7".
                    var bits6Name = Path.GetFileNameWithoutExtension(cfg.V3DriverB) + ".bit6";

                    drv6bits = Path.Combine(reg3Path + "DRV6", bits6Name);
                    if (File.Exists(drv6bits))
                        CopyReadOnly(drv6bits, drv6Path + bits6Name);

                    var bits7Name = Path.GetFileNameWithoutExtension(cfg.V3DriverB) + ".bit7";
                    var drv7bits = Path.Combine(reg3Path + "DRV7", bits7Name);
                    if (File.Exists(drv7bits))
                        CopyReadOnly(drv7bits, drv7Path + bits7Name);

                    var prgBitFile = reg3Path + "DRV6" + sep + cfg.V6PrgBinFile;
                    if (File.Exists(prgBitFile))
                        CopyReadOnly(prgBitFile, drv6Path + cfg.V6PrgBinFile);
                }
            }
            // The main planshet's constants and calibrations are copied after those of any
            // assembly planshets.
            CopyConsts(plt, basePath, reg3Path);
            if (doArch)
            {
                // The archive is written inside the folder it packs. Zip builds it in a temporary
                // file first, so the archive does not contain itself.
                Zip(basePath, basePath + sep + plt.Name + ".zip");
            }
        }

        /// <summary>
        /// Packs the program folder as the core update that UpdateLoader.UpdateCoreAsync downloads:
        /// Registration31_update.zip, holding a Registration31_update folder, written beside the
        /// program folder.
        /// </summary>
        public static Task MakeUpdate() => Task.Run(() =>
        {
            // Trailing separators are removed so that GetDirectoryName returns the parent of the
            // program folder, which is where the zip is placed.
            string app = RegPaths.App.TrimEnd('\\', '/');
            string root = Path.Combine(Path.GetTempPath(), "Registration31_make_update");
            string dir = Path.Combine(root, "Registration31_update");
            // The staging root is wiped first so that files left by an earlier run cannot end up
            // in the archive.
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            Directory.CreateDirectory(dir);
            // Only top-level files are copied, so subfolders of the program folder are not part of
            // the update. Copying without overwrite works because the folder was just created
            // empty.
            foreach (string file in Directory.GetFiles(app))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            Zip(root, Path.Combine(Path.GetDirectoryName(app), "Registration31_update.zip"));
            Directory.Delete(root, true);
        });

        /// <summary>
        /// Packs every file under source, including all subfolders, with entry names relative to
        /// source. CodePage is a static setting, so it affects every later zip operation in the
        /// process.
        /// </summary>
        public static void Zip(string source, string dest)
        {
            ZipStrings.CodePage = 866;
            FastZip zip = new FastZip();
            var s = Path.GetTempFileName();
            zip.CreateZip(s, source, true, null);
            File.Copy(s, dest, true);
            File.Delete(s);
        }

        public static void Unzip(string zipFile, string dest)
        {
            // Uses the same entry-name code page as Zip, so names written there read back
            // unchanged. With a null file filter every entry is extracted, and existing files are
            // overwritten without asking.
            ZipStrings.CodePage = 866;
            FastZip zip = new FastZip();
            string filter = null;
            zip.ExtractZip(zipFile, dest, FastZip.Overwrite.Always, null, filter, null, true, false);
        }
    }


}
