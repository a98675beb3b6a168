/*
 * Writes each recorded interval to a LAS file. It then either copies the interval's other-format
 * files or writes a LIS file. The batch MakeData loops over the interval files and calls the
 * per-interval MakeData with a 1-based number. Any exception from one interval goes into
 * ErrorReport, so the rest still run. The per-interval step renames tension curves, drops some
 * curves from LAS, and builds a shared base file name. It also changes the loaded planshet's
 * curves in memory before saving.
 */
using Brideno.Registration;
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Brideno.Standard.KIP
{
    /// <summary>
    /// Exports each recorded interval as a LAS file, plus a LIS file or copied side files, using
    /// the mnemonics set by SetQUAREVANSettings.
    /// </summary>
    public class SendToKIP_QUAREVAN : SendToKIP_Base
    {
        /// <summary>
        /// Writes four values to the shared Reg3Config instance and saves it, so the change
        /// persists for later exports and for any other code that reads these settings.
        /// </summary>
        public static void SetQUAREVANSettings()
        {
            Reg3Config.Instance.LasMarkMnemonic = "MARK";
            Reg3Config.Instance.LasSpeedMnemonic = "SPEE";
            Reg3Config.Instance.LasToolNameMnemonic = "IPRB";
            Reg3Config.Instance.CorrectStartStopInLas = true;
            Reg3Config.Save();
        }

        /// <summary>
        /// ErrorReport is set in finally, so it is assigned even when the loop throws. It is an
        /// empty string when every interval succeeds. Progress.Close runs only if Show returned
        /// true.
        /// </summary>
        public override void MakeData(string basePath, string outputPath, List<string> intervals)
        {
            StringBuilder sb = new StringBuilder();
            bool windowShow = Progress.Show("Создание файлов", false, false);
            try
            {
                for (int i = 0; i < intervals.Count; i++)
                {
                    // Reports progress before each interval: with 3 intervals it shows 0, 1 and 2
                    // out of 3.
                    Progress.SetGlobalValue(i, intervals.Count);
                    try
                    {
                        // Numbers start at 1, so the first interval gets the D001 prefix.
                        MakeData(i + 1, basePath, outputPath, intervals[i]);
                    }
                    catch (Exception e)
                    {
                        // Each failure is recorded as the interval's file name without extension,
                        // then the exception message and a blank line.
                        sb.AppendLine(Path.GetFileNameWithoutExtension(intervals[i]));
                        sb.AppendLine(e.Message);
                        sb.AppendLine();
                    }
                }
            }
            finally
            {
                if (windowShow) Progress.Close();
                ErrorReport = sb.ToString();
            }
        }

        public void MakeData(int num, string basePath, string outputPath, string intervalFile)
        {
            Directory.CreateDirectory(outputPath);
            // загрузили интервал
            RecordInterval interval = new RecordInterval(intervalFile, false, false);
            Progress.SetInfoText(interval.IntervalInfo.AsmItemsNames);
            IntervalInfo info = interval.IntervalInfo;

            string object_ = info.Planshet.PriborName;
            // The asm item names, with all spaces removed, replace the device name whenever they
            // are non-empty.
            if (info.AsmItemsNames.Length > 0)
            {
                object_ = info.AsmItemsNames.Replace(" ", "");
            }

            // Names longer than 40 characters keep their first 40 and gain "__". A 50-character
            // name becomes 42 characters.
            if (object_.Length > 40)
            {
                object_ = object_.Substring(0, 40) + "__";
            }

            string data = info.StartDateTime.ToString("yyyy_MM_dd");
            string outPath = outputPath;
            Directory.CreateDirectory(outPath);
            string dataType = info.RegistredByTime ? "T" : "D";
            // For interval 3 recorded by depth, the name starts "D003_D", then two spaces and the
            // date in brackets, then the object and the direction in brackets.
            string fileName = string.Format("D{0:000}_{1}  [{2}] {3} [{4}]", num, dataType, data, object_, info.Direction);

            string lasFile = Path.Combine(outPath, fileName + ".las");
            // These edits change the loaded planshet's curves. Tension curves are renamed to RTEN
            // with unit T, and curves whose name contains "Прием" are excluded from LAS output.
            foreach (var cur in info.Planshet.LineCurves)
            {
                if (cur.Mnemonic == "Натяжение" || cur.Mnemonic == "Натяжение общ")
                {
                    cur.Mnemonic = "RTEN";
                    cur.Unit = "T";
                }
                if (cur.Name.Contains("Прием"))
                {
                    cur.SaveCurveToLas = false;
                }
            }

            // Runs after the renaming, so a new RTEN curve with expression k_tense is added only
            // when no tension curve existed.
            var tenseCur = info.Planshet.LineCurves.FirstOrDefault(lc => lc.Mnemonic == "RTEN");
            if (tenseCur == null)
            {
                info.Planshet.Curves.Add(new LineCurve { Name = "Натяжение", Mnemonic = "RTEN", Unit = "T", Expression = "k_tense" });
            }

            info.SetSofwareVersion(RegPaths.GetSofwareVersion());
            // Only curves flagged SaveCurveToLas are written, so the "Прием" curves are left out.
            var allCurves = info.Planshet.LineCurves.Where(lc => lc.SaveCurveToLas).ToArray();
            interval.Session.SaveCurvesToLAS(info.Diapason, allCurves, lasFile, false, info, info.Planshet.LasWritingParams);

            bool hasAk = (info.Planshet.Acoustics.Count > 0) || (info.Planshet.Spectrs.Count > 0);
            // A LIS file is written only when the planshet has acoustics or spectra and there are
            // no other-format files; otherwise the copied files take its place.
            bool hasAK_SK = info.OtherFormatFiles.Count > 0;

            foreach (string of in info.OtherFormatFiles)
            {
                string file = of;

                // A path that does not exist as stored is resolved against basePath. If that path
                // is missing too, the file is skipped without an error.
                if (!File.Exists(file))
                {
                    file = GetRelativeFileName(basePath, file);
                }

                if (File.Exists(file))
                {
                    // Copies the file under the shared base name with its own extension,
                    // overwriting any earlier copy.
                    File.Copy(file, Path.Combine(outPath, fileName + Path.GetExtension(file)), true);
                }
            }

            if (hasAk && !hasAK_SK)
            {
                string ddm = Path.Combine(outPath, fileName + ".lis");
                List<Curve> allDump = new List<Curve>();
                // Non-line curves always go into the LIS file, while line curves go in only if
                // flagged SaveCurveToLas.
                foreach (var item in info.Planshet.Curves)
                {
                    if (item is LineCurve)
                    {
                        if ((item as LineCurve).SaveCurveToLas)
                        {
                            allDump.Add(item);
                        }
                    }
                    else
                    {
                        allDump.Add(item);
                    }
                }
                interval.Session.SaveCurvesToLIS(info.Diapason, allDump.ToArray(), ddm, info);
            }
        }
    }
}
