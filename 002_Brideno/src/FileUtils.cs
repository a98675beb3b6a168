using System.IO;
using System.Text;
using System;

namespace Brideno
{
    /// <summary>
    /// Сохраняет инф. об эксепшене и другие (лог-)файлы в подготовленном к чтению и записи месте
    /// </summary>
    public abstract class FileUtils
    {
        /// <summary>
        /// Recovers a damaged raw-data (.rd) file: its frames are read in order up to the first one
        /// that does not read whole, and written to "name_recovered.rd" beside it.
        /// </summary>
        public static async System.Threading.Tasks.Task RecoverRD()
        {
            string file = await GlobalUI.UI.OpenFileAsync("RD", "RD|*.rd", RegPaths.RawDataPath);
            if (file == null)
                return;
            string dest = Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file) + "_recovered.rd");
            int count = 0;
            using (FileStream src = File.OpenRead(file))
            using (FileStream dst = File.Create(dest))
            {
                try
                {
                    while (src.Position < src.Length)
                    {
                        RegData data = RegData.Deserialize(src);
                        data.Serrialize(dst);
                        count++;
                    }
                }
                catch (Exception ex)
                {
                    WriteExceptionLog(ex, "RecoverRD");
                }
            }
            await GlobalUI.UI.ShowMessageBoxAsync(count + " -> " + dest, "RD");
        }

        /// <summary>
        /// Сохраняет инф. об эксепшене в папке-логе
        /// </summary>
        public static void WriteExceptionLog(Exception ex, string actionName)
        {
            // Errors are swallowed, so writing the log never throws to the caller.
            try
            {
                StringBuilder sb = new StringBuilder();
                string fileName;

                string path = RegPaths.App + @"Log\";
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                string actionInfo = "";
                if (actionName != null && actionName.Length > 0)
                {
                    actionInfo = " ---{ " + actionName + " }---";
                    sb.AppendLine(actionName);
                }
                // The action name is part of the file name, so it has to contain only characters
                // that are valid in a file name.
                fileName = path + "eNumerator " + StringExtentions.GetDateString(true) + actionInfo + ".log";
                // Each exception in the inner chain is written, outermost first.
                while (ex != null)
                {
                    sb.AppendLine(ex.GetType().ToString());
                    sb.AppendLine(ex.ToString());
                    sb.AppendLine();
                    ex = ex.InnerException;
                }
                using (StreamWriter sw = new StreamWriter(fileName))
                    sw.Write(sb.ToString());
            }
            catch { }
        }

        /// <summary>
        /// Tries the name as given first, then adds a counter in parentheses before the extension:
        /// "a.txt", then "a(1).txt", "a(2).txt", until the name is free.
        /// </summary>
        /// <summary>
        /// MD5 of the file's bytes as hex text; equal files give equal text.
        /// </summary>
        public static string ComputeHash(string fileName)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            using (var f = File.OpenRead(fileName))
                return BitConverter.ToString(md5.ComputeHash(f));
        }

        /// <summary>
        /// Copies the file, showing the copy progress for files larger than 1 MB.
        /// </summary>
        public static void CopyFileProgress(string from, string to) => Registration.QualityMaskExtentions.CopyFileProgress(from, to);

        public static System.Threading.Tasks.Task CopyFileProgressAsync(string from, string to) => System.Threading.Tasks.Task.Run(() => CopyFileProgress(from, to));

        public static string GetUniqueFileName(string fileName)
        {
            string newName = fileName;
            int nameCounter = 1;
            string dirName = Path.GetDirectoryName(newName) + @"\";
            string namePart = Path.GetFileNameWithoutExtension(newName);
            string extensionPart = Path.GetExtension(newName);
            while (File.Exists(newName))
            {
                newName = dirName + namePart + "(" + nameCounter++ + ")" + extensionPart;
            }
            return newName;
        }
    }
}
