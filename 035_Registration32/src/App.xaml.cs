/*
 * Prepares DLL loading once, then at startup sets the host name, title and logging and lets
 * command-line start actions end the run early. Otherwise it creates the shared registration and
 * main window, and it logs and shows unhandled dispatcher errors.
 */
using Brideno;
using RalnoRia;
using BrineNor;
using System.Windows;
using System.Windows.Threading;
using System.Linq;
using System;
using Brideno.Standard;

namespace Registration32
{
    /// <summary>
    /// Логика взаимодействия для App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Runs once before App is first used, so DLL copying and path registration come before
        /// App_Startup.
        /// </summary>
        static App()
        {
            Brideno.Reg3AppHelper.CopyDlls();
            Brideno.Reg3AppHelper.RegisterDllPath("dll");
        }


        private void App_Startup(object sender, StartupEventArgs e)
        {
            Reg3HostCmd.Reg3HostApp = "Reg3HostWpf.exe";
            // Set before any error can occur, since the exception window takes its title from
            // here.
            RegPaths.Reg3VerTitle = "Registration 3.2";
            Logger.StartSerilog("Registration32");

            var args = e.Args;
            // A true result means the arguments were handled; the app exits without a window.
            if (Reg3AppHelper.DoStartActions(args))
            {
                this.Shutdown();
                return;
            }


            // The registration the main window, its commands and the plug-ins reach through Registration.Instance.
            Registration3.Registration.Instance = new Registration3.Registration();
            MainWindow = new MainReg3Window();
            MainWindow.Show();
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Caught before logging so the error window belongs to the active window, or null if
            // none.
            var window = App.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            Logger.LogError(e.Exception, "Во время работы программы произошла ошибка");
            Application.Current.Dispatcher.Invoke(() =>
            {
                Logger.LogError(nameof(Application_DispatcherUnhandledException), e.Exception);
                ExceptionWindow.ShowExceptionWindow(window, RegPaths.Reg3VerTitle, "Во время работы программы произошла ошибка", e.Exception);
            });
            // Marking it handled keeps the application running after the error.
            e.Handled = true;
        }
    }
}
