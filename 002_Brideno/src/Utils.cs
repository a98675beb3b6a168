using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno
{
    /// <summary>
    /// Общие вспомогательные функции. Файловые (WriteExceptionLog) наследуются от FileUtils,
    /// строковые и xml-функции берутся из StringExtentions и ObjectExtensions.
    /// </summary>
    public partial class Utils : FileUtils
    {
        /// <summary>
        /// Записывает значение по ключу: заменяет имеющееся или добавляет новое.
        /// </summary>
        public static void Set<T>(IDictionary<string, T> dict, string key, T value)
        {
            dict[key] = value;
        }

        public static bool IsRussian => StringExtentions.IsRussian;
        public static bool IsAzer => StringExtentions.IsAzer;
        public static string Loc(string eng, string rus, string az = null) => StringExtentions.Loc(eng, rus, az);
        public static string GetDateString(bool forFileName) => StringExtentions.GetDateString(forFileName);
        public static string GetDateString(DateTime dt, bool forFileName) => StringExtentions.GetDateString(dt, forFileName);
        public static string NormalizeDecimal(string s) => StringExtentions.NormalizeDecimal(s);
        public static string NormDecimal(string s) => StringExtentions.NormalizeDecimal(s);
        public static string GetNumericString(int num, string штука, string штук, string штуки) => StringExtentions.GetNumericString(num, штука, штук, штуки);

        public static object CloneXml(object o) => ObjectExtensions.CloneXml(o);
        public static void SaveAsXml(object o, Stream s) => ObjectExtensions.SaveAsXml(o, s);
        public static void SaveAsXml(object o, string fileName) => ObjectExtensions.SaveAsXml(o, fileName);
        public static T LoadFromXml<T>(Stream s) => ObjectExtensions.LoadFromXml<T>(s);
        public static T LoadFromXml<T>(string fileName) => ObjectExtensions.LoadFromXml<T>(fileName);
        public static T TryLoadFromXml<T>(string fileName, bool createNewIfFail = false) => ObjectExtensions.TryLoadFromXml<T>(fileName, createNewIfFail);
        public static string ComputeHash(string fileName) => ObjectExtensions.ComputeHash(fileName);
        public static string ComputeHash(byte[] data) => ObjectExtensions.ComputeHash(data);

        /// <summary>
        /// Полный путь не длиннее MAX_PATH (259 символов): укорачивается имя файла, папка и
        /// расширение остаются.
        /// </summary>
        public static string LimitFileNameLen(string fileName)
        {
            const int maxLen = 259;
            if (fileName == null || fileName.Length <= maxLen)
                return fileName;
            string ext = Path.GetExtension(fileName);
            string dir = fileName.Substring(0, fileName.Length - Path.GetFileName(fileName).Length);
            string name = Path.GetFileNameWithoutExtension(fileName);
            int keep = Math.Max(1, maxLen - dir.Length - ext.Length);
            return dir + name.Substring(0, Math.Min(keep, name.Length)) + ext;
        }

        /// <summary>
        /// Число десятичное или шестнадцатеричное с префиксом 0x.
        /// </summary>
        public static bool TryParseDecHexInt32(string s, out int value)
        {
            value = 0;
            if (s == null)
                return false;
            s = s.Trim();
            if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return int.TryParse(s.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        public static bool ArrayCompare(byte[] a, byte[] b)
        {
            if (a == null || b == null || a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }

        /// <summary>
        /// Текст ошибки со всеми вложенными исключениями.
        /// </summary>
        public static string getErr(Exception ex)
        {
            string res = ex.Message;
            for (Exception e = ex.InnerException; e != null; e = e.InnerException)
                res += " -> " + e.Message;
            return res;
        }

        public static bool IsWindows10()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 10;
        }

        /// <summary>
        /// Дата прибора (UTC) в часовом поясе компьютера.
        /// </summary>
        public static DateTime Date2ComputerDate(DateTime date)
        {
            return DateTime.SpecifyKind(date, DateTimeKind.Utc).ToLocalTime();
        }

        /// <summary>
        /// Свободное место (МБ) на диске с данными регистрации; 0 при ошибке.
        /// </summary>
        public static decimal GetFreeSpaceMb()
        {
            try
            {
                string drive = Path.GetPathRoot(Path.GetFullPath(RegPaths.RegistrationDataPath));
                foreach (DriveInfo d in DriveInfo.GetDrives())
                {
                    if (d.IsReady && string.Equals(d.Name.TrimEnd('\\', '/'), drive.TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase))
                        return d.AvailableFreeSpace / (decimal)Math.Pow(1024, 2);
                }
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Удаляет резервные копии интервалов (папка RegPaths.BackUpIntervalsPath); ошибки
        /// пропускаются, как в BackUpWorker.ClearBackUpFolders.
        /// </summary>
        public static void ClearBackUpIntervals()
        {
            try
            {
                if (!Directory.Exists(RegPaths.BackUpIntervalsPath))
                    return;
                foreach (var d in Directory.GetDirectories(RegPaths.BackUpIntervalsPath))
                    Directory.Delete(d, true);
                foreach (var f in Directory.GetFiles(RegPaths.BackUpIntervalsPath))
                    File.Delete(f);
            }
            catch { }
        }

        /// <summary>
        /// Записывает путь к программе в реестр пользователя (Software\имя программы, ExePath).
        /// </summary>
        public static void SetExePathToRegistry()
        {
            try
            {
                string name = Path.GetFileNameWithoutExtension(RegPaths.ExecutablePath);
                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\" + name, "ExePath", RegPaths.ExecutablePath);
            }
            catch
            {
            }
        }
        public static void ActivateWindow(Form form) => UIUtils.ActivateWindow(form);
        public static void CopyFileProgress(string from, string to) => UIUtils.CopyFileProgress(from, to);
        public static void ShowNotFocused(Form f) => UIUtils.ShowNotFocused(f);
        public static void SetScaelFactor(IntPtr handle) => UIUtils.SetScaelFactor(handle);
        public static void ApplyScaleToColumns(ListView listView) => UIUtils.ApplyScaleToColumns(listView);
        public static void SaveValue(NumericUpDown control, string key) => UIUtils.SaveValue(control, key);
        public static void LoadValue(NumericUpDown control, string key) => UIUtils.LoadValue(control, key);

        public static void CopyGDTToClipboard(List<string> list) => GlobalUI.UI.CopyGDTToClipboard(list);

        /// <summary>
        /// Reads back what CopyGDTToClipboard wrote. Returns null when the format is absent or when
        /// no lines other than the "\0" terminator are found, so callers never receive an empty
        /// list.
        /// </summary>
        public static List<string> GetGDTFromClipboard()
        {
            System.Windows.Forms.DataFormats.Format format = System.Windows.Forms.DataFormats.GetFormat("WINLOG");
            if (System.Windows.Forms.Clipboard.ContainsData(format.Name))
            {
                List<string> list = new List<string>();
                // The cast assumes the clipboard data was stored as a MemoryStream, as
                // CopyGDTToClipboard does. Any other object stored under "WINLOG" makes this cast
                // throw.
                StreamReader reader = new System.IO.StreamReader((System.IO.MemoryStream)System.Windows.Forms.Clipboard.GetData(format.Name), System.Text.Encoding.GetEncoding(1251));

                while (!reader.EndOfStream)
                {
                    string gdt = reader.ReadLine();
                    // Skips only a line consisting exactly of "\0". Blank lines in the copied data
                    // are kept.
                    if (gdt != "\0")
                    {
                        list.Add(gdt);
                    }
                }
                if (list.Count > 0)
                {
                    return list;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        public static void Unzip(string zipFile, string dest) => Standard.Export.Unzip(zipFile, dest);

        /// <summary>
        /// Unpacks into the cache folder, then copies the unpacked files into the working folder.
        /// </summary>
        public static void Unzip(string zipFile, string cachePath, string workingPath)
        {
            Standard.Export.Unzip(zipFile, cachePath);
            foreach (string file in System.IO.Directory.GetFiles(cachePath, "*", System.IO.SearchOption.AllDirectories))
            {
                string dest = System.IO.Path.Combine(workingPath, file.Substring(cachePath.Length).TrimStart('\\', '/'));
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(dest));
                System.IO.File.Copy(file, dest, true);
            }
        }

    }
}
