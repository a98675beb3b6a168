/*
 * Runs the start-up steps of the Reg3 application. DoStartActions sets the WCF service, language,
 * paths, Excel provider, protection settings and WCF client creator. It then tries three
 * early-exit checks in order: a file argument handed to Reg3Host, an already running copy, and a
 * pending core update. If any of them returns true, the caller is told not to continue starting;
 * otherwise the WCF host and remoting may be started.
 */
using Brideno.UpdateService;
using System;
using System.Globalization;
using System.Threading;
using System.Reflection;
using WPFLocalizeExtension.Engine;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Brideno
{
    /// <summary>
    /// Действия при запуске приложения Reg3
    /// </summary>
    public static class Reg3AppHelper
    {
        /// <summary>
        /// ProcessExists sends this value as the message number and as both parameters to another
        /// instance's main window.
        /// </summary>
        public const int ActivateParam = 15183;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetDllDirectory(string lpPathName);

        [DllImport("user32.dll")]
        private static extern long SendMessage(int hWnd, uint Msg, int wParam, int lParam);

        /// <summary>
        /// Копирует dll из папки dll в папку с регом (если там таких файлов еще нет)
        /// </summary>
        public static void CopyDlls()
        {
            // Each file in the dll subfolder is moved into the App folder only if no file of that
            // name is there yet; otherwise it stays in dll. Errors are swallowed per file, so one
            // locked file does not stop the rest, and a copy whose delete fails leaves the file in
            // both places.
            string updUpdateFile = Path.Combine(RegPaths.App, "dll");
            if (Directory.Exists(updUpdateFile))
            {
                foreach (var f in Directory.GetFiles(updUpdateFile))
                {
                    string destPath = Path.Combine(RegPaths.App, Path.GetFileName(f));
                    if (!File.Exists(destPath))
                    {
                        try
                        {
                            File.Copy(f, destPath);
                            File.Delete(f);
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Добавляет путь для поиска библиотек (SetDllDirectory и AssemblyResolve)
        /// </summary>
        public static void RegisterDllPath(string path)
        {
            string dllPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            Directory.CreateDirectory(dllPath);
            // kernel32 is Windows only; under Mono on Linux native libraries are found through the
            // loader's own search path.
            if (!RegPaths.IsLinuxRuntime)
                SetDllDirectory(dllPath);
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                string dllName = new AssemblyName(args.Name).Name + ".dll";

                string assemblyPath = Path.Combine(dllPath, dllName);
                if (File.Exists(assemblyPath))
                    return Assembly.LoadFrom(assemblyPath);
                return null;
            };
        }

        /// <summary>
        /// Устанавливает язык приложение из настроек Reg3Config
        /// </summary>
        public static void SetLanguage()
        {
            Language lng = Reg3Config.Instance.Language;
            var cultureStr = "ru-RU";
            var langFilePath = Path.Combine(RegPaths.App, "ForceLang.ini");
            bool forceLang = false;

            // ForceLang.ini overrides the culture only while the configured language is Default;
            // if reading fails, forceLang stays false and the switch decides.
            if (File.Exists(langFilePath) && lng == Language.Default)
            {
                try
                {
                    cultureStr = File.ReadAllText(langFilePath).Trim();
                    forceLang = true;
                }
                catch { }
            }

            if (!forceLang)
            {
                // Languages without a case here, including Default when no ini file is used, keep
                // ru-RU.
                switch (Reg3Config.Instance.Language)
                {
                    case Language.English:
                        cultureStr = "en-US";
                        break;
                    case Language.Russian:
                        cultureStr = "ru-RU";
                        break;
                    case Language.Azerbaijani:
                        cultureStr = "az-Latn-AZ";
                        break;
                }
            }

            // An unknown culture name, such as a bad ForceLang.ini entry, makes CultureInfo throw
            // here, outside any catch.
            var newCult = new CultureInfo(cultureStr);
            LocalizeDictionary.Instance.Culture = newCult;
            // Setting both the current thread and the defaults for new threads gives threads
            // created later the same culture; LocalizeDictionary covers the WPF localized
            // bindings.
            Thread.CurrentThread.CurrentCulture = newCult;
            Thread.CurrentThread.CurrentUICulture = newCult;
            CultureInfo.DefaultThreadCurrentCulture = newCult;
            CultureInfo.DefaultThreadCurrentUICulture = newCult;
        }

        /// <summary>
        /// Выполняет начальные действия при запуске. Возвращает true, если дальнейший запуск не нужен
        /// </summary>
        public static bool DoStartActions(string[] args)
        {
            WcfService.Service = new WcfDataProviderService();
            SetLanguage();
            RegPaths.ReadMainPath();
            Brideno.Office.ExcelProvider.ProviderCreator = new EPProviderCreator();
            RemoveMSVCR_DLLS();
            VulcanRegistrator.SetProtection(null, null, "v4_protection_string");
            V6Registrator.SetProtection("v5_protection_string", "v6_protection_string", "v7_protection_string");
            V3x64.SetProtection("888", "999", "v4_protection_string");

            GlobalWCFClientCreator.Creator = new WCFClientCreator_FW();

            // Only the first check that returns true runs. A file argument is passed to Reg3Host
            // even if another instance is open, and a core update is tried only when no other
            // instance is found.
            if (OpenArgFile(args))
                return true;

            if (ProcessExists())
                return true;

            if (UpdateCore())
                return true;

            // Remoting is started only outside .NET Core and when configured. Failures of
            // StartRemoting are ignored, but StartHost exceptions reach the caller.
            if (!RegPaths.IsDotNetCore)
            {
                if (Reg3Config.Instance.DoStartRemoting)
                {
                    WcfDataProvider.StartHost();
                    try
                    {
                        RemotingRegData.StartRemoting();
                    }
                    catch { }
                }
            }
            return false;
        }

        /// <summary>
        /// Активирует другие запущенные экземпляры этого приложения. Если их нет - возвращает false
        /// </summary>
        public static bool ProcessExists()
        {
            try
            {
                var currentProcess = Process.GetCurrentProcess();
                var allProcs = Process.GetProcessesByName(currentProcess.ProcessName);

                bool reg3HostExists = false;

                foreach (var p in allProcs)
                {
                    // A match needs the same process name and executable path and a different Id,
                    // so copies installed elsewhere are not activated. Reading MainModule of an
                    // inaccessible process throws, and any exception makes the method return false
                    // even if a match was already found.
                    if (currentProcess.Id != p.Id && currentProcess.MainModule.FileName == p.MainModule.FileName)
                    {
                        SendMessage(p.MainWindowHandle.ToInt32(), Reg3AppHelper.ActivateParam, Reg3AppHelper.ActivateParam, Reg3AppHelper.ActivateParam);
                        reg3HostExists = true;
                    }
                }
                return reg3HostExists;
            }
            catch
            {
            }
            return false;
        }

        private static void KillProcs(string name)
        {
            var p = Process.GetProcessesByName(name);
            foreach (var pp in p)
            {
                // Kill throws when a process cannot be ended; UpdateCore's catch then returns
                // false without starting the updater.
                pp.Kill();
            }
        }

        /// <summary>
        /// Обновляет ядро Reg3, если есть папка с обновлением: закрывает Reg3Host и запускает CoreUpdater.exe
        /// Если файла CoreUpdater.exe нет в папке Reg3 - обновление ядра не выполняется - возвращает false
        /// </summary>
        public static bool UpdateCore()
        {
            try
            {
                string appPath = RegPaths.App;
                string updPath = Path.Combine(appPath, @"CoreUpdate\Registration3_update\");
                string updFileName = Path.Combine(updPath, "Brideno.dll");

                string coreName = Path.Combine(appPath, "Brideno.dll");

                // The update runs only when the update folder holds Brideno.dll, the current
                // Brideno.dll exists and CoreUpdater.exe is present. Reg3Host is killed first, and
                // true tells DoStartActions to stop starting.
                if (Directory.Exists(updPath) && File.Exists(updFileName) && File.Exists(coreName))
                {
                    FileInfo fCore = new FileInfo(coreName);
                    FileInfo fUpd = new FileInfo(updFileName);

                    Process p = new Process();
                    p.StartInfo.FileName = Path.Combine(appPath, "CoreUpdater.exe");

                    if (File.Exists(p.StartInfo.FileName))
                    {
                        KillProcs("Reg3Host");

                        p.Start();
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Если файлы MSVCR###.DLL есть в папке App - удаляет их
        /// </summary>
        public static void RemoveMSVCR_DLLS()
        {
            try
            {
                string appPath = RegPaths.App;

                // The try wraps the whole loop, so if deleting MSVCR100.DLL fails, MSVCR120.DLL is
                // not checked.
                foreach (var ver in new string[] { "100", "120" })
                {
                    var path = Path.Combine(appPath, "MSVCR" + ver + ".DLL");
                    if (File.Exists(path))
                        File.Delete(path);
                }
            }
            catch { }
        }
        public static bool OpenArgFile(string[] args)
        {
            if (args.Length > 0)
            {
                // Only the first argument is used, and it is lower-cased before the existence
                // check. Extensions map to Reg3Host switches: .interval to -interval, .cls to
                // -cls, and .constants, .pcfg or .planshet to -xml. For example, Run.CLS becomes
                // run.cls and is opened with -cls. A missing file or any other extension returns
                // false, so start-up continues.
                var fArg = args[0].ToLower();
                if (File.Exists(fArg))
                {
                    if (Path.GetExtension(fArg) == ".interval")
                    {
                        Reg3HostCmd.RunReg3Host(new[] { "-interval", fArg });
                        return true;
                    }
                    if (Path.GetExtension(fArg).ToLower() == ".cls")
                    {
                        Reg3HostCmd.RunReg3Host(new[] { "-cls", fArg });
                        return true;
                    }
                    else if (Path.GetExtension(fArg) == ".constants" || Path.GetExtension(fArg) == ".pcfg" || Path.GetExtension(fArg) == ".planshet")
                    {
                        Reg3HostCmd.RunReg3Host(new[] { "-xml", fArg });
                        return true;
                    }
                }
            }
            return false;
        }



    }
}
