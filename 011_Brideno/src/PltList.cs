/*
 * Keeps one process-wide list of names, read line by line from "Plt.lst" in code page 1251, and
 * answers whether a file's name is on it. Load or CreateList must run first; until then PltExist
 * returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;

namespace Brideno
{
    public class PltList
    {
        public static bool PltListEnabled
        {
            get;
            set;
        }
        private static List<string> Items
        {
            get;
            set;
        }
        private static Encoding fileEncoding;
        static PltList()
        {
            Items = new List<string>();
            fileEncoding = Encoding.GetEncoding(1251);
        }
        public static void Load() => CreateList(RegPaths.PlanshPath);
        public static void CreateList(string path)
        {
            using (StreamReader sr = new StreamReader(path + "\\Plt.lst", fileEncoding))
            {
                string value;
                while ((value = sr.ReadLine()) != null)
                {
                    // Nothing clears Items, so a second load appends the lines again; the
                    // duplicates leave PltExist's answer unchanged.
                    PltList.Items.Add(value);
                }
            }
        }
        /// <summary>
        /// A planshet file is listed when "Plt.lst" holds its name, with or without extension.
        /// </summary>
        public static bool PltExist(string file)
        {
            // Entries are trimmed and compared ignoring case, so the line " Map1 " matches both
            // "D:\x\MAP1.plt" and "map1".
            return Items.Any(i => string.Equals(i.Trim(), Path.GetFileName(file), StringComparison.OrdinalIgnoreCase)
                || string.Equals(i.Trim(), Path.GetFileNameWithoutExtension(file), StringComparison.OrdinalIgnoreCase));
        }
    }
}
