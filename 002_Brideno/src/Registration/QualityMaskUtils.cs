using System.Collections.Generic;
using System.IO;

namespace Brideno.Registration
{
    /// <summary>
    /// The masks the selector lists: "Нет узора" first, then those of PlanImagerMasks.ini beside the program.
    /// </summary>
    public static class QualityMaskUtils
    {
        public static QualityMask[] LoadList()
        {
            var list = new List<QualityMask>();
            list.Add(new QualityMask { Name = "Нет узора" });
            var pfile = RegPaths.App + "PlanImagerMasks.ini";
            if (File.Exists(pfile)) list.AddRange(QualityMask.ReadMasks(pfile));
            return list.ToArray();
        }
    }
}
