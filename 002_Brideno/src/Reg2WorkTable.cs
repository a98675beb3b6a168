/*
 * Finds the configuration files for a registrator and the current work table path, reading both
 * through INIData.
 */
using System.Collections.Generic;
using System.IO;

namespace Brideno
{
    public class Reg2WorkTable
    {
        public static List<string> GetCFGFiles(string drvPath, string registratorName)
        {
            List<string> list = new List<string>();
            if (!Directory.Exists(drvPath))
            {
                return list;
            }
            // "Vulcan3" is looked up under the key "v3".
            if (registratorName == "Vulcan3")
            {
                registratorName = "v3";
            }
            foreach (string text in Directory.GetFiles(drvPath))
            {
                string fileName = Path.GetFileName(text);
                string extension = Path.GetExtension(text);
                // Only extensionless files with a non-empty value for the registrator key are
                // listed, and only by file name.
                if (extension.Length < 1 && new INIData(text).GetValue(registratorName).Length > 0)
                {
                    list.Add(fileName);
                }
            }
            return list;
        }

        public static string GetCurentWorkTable()
        {
            string result = null;
            try
            {
                // GetTempPath ends with a separator, so panel.ini sits directly in the temp
                // folder; a missing file or any error yields null.
                string path = Path.GetTempPath() + "panel.ini";
                if (File.Exists(path))
                {
                    INIData iNIData = new INIData(path);
                    result = iNIData.GetValue("TablePath");
                }
            }
            catch 
            {
            }
            return result;
        }
    }
}
