/*
 * Walks the *.interval files in the Intervals subfolder of the given path, showing each file's
 * name and its position in a progress window, and returns early on cancel. The progress window is
 * closed only when Show returned true.
 */
using Brideno;
using Brideno.WinForms;

using System;
using System.IO;

namespace Registration3.Scripts
{
    public static class TalnezaLasLisMaker
    {
        public static void MakeData(string path)
        {

            bool pr = Progress.Show("Создание файлов", false);

            try
            {
                var f = Directory.GetFiles(Path.Combine(path, "Intervals"), @"*.interval");
                for (int i = 0; i < f.Length; i++)
                {
                    Progress.SetValue(i, f.Length);
                    Progress.SetInfoText(Path.GetFileNameWithoutExtension(f[i]));
                    if (Progress.Canceling) return;
                }
            }
            finally
            {
                if (pr)
                    Progress.Close();
            }
        }
    }


}
