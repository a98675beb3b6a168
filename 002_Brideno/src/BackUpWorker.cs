/*
 * Manages the backup area under RegPaths.BackUpPath. The static constructor creates that folder
 * before any member runs. ClearBackUpFolders deletes each subfolder recursively, and
 * GetBackUpDataSizeMb adds up the sizes of the files that sit directly inside each subfolder.
 */
namespace Brideno
{
    using System;
    using System.IO;

    public static  class BackUpWorker
    {
        public const double MaxBackUpSizeMb = 10000.0;
        static BackUpWorker()
        {
            if (!Directory.Exists(RegPaths.BackUpPath))
                Directory.CreateDirectory(RegPaths.BackUpPath);

        }
        public static void ClearBackUpFolders()
        {
            try
            {
                var dirs = Directory.GetDirectories(RegPaths.BackUpPath);
                foreach (var d in dirs)
                {
                    Directory.Delete(d, true);
                }
            }
            catch { }
        }

        public static double GetBackUpDataSizeMb()
        {
            long s = 0;
            var dirs = Directory.GetDirectories(RegPaths.BackUpPath);
            foreach (var d in dirs)
            {
                var di = new DirectoryInfo(d);
                foreach (var f in di.GetFiles())
                {
                    s += f.Length;
                }
            }
            // Bytes are converted to megabytes with two decimals; for example, 5,767,168 bytes
            // gives 5.5.
            return Math.Round(s / 1024.0 / 1024.0, 2);
        }
    }
    
}
