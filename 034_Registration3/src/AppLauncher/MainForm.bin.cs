/*
 * Starts the desktop application. Main first calls three registrator M1 methods, then tries to
 * start a separate program and exits if that succeeds. Otherwise it reads an optional first
 * argument as a script and stops if another process from the same executable is already running.
 * It then sets visual styles, optionally starts the WcfDataProvider host, attaches a thread
 * exception handler, deletes leftover files and runs Main_Form until it closes. An exception
 * thrown during that setup is shown in an error message box.
 */
namespace AppLauncher
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Security.Principal;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using Brideno;
    using Registration3;
    using static StringTable.Strings;

    abstract class AppBootstrap
    {
        [DllImport("msvcr70.dll", EntryPoint = "_controlfp", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ControlFp(int new_, int mask);

        [DllImport("user32.dll")]
        private static extern long SendMessage(int hWnd, uint Message, int wParam, int lParam);

        [DllImport("user32.dll")]
        private static extern bool SetProcessDPIAware();


        /// <summary>
        /// Returns true only when a folder under RegPaths.App, a file inside it, the same file name
        /// directly under RegPaths.App and the program to start all exist. Any exception is
        /// swallowed and yields false, so startup carries on normally.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool TryStartRestartHelper()
        {
            try
            {
                var VS_folder = RegPaths.App + FqYXV7RdmY(44938);
                var VS_exefile = VS_folder + FqYXV7RdmY(3066);
                var exefile = RegPaths.App + FqYXV7RdmY(3066);

                if (Directory.Exists(VS_folder) && File.Exists(VS_exefile) && File.Exists(exefile))
                {
                    new FileInfo(exefile);
                    new FileInfo(VS_exefile);

                    Process p = new Process();
                    p.StartInfo.FileName = RegPaths.App + FqYXV7RdmY(45006);

                    if (File.Exists(p.StartInfo.FileName))
                    {
                        // Processes with that name are ended before the start. If a Kill or the
                        // Start throws, the catch returns false.
                        KillNamedProcesses(FqYXV7RdmY(45040));
                        p.Start();
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }


        /// <summary>
        /// If the cast or any Kill throws, the loop stops and the exception goes to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void KillNamedProcesses(object cmd)
        {
            foreach (var pr in Process.GetProcessesByName((string)cmd))
            {
                pr.Kill();
            }
        }

        /// <summary>
        /// Builds one path under RegPaths.App for each name, wrapping it in a fixed prefix and
        /// suffix, and deletes whichever files exist. A single try surrounds the loop, so a failure
        /// on the first file leaves the second in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DeleteStaleFiles()
        {
            try
            {
                var processNames = new string[] { FqYXV7RdmY(29806), FqYXV7RdmY(45060) };

                foreach (var p in processNames)
                {
                    var cmd = Path.Combine(RegPaths.App, FqYXV7RdmY(45070) + p + FqYXV7RdmY(45084));

                    if (File.Exists(cmd))
                    {
                        File.Delete(cmd);
                    }
                }

            }
            catch
            {
            }

        }

        [STAThread]
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Main(string[] args)
        {
            Utils.IsWindows10();

            // These calls run before the single-instance check, so a second launch performs them
            // too.
            VulcanRegistrator.M1(null, null, FqYXV7RdmY(45096));
            V6Registrator.M1(FqYXV7RdmY(45140), FqYXV7RdmY(45184), FqYXV7RdmY(45228));
            V3x64.M1(FqYXV7RdmY(5492), FqYXV7RdmY(45272), FqYXV7RdmY(45096));

            // If the other program started, this process ends before any window or host is
            // created.
            if (TryStartRestartHelper())
            {
                Application.Exit();
                return;
            }

            if (args != null && args.Length != 0)
            {
                // Only the first argument is read. Quotes are stripped only for the suffix test,
                // so RegScript receives the lowercased, trimmed text with its quotes still in
                // place.
                var action = args[0].ToLower().Trim();

                if (action.Trim(new char[] { '"' }).EndsWith(FqYXV7RdmY(45282))) // run script
                {
                    Main_Form.RuningScript = new RegScript(action, new string[0]);
                }
            }

            // The script is already assigned at this point, but a second instance exits here
            // without running it.
            if (IsAlreadyRunning())
            { // мы второй раз
                return;
            }

            try
            {
                if (VisualStyleInformation.IsSupportedByOS && VisualStyleInformation.IsEnabledByUser)
                {
                    Application.EnableVisualStyles();
                }

                Application.SetCompatibleTextRenderingDefault(false);

                // The host starts before the handler is attached, so a failure here goes to the
                // catch below and ends startup.
                if (Reg3Config.Instance.DoStartRemoting)
                {
                    WcfDataProvider.StartHost();
                }

                exceptionHandler = new CustomExceptionHandler();

                // Exceptions on the UI thread while the message loop runs go to this handler.
                // Exceptions from the setup steps above reach the catch block.
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(exceptionHandler.OnThreadException);

                DeleteStaleFiles();

                Application.Run(new Main_Form());
            }
            catch (Exception ex)
            {
                var message = ex.Message;
                // The inner message is appended so a wrapped failure still shows its cause.
                if (ex.InnerException != null)
                    message += FqYXV7RdmY(5112) + ex.InnerException.Message;

                MessageBox.Show(message + FqYXV7RdmY(45300), FqYXV7RdmY(16046), MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetDpiAwareness()
        {
            // что бы не размывался шрифт под Win10
            try
            {
                if (Utils.IsWindows10())
                {
                    SetProcessDPIAware();
                }
            }
            catch
            {
            }
        }

        private static CustomExceptionHandler exceptionHandler;

        /// <summary>
        /// Only processes with the same name and the same full executable path count, so a copy
        /// started from another folder does not block this one. Each match is sent a message to its
        /// main window. If reading any process's main module throws, the catch returns false and
        /// this instance starts as if it were alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsAlreadyRunning()
        {
            bool alreadyRunning = false;

            // ищем процессы с таким же именем и путем к exe
            try
            {
                var currentProcess = Process.GetCurrentProcess();
                var processes = Process.GetProcessesByName(currentProcess.ProcessName);

                for (int i = 0; i != processes.Length; ++i)
                {
                    var p = processes[i];
                    if (currentProcess.Id != p.Id)
                    {
                        if (currentProcess.MainModule.FileName == p.MainModule.FileName)
                        {
                            var mainWindow = p.MainWindowHandle;

                            // восстановление окна сохранившегося графика
                            SendMessage(mainWindow.ToInt32(), 0x3B4F, 0x3B4F, 0x3B4F);
                            alreadyRunning = true;
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            return alreadyRunning;
        }
    }
}
