/*
 * Starts the WPF host by setting up logging, UI services, plugins, language and the spreadsheet
 * provider, then opens one editor window chosen by the extension of a file given on the command
 * line. If no existing file with a known extension is given, the application shuts down at once.
 * Closing the opened window also shuts it down. Unhandled dispatcher exceptions are logged and
 * shown in an error window, and the process keeps running.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Brideno;
using Brideno.Office;
using RalnoRia;
using BrineNor;

namespace Reg3HostWpf
{
    public partial class App : Application
    {
        private void App_Startup(object sender, StartupEventArgs e)
        {
            RegPaths.Reg3VerTitle = "Registration 3.2";
            Logger.StartSerilog("Registration32");
            GlobalUI.UI = new GlobalUIWPF();
            UIPropertiesUtil.SetProperties();
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            PluginUIService.Instance.RegisterPluginsUI(@"Plugins.UI.WPF");
            OpenWindowsHelper.RegisterPropertyGridEditrors();
            OpenWindowsHelper.RegisterWpfProgress();
            Reg3AppHelper.SetLanguage();
            ExcelProvider.ProviderCreator = new EPProviderCreator();

            var window = GetWindow(e.Args);
            if (window != null)
            {
                UIUtils.SetScaelFactor(new WindowInteropHelper(window).Handle);
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                // The chosen window is the only window opened here, so its closing ends the
                // application.
                window.Closed += MainWindow_Closed;
                GlobalUI.MainWindow = window;
                window.Show();
            }
            else
                Shutdown();
        }

        private void MainWindow_Closed(object sender, EventArgs e)
        {
            Shutdown();
        }

        public static Window GetWindow(string[] args)
        {
            string fileName = null;
            // The last argument naming an existing file wins: if "a.cls b.pcfg" both exist, b.pcfg
            // is opened in PriborConfigEditWindow.
            foreach (var arg in args)
            {
                if (File.Exists(arg))
                    fileName = arg;
            }

            // With no matching argument, fileName stays null, File.Exists(null) returns false, and
            // the method returns null.
            if (File.Exists(fileName))
            {
                // Trim and ToLower let an extension such as ".CLS" match ".cls".
                var extension = Path.GetExtension(fileName).Trim().ToLower();
                if (extension == ".interval")
                    return new IntervalViewWindow(fileName);
                if (extension == ".cls")
                    return new CLSEditorWindow(fileName);
                if (extension == ".constants")
                    return new MertologyWindow(fileName);
                if (extension == ".planshet")
                    return new PlanshetEditorWindow(fileName);
                if (extension == ".pcfg")
                    return new PriborConfigEditWindow(fileName);
            }

            return null;
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // The active window, or null if none is active, is passed to the error window along
            // with the exception.
            var mainWindow = Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            Logger.LogError(e.Exception, "Во время работы программы произошла ошибка");
            Current.Dispatcher.Invoke(() => ExceptionWindow.ShowExceptionWindow(mainWindow, RegPaths.Reg3VerTitle, "Во время работы программы произошла ошибка", e.Exception));
            e.Handled = true; //чтобы приложение не закрылось
        }
    }
}
