/*
 * Applies a staged update by moving every file under CoreUpdate\Registration3_update, beside the
 * executable, into the executable's folder, then restarts Registration3.exe. Main waits briefly,
 * calls ImportFiles only if the staging folder exists, reports Brideno.dll's last-write date as
 * the version, and launches the program. Any exception is printed, and the console waits for a
 * key.
 */
using System;
using System.Diagnostics;
using System.IO;
using static System.Windows.Forms.Application;

namespace CoreUpdater
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // запускаем обновление

                //3. Обновляемся
                Console.WriteLine("Выполняется обновление компонентов программы...");
                System.Threading.Thread.Sleep(2000);

                string ExePath = Path.GetDirectoryName(ExecutablePath) + @"\";
                string updateFile = ExePath + @"CoreUpdate\Registration3_update\";


                if (Directory.Exists(updateFile))
                    ImportFiles(updateFile, ExePath);

                //4. Смотрим версию
                string newVersion = ExePath + @"Brideno.dll";
                if (File.Exists(newVersion))
                {
                    FileInfo fi = new FileInfo(newVersion);
                    // The "version" shown is the file's last-write date, not an assembly version.
                    Console.WriteLine("Текущая версия программы: " + fi.LastWriteTime.ToLongDateString());
                }



                // 6. Стартуем основную прогу снова
                Process p = new Process();
                p.StartInfo.FileName = ExePath + @"Registration3.exe";
                p.Start();
            }
            catch (Exception err)
            {
                Console.WriteLine(err.ToString());
                Console.ReadKey();
            }
        }

        /// <summary>
        /// Копирует новые файлы
        /// </summary>
        /// <param name="path"></param>
        /// <param name="destPath"></param>
        private static void ImportFiles(string path, string destPath)
        {
            // Forces exactly one trailing backslash, so iLen covers the whole prefix and each
            // relative path starts without one.
            path = path.TrimEnd('\\') + @"\";

            string SSearch = path;
            int iLen = SSearch.Length;

            int counter = 0;

            foreach (string f in Directory.GetFiles(SSearch, @"*.*", SearchOption.AllDirectories))
            {
                counter++;
                // For staged file ...\Registration3_update\sub\a.dll, short_path is sub\a.dll and
                // dest becomes <exe folder>\sub\a.dll.
                string short_path = f.Substring(iLen, f.Length - iLen);
                string dest = destPath.TrimEnd('\\') + @"\" + short_path.Trim('\\');


                // Creates missing subfolders, since File.Copy fails when the target directory is
                // absent.
                Directory.CreateDirectory(Path.GetDirectoryName(dest));

                Console.WriteLine("Обновление " + Path.GetFileName(f));
                // The updater's own executable is never copied but is still deleted from staging.
                if (!f.ToLower().EndsWith("coreupdater.exe"))
                    File.Copy(@f, dest, true);
                File.Delete(f);

            }
            Console.WriteLine("Обновление выполнено. Скопировано файлов: " + counter.ToString());
        }
    }
}
