using System.IO;
using Brideno;

namespace Registration3
{
    /// <summary>
    /// The planshets' calibrations kept on the main unit's computer: its shared folder is
    /// Reg3Config.SynchroMapDir (where Main_Form's calibration import opens).
    /// </summary>
    public static class PlanshetConfigs
    {
        /// <summary>
        /// Copies each calibration file (*.clb) of the main unit's folder into this computer's
        /// calibrations folder where it is missing there or older. Returns the number copied; no
        /// folder set (or none there) copies nothing.
        /// </summary>
        public static int UpdateFromComputerMainUnitToCalib()
        {
            string mainUnit = Reg3Config.Instance.SynchroMapDir;
            if (string.IsNullOrEmpty(mainUnit) || !Directory.Exists(mainUnit))
                return 0;

            Directory.CreateDirectory(RegPaths.CalibrationsPath);
            int copied = 0;
            foreach (string file in Directory.GetFiles(mainUnit, "*.clb"))
            {
                string target = Path.Combine(RegPaths.CalibrationsPath, Path.GetFileName(file));
                if (File.Exists(target) && File.GetLastWriteTimeUtc(target) >= File.GetLastWriteTimeUtc(file))
                    continue;
                File.Copy(file, target, true);
                copied++;
            }
            return copied;
        }
    }
}
