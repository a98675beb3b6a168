/*
 * Exports a list of recorded intervals to a folder in the formats selected by LasWritingParams,
 * under a progress window. The steps run in this order: an optional Excel or text report, a
 * tool-usage workbook, then one pass per interval that writes LAS and optional LIS, GDT, Excel,
 * WPI, TAP and ARMG output. Optional acoustics compression runs after the pass, and Onix
 * conversion of the written LAS files runs last. Failures in some optional steps are logged and
 * added to a returned error text instead of stopping the export. The TAP and ARMG outputs come
 * from native converters in Convert.dll.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Brideno.Controls.Registration;
using Brideno.Registration;

namespace Brideno
{
    public static class LasWritingParamsExtentions
    {
        /// <summary>
        /// Native entry points in Convert.dll. Each receives only a target file name, and is called
        /// after the interval's curves have been written to the GDT folder.
        /// </summary>
        [DllImport("Convert.dll")]
        private static extern string GDTtoWPI(string filename);

        [DllImport("Convert.dll")]
        public static extern void GDTtoTAP(string filename);

        [DllImport("Convert.dll")]
        private static extern void GDTtoARMG(string filename);

        /// <summary>
        /// Builds the file stem from the one-based number and the name produced by the configured
        /// mask. For example, num 3 with a mask result of "Well5" gives "03_Well5", and a blank
        /// mask result gives just "03"; the stem is then passed through NormalizeFileName.
        /// </summary>
        private static string GetIntevalName(int num, IntervalInfo info)
        {
            var nameStr = FileNameFormatter.GetName(info, Reg3Config.Instance.KipFileNameMask);
            var s = num.ToString("00");
            if (nameStr.Trim().Length > 0)
            {
                s += "_" + nameStr;
            }
            s = s.NormalizeFileName();
            return s;
        }

        /// <summary>
        /// Collects the distinct tool names across all intervals and writes ToolRuning.xlsx
        /// covering the earliest start to the latest end.
        /// </summary>
        public static void SaveToolRuning(List<RecordInterval> intervals, string path)
        {
            var tools = new List<string>();
            foreach (var optZone in intervals)
            {
                var toolNames = optZone.IntervalInfo.Planshet.GetVariblePribors().ToList();
                // An interval with no variable tools still counts its main tool, so every interval
                // contributes at least one name.
                if (toolNames.Count == 0)
                {
                    toolNames.Add(optZone.IntervalInfo.Planshet.PriborName);
                }
                foreach (var tn in toolNames)
                {
                    // Names are compared in upper case, so "abc" and "ABC" give a single entry.
                    if (!tools.Contains(tn.ToUpper()))
                    {
                        tools.Add(tn.ToUpper());
                    }
                }
            }

            var fileName = Path.Combine(path, "ToolRuning.xlsx");
            // Min and Max throw on an empty list; the report runs from the first start to the
            // last end.
            var start = intervals.Min(i => i.IntervalInfo.StartDateTime);
            var end = intervals.Max(i => i.IntervalInfo.EndDateTime);
            ToolRuningHours.MakeExcelReport(fileName, start, end, tools);
        }

        /// <summary>
        /// Returns the text of the errors that were collected; an empty string means none were
        /// recorded. Some failures are not caught, such as file copy errors, LAS writing and the
        /// TAP and ARMG converters, and those propagate to the caller after the progress window
        /// closes.
        /// </summary>
        public static string CreateFiles(this List<RecordInterval> intervals, string p, LasWritingParams prms)
        {
            // The returned flag decides whether the finally block below closes the window.
            var cancel = Progress.Show(StringExtentions.Loc("Creating file", "Создание файлов", "Faylların yaradılması"), false, false); ;

            List<string> lasFiles = new List<string>();
            var errorLog = "";
            try
            {
                if (prms.MakeExcelReport)
                {
                    Progress.SetCaption(StringExtentions.Loc("Creating Excel table", "Создание Excel справки", "Excel arayışın yaradılması"), true);
                    try
                    {
                        var template = prms.ExcelTemplate;
                        var filename = RegPaths.App + "OneGisGoals.xml";
                        if (File.Exists(filename))
                        {
                            var goals = XmlSerrializedObject.FromFile<GisGoals>(filename);
                            // The loop does not stop at a match, so when several goals match the
                            // well's goal, the last one with a non-empty Report supplies the
                            // template.
                            foreach (var g in goals.Collection)
                            {
                                // The report is built from the first interval's well, so an empty
                                // list throws here when the Excel report is requested.
                                if (g.Name == intervals[0].IntervalInfo.Well.GisGoal && g.Report.Length > 0)
                                {
                                    template = g.Report;
                                }
                            }
                        }
                        intervals[0].IntervalInfo.Well.MakeExcelReport(template, Path.Combine(p, "report"), intervals.ToArray());
                    }
                    catch (Exception e)
                    {
                        // When the Excel report fails, a plain-text report is written instead and
                        // the exception is saved to ExcelError.log.
                        intervals[0].IntervalInfo.Well.MakeTextReport(Path.Combine(p, "report.txt"), intervals.ToArray());
                        Logger.LogError(e, "MakeExcelReport");
                        File.WriteAllText(Path.Combine(p, "ExcelError.log"), e.ToString());
                    }
                }

                try
                {
                    // The tool report's failure is recorded in the error text and the export
                    // continues.
                    SaveToolRuning(intervals, p);
                }
                catch (Exception tre)
                {
                    Logger.LogError(tre, "Ошибка при формировании отчета о наработке");
                    errorLog += "Ошибка при формировании отчета о наработке:\r\n" + tre.Message + "\r\n\n";
                }


                #region Выгружаем LAS файлы


                Progress.SetCaption(StringExtentions.Loc("Creating LAS files", "Создание LAS файлов", "LAS faylların yaradılması"));

                for (int n = 0; n < intervals.Count; n++)
                {
                    // Progress is reported before each interval, so the bar shows n of Count for
                    // the interval now being written.
                    Progress.SetGlobalValue(n, intervals.Count);

                    var oz = intervals[n];
                    if (prms.CopySourceData)
                    {
                        // File.Copy overwrites a file that already exists in p.
                        File.Copy(oz.IntervalInfo.FileName, Path.Combine(p, Path.GetFileName(oz.IntervalInfo.FileName)), true);
                    }
                    if (prms.CopySourceDataRD)
                    {
                        // The companion file has the same base name with a .rd extension and is
                        // copied only if it exists.
                        string rdFile = Path.Combine(Path.GetDirectoryName(oz.IntervalInfo.FileName), Path.GetFileNameWithoutExtension(oz.IntervalInfo.FileName) + ".rd");
                        if (File.Exists(rdFile))
                        {
                            File.Copy(rdFile, Path.Combine(p, Path.GetFileName(rdFile)), true);
                        }
                    }

                    if (oz.Session == null)
                    {
                        // An interval without a loaded session is reopened from its source file.
                        // Only the local variable is replaced; the list still holds the original
                        // object.
                        oz = new RecordInterval(oz.IntervalInfo.FileName, false);
                    }

                    // Cancellation returns early with the errors gathered so far; the finally
                    // still closes progress, but Onix conversion is skipped.
                    if (Progress.Canceling) return errorLog;
                    var intervalName = GetIntevalName(n + 1, oz.IntervalInfo);

                    var lasFileName = Path.Combine(p, intervalName + ".las");
                    lasFileName = lasFileName.LimitFileNameLen();

                    oz.SaveToLas(lasFileName, prms.ShowLasParams, prms);
                    lasFiles.Add(lasFileName);

                    if (oz.IntervalInfo.Planshet.Acoustics.Count > 0)
                    {
                        // The acoustics folder uses the zero-based index, unlike the one-based
                        // file names. For example, the first interval writes its LAS as "01..."
                        // but its acoustics to "0_acoustics".
                        string fld = string.Format("{0}{1}{2}_acoustics{3}", p, Path.DirectorySeparatorChar, n, Path.DirectorySeparatorChar);
                        if (!Directory.Exists(fld))
                        {
                            Directory.CreateDirectory(fld);
                        }
                        oz.SaveAcoustics(fld, prms.RepeataValues);
                    }

                    if (prms.MakeLIS)
                    {
                        oz.SaveToLis(Path.Combine(p, intervalName + ".lis"), prms.RepeataValues);
                    }

                    if (prms.MakeGDT)
                    {
                        var fld = Path.Combine(p, "GDT");
                        Directory.CreateDirectory(fld);
                        // Each interval gets its own numbered subfolder, GDT/1, GDT/2 and so on,
                        // so curves from different intervals do not overwrite each other.
                        var fld2 = Path.Combine(fld, (n + 1).ToString());
                        Directory.CreateDirectory(fld2);
                        oz.Session.SaveCurvesToGdt(oz.IntervalInfo.Diapason, oz.IntervalInfo.Planshet.Curves.ToArray(), oz.IntervalInfo, fld2);
                    }

                    if (prms.MakeDataExcel)
                    {
                        string fileName = Path.Combine(p, intervalName + ".xls");
                        oz.SaveToDataExcel(fileName, prms.ShowLasParams, prms);
                    }


                    if (prms.MakeARMG || prms.MakeTAP || prms.MakeWPI)
                    {
                        var gdtPath = Path.Combine(p, "GDT");
                        if (!Directory.Exists(gdtPath))
                        {
                            Directory.CreateDirectory(gdtPath);
                        }
                        // These GDT files go straight into the shared GDT folder and are placed on
                        // the clipboard before the WPI, TAP and ARMG steps that follow.
                        var gdtFiles = oz.Session.SaveCurvesToGdt(oz.IntervalInfo.Diapason, oz.IntervalInfo.Planshet.Curves.ToArray(), gdtPath, true);
                        GlobalUI.UI.CopyGDTToClipboard(gdtFiles.ToList());

                        if (prms.MakeWPI)
                        {
                            try
                            {
                                // A WPI failure is logged with the source file name, and the
                                // export goes on with the next step.
                                oz.SaveToWPI(Path.Combine(p, intervalName + ".WPI"));
                            }
                            catch (Exception wpiE)
                            {
                                Logger.LogError(wpiE, "Ошибка при конвертировании в WPI файла");
                                errorLog += "Ошибка при конвертировании в WPI файла " + oz.IntervalInfo.FileName + "\r\n" + wpiE.Message + "\r\n\n";
                            }
                        }

                        if (prms.MakeTAP)
                        {
                            GDTtoTAP(Path.Combine(p, intervalName + ".TAP"));
                        }

                        if (prms.MakeARMG)
                        {
                            GDTtoARMG(Path.Combine(p, intervalName + ".k00"));
                        }
                    }

                    if (oz.IntervalInfo.OtherFormatFiles != null)
                    {
                        foreach (var f in oz.IntervalInfo.OtherFormatFiles.Where(f => File.Exists(f)))
                        {
                            File.Copy(f, Path.Combine(p, Path.GetFileName(f)), true);
                        }
                    }
                }

                if (prms.CompressAcoustic)
                {
                    try
                    {
                        // Compression runs once over the whole output folder after all intervals
                        // are written, so it covers every GDT file the export produced.
                        ACompress.CompressPath(p, true, true, ".gdt");
                    }
                    catch (Exception e)
                    {
                        Logger.LogError(e, "Ошибка при сжатии акустики");
                        errorLog += "Ошибка при сжатии акустики:\r\n" + e.Message;
                    }
                }
                #endregion


            }
            finally
            {
                if (cancel) Progress.Close();
            }


            try
            {
                // The first LAS file is converted with first set to true and every later one with
                // false. Any exception ends the conversion silently and is not added to the error
                // text.
                bool first = true;
                if (prms.MakeOnix)
                {
                    foreach (var lasFileName in lasFiles)
                    {
                        Onix.ConvertLasToOnix(lasFileName, first);

                        first = false;
                    }
                }
            }
            catch
            {
            }
            return errorLog;
        }
    }
}
