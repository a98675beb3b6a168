/*
 * Loads every .adp file in the adapters folder into an array. The static constructor creates that
 * folder before the class is first used, so Directory.GetFiles does not throw on a missing folder.
 */
using System.Collections.Generic;
using System.IO;

namespace Brideno.Registrators.Horiz;

public class HorizAdapters
{
    static HorizAdapters()
    {
        Directory.CreateDirectory(Path);
    }
    public static string Path => RegPaths.App + @"Adapters\";
    public static HorizAdapter[] GetAdapters()
    {
        var items = new List<HorizAdapter>();
        // Only *.adp files are listed: the extension HorizAdapter.Save writes.
        var files = Directory.GetFiles(Path, "*.adp");
        for (var i = 0; i < files.Length; i++)
            items.Add(XmlSerrializedObject.FromFile<HorizAdapter>(files[i]));
        return items.ToArray();
    }
}
