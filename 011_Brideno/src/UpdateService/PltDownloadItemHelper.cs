/*
 * Builds a PltDownloadItem from a planshet file. It loads the planshet, reads the device config
 * named by its PriborName from basePath's "Приборы" folder, and reports on both driver files that
 * config names under the "Планшеты" folder.
 */
namespace Brideno.UpdateService {
    public class PltDownloadItemHelper {
        public static PltDownloadItem CreateItem(string pltFile, string basePath) {
            var plt = Brideno.Registration.Planshet.FromFile(pltFile);
            var item = new PltDownloadItem();
            // Category is the name of the folder holding the file, so "...\Geo\a.plt" gives "Geo".
            item.Category = System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(plt.FileName));
            item.PlanshetName = plt.Name.ToUpper();
            var file = System.IO.Path.Combine(System.IO.Path.Combine(basePath, "Приборы"), plt.PriborName + ".xml");
            var pdir = System.IO.Path.Combine(basePath, "Планшеты");
            var config = Brideno.PriborConfig.FromFile(file);
            item.DeviceName = plt.PriborName.ToUpper();
            item.V3Driver = GetDriverStatus(System.IO.Path.Combine(pdir, config.V3DriverB));
            item.GektorDriver = GetDriverStatus(System.IO.Path.Combine(pdir, config.GektorDriver));
            return item;
        }
        /// <summary>
        /// An existing file gives its name, directly followed by the literal text, the last-write
        /// date in short form and a trailing space, all lowercased. A missing file gives an empty
        /// string.
        /// </summary>
        static string GetDriverStatus(string path) {
            string result = "";
            if (System.IO.File.Exists(path)) {
                result = System.IO.Path.GetFileName(path);
                var fi = new System.IO.FileInfo(path);
                result = result + "Драйвер обновлен " + fi.LastWriteTime.ToShortDateString() + " ";
            }
            else result = "";
            return result.ToLower();
        }
    }
}
