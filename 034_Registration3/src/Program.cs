using System;
using System.Windows.Forms;

using Brideno;
using Brideno.Dialogs.Registration;

namespace Registration3
{
    static class Program
    {
        static Brideno.CustomExceptionHandler exceptionHandler;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
     
            // This is set before any other startup work.
            RegPaths.IsWinForms = true;
            RegPaths.ExecutablePath = Application.ExecutablePath;
            Reg3AppHelper.CopyDlls();
            Reg3AppHelper.RegisterDllPath("dll");
            try
            {
                Logger.StartSerilog("Registration31");
                Logger.LogInfo("Старт приложения");
                // The plug-ins' windows and panels (Lannolix2Auto and the others) come from the UI providers
                // of Plugins.UI.WPF, which give the WinForms ones while RegPaths.IsWinForms is set.
                PluginUIService.Instance.RegisterPluginsUI("Plugins.UI.WPF");
                
                bool startScript = false;
                if (args != null && args.Length > 0)
                {
                    // A first argument ending in .regscp starts script mode. The path is
                    // lowercased and stripped of quotes before it is passed on.
                    string fn = args[0].ToLower().Trim().Trim(new[] { '"' });
                    if (fn.EndsWith(".regscp"))
                    {
                        Main_Form.RuningScript = new RegScript(fn);
                        startScript = true;
                    }

                }

                // Startup actions run only outside script mode; if they return true, the app exits
                // without showing the main form.
                if (!startScript)
                    if (Reg3AppHelper.DoStartActions(args))
                    {
                        Application.Exit();
                        return;
                    }
                // Script mode still needs the update server's client (hrz_update_firmware).
                if (startScript)
                    GlobalWCFClientCreator.Creator = new Brideno.UpdateService.WCFClientCreator_FW();
                if (System.Windows.Forms.VisualStyles.VisualStyleInformation.IsSupportedByOS && System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser)
                {
                    Application.EnableVisualStyles();
                }
                Application.SetCompatibleTextRenderingDefault(false);
                exceptionHandler = new Brideno.CustomExceptionHandler();
                // Exceptions raised on the UI thread go to this handler. Failures during startup
                // itself fall through to the catch below.
                Application.ThreadException += exceptionHandler.OnThreadException;
                // The core's messages and dialogs go through the host's UI services, as in Reg3Host.
                GlobalUI.UI = new Brideno.WinForms.GlobalUIWinForms();
                Application.Run(new Main_Form());

            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Ошибка при запуске приложения");
                string msg = ex.Message;
                if (ex.InnerException != null)
                    msg += "\r\n" + ex.InnerException.Message;

                // At most one level of inner exception message is shown before the app closes.
                MessageBox.Show($"{msg}\r\nПриложение будет закрыто.", "Registration3", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }


        }
    }
}
