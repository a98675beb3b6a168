/*
 * Data types for listing and searching planshet downloads. PltDownloadItemHelper reads a planshet
 * file, loads its device config from basePath\CFG and looks up the named drivers under
 * basePath\DRV. From these it builds a PltDownloadItem whose text fields MatchSearch filters on.
 * PltCategoryAndName pairs a category with a name, and the web update checker also posts it for
 * settings lookups. PlanshetList wraps a list of strings as an XmlSerrializedObject, with empty
 * filter, folder and caption strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Brideno.UpdateService
{
    public class PlanshetList : XmlSerrializedObject
    {
        public List<string> List { get; set; }

        public override string FileFilter => "";

        public override string DefaultDir => "";

        public override XmlSerrializedObject CreateNew()
        {
            return new PlanshetList();
        }

        public override string EditorCaption => "";
    }

    public class PltCategoryAndName
    {
        public PltCategoryAndName()
        {

        }

        public PltCategoryAndName(string category, string name)
        {
            Category = category;
            Name = name;
        }

        public string Category { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Joins with Path.Combine, so ("A", "B") gives A\B on Windows, and a rooted Name replaces
        /// Category entirely.
        /// </summary>
        public override string ToString()
        {
            return System.IO.Path.Combine(Category, Name);
        }
    }

    public class PltDownloadItem
    {
        /// <summary>
        /// A null, empty or all-space query matches every item. Otherwise the trimmed, lowercased
        /// query must be a substring of the planshet name, the device name or either driver text.
        /// Category is not searched.
        /// </summary>
        public bool MatchSearch(string s)
        {
            if (s == null || s.Trim().Length == 0)
                return true;
            s = s.Trim().ToLower();
            return PlanshetName.ToLower().Contains(s) || V3Driver.ToLower().Contains(s) ||
                GektorDriver.ToLower().Contains(s) || DeviceName.ToLower().Contains(s);
        }

        public string Category { get; set; }

        public string PlanshetName { get; set; }

        public string DeviceName { get; set; }

        public string V3Driver { get; set; }

        public string GektorDriver { get; set; }

        public override string ToString()
        {
            return PlanshetName;
        }
    }

    public class PltDownloadItemHelper
    {
        public static PltDownloadItem CreateItem(string pltFile, string basePath)
        {
            PltDownloadItem item = new PltDownloadItem();

            Registration.Planshet plt = Registration.Planshet.FromFile(pltFile);
            // Category is the name of the folder that holds the planshet file, so a file in
            // ...\Gamma\x.plt gives Gamma.
            item.Category = System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(plt.FileName));
            item.PlanshetName = plt.Name.ToUpper();
            // The config file is named after the device, so a PriborName of Abc is read from
            // basePath\CFG\Abc.pcfg.
            string cfg_file = System.IO.Path.Combine(System.IO.Path.Combine(basePath, "CFG"), plt.PriborName + ".pcfg");
            item.DeviceName = plt.PriborName.ToUpper();
            string drv_base = System.IO.Path.Combine(basePath, "DRV");
            var priborCfg = PriborConfig.FromFile(cfg_file);
            item.V3Driver = GetDrvText(System.IO.Path.Combine(drv_base, priborCfg.V3DriverB));
            item.GektorDriver = GetDrvText(System.IO.Path.Combine(drv_base, priborCfg.GektorDriver));
            return item;
        }

        /// <summary>
        /// Returns the lowercased file name followed by its last write date in the current
        /// culture's short format. A missing file gives an empty string, so driver fields are never
        /// null and MatchSearch can lowercase them.
        /// </summary>
        private static string GetDrvText(string file)
        {
            string V3Driver = "";
            if (System.IO.File.Exists(file))
            {
                V3Driver = System.IO.Path.GetFileName(file);
                System.IO.FileInfo fi = new System.IO.FileInfo(file);
                V3Driver = V3Driver + " (" + fi.LastWriteTime.ToShortDateString() + ")";
            }
            return V3Driver.ToLower();
        }
    }
}
