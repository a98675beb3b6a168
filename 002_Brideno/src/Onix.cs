/*
 * Converts a LAS file by calling a native stdcall export from CB2ONIX.dll, passing the file's own
 * folder as the output location.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Brideno
{
    public class Onix
    {
        [DllImport("CB2ONIX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool Save2ONIXLibEx(ref string p, string paramFile);
        [DllImport("CB2ONIX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool Las2ONIXLib(ref string p, string lasFile);
        [DllImport("CB2ONIX.dll", CallingConvention = CallingConvention.StdCall)]
        static extern bool Las2ONIXLibEx(ref string p, string lasFile, string onixPath, bool showWindow);
        public static void ConvertLasToOnix(string lasFile, bool showWindow) 
        {
            var p = "";
            var path = Path.GetDirectoryName(lasFile);

            // Trimming before appending leaves exactly one trailing backslash, so "C:\a.las"
            // yields directory "C:\", trimmed to "C:", passed as "C:\".
            bool ret = Las2ONIXLibEx(ref p, lasFile, path.TrimEnd('\\') + "\\", showWindow);
        }
    }
}
