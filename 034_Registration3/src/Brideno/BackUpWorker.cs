/*
 * Static helpers for the backup folder at RegPaths.BackUpPath. The static constructor makes sure
 * the folder exists. ClearBackUpFolders deletes its subfolders. GetBackUpDataSizeMb totals the
 * size of the files directly inside each subfolder.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Brideno
{

    /// <summary>
    /// Объект резервного копирования
    /// Поток выполнения - основной поток программы
    /// </summary>
    public abstract class BackUpWorker
    {

        public const double MaxBackUpSizeMb = 10000.0d;

        /// <summary>
        /// Runs once before the first use of any static member, so both methods below can rely on
        /// the folder existing.
        /// </summary>
        static BackUpWorker()
        {
            if (Directory.Exists(RegPaths.BackUpPath))
                return;

            Directory.CreateDirectory(RegPaths.BackUpPath);
        }


        /// <summary>
        /// Чистка папки резервного копирования
        /// </summary>
        public static void ClearBackUpFolders()
        {

            try
            {
                string[] subdirectoryEntries = Directory.GetDirectories(RegPaths.BackUpPath);

                for (int i = 0; i < subdirectoryEntries.Length; i++)
                {
                    // The recursive delete removes each subfolder with everything in it, while
                    // files lying directly in the backup folder are kept.
                    Directory.Delete(subdirectoryEntries[i], true);
                    continue;

                }

                return;
            }

            catch
            {
                // Any failure, such as a locked file, ends the loop silently, so subfolders after
                // the failing one stay in place.
                return;
            }
        }



        /// <summary>
        /// Получить размер в МБ данных для бэкапа
        /// </summary>
        public static double GetBackUpDataSizeMb()
        {
            long dirSize = 0L;

            string[] dirs = Directory.GetDirectories(RegPaths.BackUpPath);
            for (int i = 0; i < dirs.Length; i++)
            {
                DirectoryInfo dir = new DirectoryInfo(dirs[i]);
                // GetFiles without options lists only the top level of each subfolder, so files in
                // deeper folders are not counted.
                FileInfo[] files = dir.GetFiles();
                for (int j = 0; j < files.Length; j++)
                {
                    var f = files[j];
                    dirSize += f.Length;
                }

            }

            // Converts bytes to megabytes rounded to two places, e.g. 5242880 bytes gives 5.0.
            return Math.Round(dirSize / 1024.0 / 1024.0, 2);
        }
    }

}
