/*
 * Main sets global paths, logging, plugin UI and the shared UI object in order, then builds the
 * main form from the command-line arguments and runs its message loop.
 */
using System;
using System.Runtime.InteropServices;

namespace Reg3Host
{
    static class Program
    {
        [DllImport("user32.dll")]
        static extern bool SetProcessDPIAware();

        /// <summary>
        /// WinForms needs a single-threaded apartment on the UI thread for its dialogs and
        /// clipboard.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Brideno.RegPaths.ExecutablePath = System.Windows.Forms.Application.ExecutablePath;
            BrineNor.OpenWindowsHelper.RegisterWpfProgress();
            Brideno.Reg3AppHelper.RegisterDllPath("dll");
            Brideno.Logger.StartSerilog("Reg3Host");

            //pluginui
            Brideno.PluginUIService.Instance.RegisterPluginsUI("Plugins.UI.WPF");

            Brideno.GlobalUI.UI = new Brideno.WinForms.GlobalUIWinForms();

            Brideno.UIPropertiesUtil.SetProperties();

            System.Windows.Forms.Application.EnableVisualStyles();
            // This must run before any window is created, or WinForms throws
            // InvalidOperationException, so it comes before GetForm.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            Brideno.Reg3AppHelper.SetLanguage();

            var form = Brideno.Reg3HostCmd.GetForm(args);
            Brideno.GlobalUI.MainWindow = form;

            Brideno.Office.ExcelProvider.ProviderCreator = new Brideno.EPProviderCreator();

            // When GetForm returns null, Main ends without starting a message loop.
            if (form != null)
                System.Windows.Forms.Application.Run(form);
        }
    }
}
