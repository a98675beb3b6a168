/*
 * Writes a report of a well's recorded intervals, either as a plain text file or as a filled-in
 * spreadsheet template. MakeTextReport puts three lines from the WellInfo, a column heading and
 * one numbered line per interval into a StringBuilder, then writes it to fileName. MakeExcelReport
 * finds a template and fills header cells from the first interval. It then fills one row per
 * interval, using cell names from a ReportParam looked up by template name. Its StringBuilder is a
 * log of the template lookup: it is returned on success and put into the exception on failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brideno.Registration.KIP;
using System.Text;
using Brideno.Registration;
using Brideno.Office;

namespace Brideno
{
    public static class WellInfoExtentions
    {
        /// <summary>
        /// Only the three header lines read wi; all other text comes from the intervals. An empty
        /// array gives the header and column heading only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void MakeTextReport(this WellInfo wi, string fileName, RecordInterval[] intervals)
        {
            
            try
            {
                StringBuilder sb = new StringBuilder();

                int counter;
                string format;

                sb.AppendLine("Скважина: " + wi.Well);
                sb.AppendLine("Куст: " + wi.Kust);
                sb.AppendLine("Месторождение: " + wi.Mest);
                sb.AppendLine("");

                // The ten placeholders end in "\r\n", so each AppendFormat ends its own line. The
                // AppendLine after the heading adds one blank line.
                format = "{0}-{1} {2} {3} {4} {5} {6} {7} {8} {9}\r\n";
                sb.AppendFormat(format, "Кровля", "Подошва", "Направление", "Шаг", "Дата", "Время", "Скорость", "Прибор", "Номер", "Описание");
                sb.AppendLine("");

                counter = 0;
                while (counter < intervals.Length)
                {
                    IntervalInfo i = intervals[counter].IntervalInfo;
                    // The counter is incremented before the line is written, so the numbering
                    // starts at 1 and the prefix reads "1).", "2)." and so on.
                    counter++;

                    sb.AppendFormat(counter + ")." + format,
                        (i.Diapason.Up / 100M).ToString("0.##"),
                        (i.Diapason.Down / 100M).ToString("0.##"),
                        i.DirectionStr,
                        (i.Step / 100M).ToString("0.##"),
                        i.StartDateTime.ToShortDateString(),
                        i.StartDateTime.ToShortTimeString() + "-" + i.EndDateTime.ToShortTimeString(),
                        i.AvgSpeed.ToString("0.##"),
                        i.Planshet.PriborName,
                        i.Planshet.PriborNumber.ToNumsString(),
                        i.Well.Description);
                }

                // StreamWriter(string) overwrites any existing file at fileName.
                using (StreamWriter writer = new StreamWriter(fileName))
                {
                    writer.Write(sb.ToString());
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }


        /// <summary>
        /// Returns the log text. fileName is given without an extension, because the template's
        /// extension is added to it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string MakeExcelReport(this WellInfo wi, string template, string fileName, RecordInterval[] intervals)
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                ReportParam param = ReportParams.GetParams().GetParam(template);

                ExcelProvider excel;
                RecordInterval interval; 

                // Tries "<template>.xlsx", then "<template>.xls", then "default.xls", all in the
                // application's Templates folder. Each miss is logged, and an exception is thrown
                // only if default.xls is also missing.
                string templatePath = RegPaths.App + "Templates\\" + template + ".xlsx";

                if (!File.Exists(templatePath))
                {
                    sb.AppendLine(templatePath + " not found!");
                    templatePath = RegPaths.App + "Templates\\" + template + ".xls";
                }

                if (!File.Exists(templatePath))
                {
                    sb.AppendLine(templatePath + " not found!");
                    templatePath = RegPaths.App + "Templates\\default.xls";
                }

                if (!File.Exists(templatePath))
                    throw new Exception (templatePath + " not found!");

                // MSExcel is the provider for .xls templates; a .xlsx template switches to
                // EPP_Excel.
                excel = new MSExcel ();
                if (templatePath.EndsWith (".xlsx"))
                {
                    excel = new EPP_Excel ();
                    sb.AppendLine ("EPPlus: " + templatePath);
                }

                sb.AppendLine (string.Format ("Template: {0} - {1}", excel, templatePath));

                // For example, "out" with a found "x.xls" template saves as "out.xls".
                fileName = fileName + Path.GetExtension (templatePath);

                excel.OpenFile (templatePath);

                // Header cells come only from the first interval, so with no intervals the
                // template's header cells stay as they are.
                if (intervals.Length > 0)
                {
                    interval = intervals[0];

                    if (param.RegDate.Trim().Length > 0)
                        excel[param.RegDate] = interval.IntervalInfo.StartDateTime.ToShortDateString ();

                    // Each reference datum is written to the cell named by the entry whose trimmed
                    // Name matches it. A failing entry is skipped and does not stop the report.
                    foreach (var rdata in interval.IntervalInfo.Well.ReferInfo.Data)
                        try
                        {
                            foreach (var entry in ReferEntry.GetEntries(RegPaths.ReferPath).Values)
                                if (entry.Name.Trim() == rdata.Name.Trim())
                                    excel[entry.VaribleName] = rdata.Data;
                        }
                        catch
                        {
                        }

                    // LAS mnemonics are upper-cased and used directly as cell names, and a
                    // mnemonic that fails to write is skipped.
                    foreach (LasInfo l in interval.IntervalInfo.GetWellInfo())
                        try
                        {
                            excel[l.MNEM.ToUpper ()] = l.DATA;
                        }
                        catch
                        {
                        }

                    foreach (var l in (List<LasInfo>)interval.IntervalInfo.RegistratorInfo)
                        try
                        {
                            excel[l.MNEM.ToUpper ()] = l.DATA;
                        }
                        catch
                        {
                        }
                }

                int i = 0;

                while (i < intervals.Length)
                {

                    interval = intervals[i];
                    // Row numbers start at param.IntervalInfoStrNum: with a DiapStart of "B" and
                    // IntervalInfoStrNum 5, the first interval goes to "B5" and the second to
                    // "B6".
                    string row = (i + param.IntervalInfoStrNum).ToString();

                    if (param.IntervalCounter.Trim().Length > 0)
                        excel[param.IntervalCounter + row] = (i + 1).ToString();

                    // Intervals recorded by time take their depths from TrueDiapason instead of
                    // Diapason.
                    Brideno.Registration.DepthDiapason diap = interval.IntervalInfo.RegistredByTime ? interval.IntervalInfo.TrueDiapason : interval.IntervalInfo.Diapason;

                    if (param.DiapStart.Trim().Length > 0)
                        excel[param.DiapStart + row] = diap.UpM.ToString();
                    if (param.DiapEnd.Trim().Length > 0)
                        excel[param.DiapEnd + row] = diap.DownM.ToString();

                    if (param.Direction.Trim().Length > 0)
                        excel[param.Direction + row] = interval.IntervalInfo.DirectionStr;

                    if (param.Step.Trim().Length > 0)
                        excel[param.Step + row] = (interval.IntervalInfo.Step / 100.0M).ToString();

                    if (param.StartDate.Trim().Length > 0)
                        excel[param.StartDate + row] = interval.IntervalInfo.StartDateTime.ToLongDateString();

                    if (param.StartTime.Trim().Length > 0)
                        excel[param.StartTime + row] = interval.IntervalInfo.StartDateTime.ToLongTimeString();

                    if (param.EndTime.Trim().Length > 0)
                        excel[param.EndTime + row] = interval.IntervalInfo.EndDateTime.ToLongTimeString();

                    if (param.Speed.Trim().Length > 0)
                        excel[param.Speed + row] = interval.IntervalInfo.AvgSpeed.ToString();

                    if (param.DeviceName.Trim().Length > 0)
                        excel[param.DeviceName + row] = interval.IntervalInfo.Planshet.GetVaribleProborsString();

                    if (param.DeviceNumber.Trim().Length > 0)
                        excel[param.DeviceNumber + row] = interval.IntervalInfo.Planshet.PriborNumber.ToNumsString();

                    if (param.Description.Trim().Length > 0)
                        excel[param.Description + row] = interval.IntervalInfo.Well.Description;

                    // This cell shows the unscaled Diapason, Down before Up, rounded to whole
                    // numbers, whatever RegistredByTime is.
                    if (param.DepthDiapason.Trim().Length > 0)
                        excel[param.DepthDiapason + row] = interval.IntervalInfo.Diapason.Down.ToString("0") + " - " + interval.IntervalInfo.Diapason.Up.ToString("0");

                    if (param.DeviceNameAndNumber.Trim().Length > 0)
                        excel[param.DeviceNameAndNumber + row] = interval.IntervalInfo.DeviceName + " №" + interval.IntervalInfo.Device_Number.Default;

                    if (param.ClbDate.Trim().Length > 0)
                        excel[param.ClbDate + row] = interval.IntervalInfo.Planshet.PriborNumber.GetClbDateString ("\n");

                    i++;
                }

                excel.Save(fileName);
                excel.Close();

            }
            catch (Exception exc)
            {
                // The new exception carries the original message, the template log and the full
                // original exception text, and keeps the original as its inner exception.
                throw new Exception (exc.Message + "\n" + sb.ToString () + "\n" + exc, exc);
            }
            return sb.ToString ();

        }

    }
}
