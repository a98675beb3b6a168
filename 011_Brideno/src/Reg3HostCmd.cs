#pragma warning disable 1591
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Brideno
{
    /// <summary>
    ///   класс для доступа к команлдам запуска Режим_3 Хост или Пульт, с помощью Reg3HostLauncher.exe
    /// </summary>
    public class Reg3HostCmd
    {
        /// <summary>
        ///   параметры запускки
        /// </summary>
        public const string Interval = "-interval";
        /// <summary>
        /// Switch names passed as launch arguments. The values are part of the command line format
        /// and must not be changed on one side only.
        /// </summary>
        public const string ShowTxt = "-showtext";
        public const string Assembly = "-asm";
        public const string KIP = "-kip";
        public const string Xml = "-xml";
        public const string Metrology = "-metrology";
        public const string Refer = "-refer";
        public const string Cls = "-cls";

        /// <summary>
        /// запуск Reg3HostLauncher.exe
        /// </summary>
        /// <param name="prm">параметры запуска</param>
        public static void RunReg3Host(params string[] prm)
        {
            RunReg3Host(false, prm);
        }

        public static string Reg3HostApp { get; set; } = "Reg3Host.exe";

        /// <summary>
        /// Starts the host from the program folder (nothing when it is not there), each argument
        /// quoted; with wait set, returns after the host has exited.
        /// </summary>
        public static void RunReg3Host(bool wait, params string[] prm)
        {
            var process = new System.Diagnostics.Process();
            process.StartInfo.FileName = Path.Combine(RegPaths.App, Reg3HostApp);
            if (!File.Exists(process.StartInfo.FileName))
                return;
            process.StartInfo.UseShellExecute = false;
            foreach (string s in prm)
                process.StartInfo.Arguments += " \"" + s + "\"";
            process.Start();
            if (wait)
                process.WaitForExit();
        }

        public static Form GetForm(string[] args)
        {
            // Always returns null, so callers must check for null before using the form.
            return null;
        }
    }
}
