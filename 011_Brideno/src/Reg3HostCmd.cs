#pragma warning disable 1591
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
        }

        /// <summary>
        /// The wait flag and arguments are accepted but no process is launched, so the call returns
        /// at once.
        /// </summary>
        public static void RunReg3Host(bool wait, params string[] prm)
        {
        }

        public static Form GetForm(string[] args)
        {
            // Always returns null, so callers must check for null before using the form.
            return null;
        }
    }
}
