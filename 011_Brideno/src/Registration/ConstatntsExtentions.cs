/*
 * Builds device constant collections from two sources: text produced by an external console
 * exporter, and Excel workbooks. For a tablet, each variable device name is passed to the
 * exporter, its output is parsed into DeviceConstants holding CurveConstants, and any non-empty
 * result is saved under ConstPath as a ".www" file. The caller gets a Russian summary of which
 * devices succeeded and which failed. The Excel path reads one sheet per device, one column per
 * curve, and appends the devices to an existing collection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

using Brideno.Dialogs;
using Brideno.Office;

using static Brideno.RegPaths;

namespace Brideno.Registration
{
	public static class ConstatntsExtentions
    {
        /// <summary>
        /// Splits device names into updated and failed lists by the bool overload's result. A
        /// section is only added when its list is non-empty, so a tablet with no variable devices
        /// yields an empty string.
        /// </summary>
        public static string UpdateConstsWs(Planshet plt)
        {
            var ret = "";
            var buff = "";
            var buf = "";
            string[] names = plt.GetVariblePribors();
            for (int i = 0; i < names.Length; ++i)
            {
                var b = names[i];
                if (UpdateConstsWs(b))
                    buff = buff + b + "\n";
                else
                    buf = buf + b + "\n";
            }
            if (buff.Length > 0)
                ret = ret + "Обновлены константы приборов:\n" + buff + "\n";
            if (buf.Length > 0)
                ret = ret + "Не удалось обновить константы приборов:\n" + buf;
            return ret;
        }

        /// <summary>
        /// Returns false both when the parsed collection has no devices and when export, parsing or
        /// saving throws, since every exception is swallowed here. The folder argument passed on is
        /// RegPaths.App + ".txt".
        /// </summary>
        public static bool UpdateConstsWs(string deviceName)
        {
            try
            {
                var col = FromWsTextFile(RegPaths.App + ".txt", deviceName);
                if (col.Collection.Count > 0)
                {
                    col.Save(ConstPath + deviceName + ".www");
                    return true;
                }
            }
            catch { }
            return (false);
        }

        /// <summary>
        /// A line starting with "#" opens a new device and first flushes the previous device and
        /// its open curve. A "CurveName=" line closes the current curve and opens the next. The
        /// final device is flushed after the loop.
        /// </summary>
        public static ConstantsCollection FromWsTextFile(string txtFile)
        {
            var col = new ConstantsCollection();
            // Code page 1251 is the Windows Cyrillic encoding, so the text must be written in that
            // encoding rather than UTF-8.
            using (var reader = new StreamReader(txtFile, Encoding.GetEncoding(1251)))
            {
                string[] element = reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                DeviceConstants res = null;
                CurveConstants cc = null;
                for (int i = 0; i < element.Length; ++i)
                {
                    var s = element[i].Trim(' ', '\r');
                    if (s.StartsWith("#"))
                    {
                        if (res != null)
                        {
                            if (cc != null)
                            {
                                res.Collection.Add(cc);
                                cc = null;
                            }
                            col.Collection.Add(res);
                        }
                        res = new DeviceConstants(s.Trim('#'));
                    }

                    // The line after "Date" is read as day/month/year separated by '/'. Parts that
                    // are not integers are ignored, but out-of-range values make the DateTime
                    // constructor throw, which aborts the whole parse.
                    if (s.StartsWith("Date") && i + 1 < element.Length)
                    {
                        string[] d = element[i + 1].Trim(' ', '\r').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                        if (d.Length == 3)
                            if (int.TryParse(d[0], out int dd))
                                if (int.TryParse(d[1], out int mm))
                                    if (int.TryParse(d[2], out int yyyy))
                                        if (res != null)
                                            res.Date = new DateTime(yyyy, mm, dd);
                    }

                    // The limit of 2 keeps any further '=' inside the value. Lines without '='
                    // stop here, after the header and date checks have already run.
                    string[] sname = s.Split(new[] { '=' }, 2);
                    if (sname.Length != 2)
                        continue;

                    // Keys are lowercased, so "DeviceLength" and "devicelength" match alike, while
                    // values keep their case.
                    var name = sname[0].ToLower();
                    var value = sname[1];

                    // The parsed value is divided by 1000, e.g. "2500" becomes 2.5. Unparsable
                    // values leave DeviceLength unchanged.
                    if (name == "devicelength")
                    {
                        decimal length = 0;
                        if (res != null)
                            if (decimal.TryParse(StringExtentions.NormalizeDecimal(value), out length))
                                res.DeviceLength = length / 1000;
                    }

                    if (name == "curvename")
                    {
                        if (res != null && cc != null)
                            res.Collection.Add(cc);
                        cc = new CurveConstants(value);
                    }

                    // The semicolon-separated list is turned into newline-separated text for
                    // FromStringList, and the result replaces the curve's constants rather than
                    // adding to them.
                    if (name == "constnames")
                    {
                        if (cc != null)
                            cc.Collection = CurveConstants.FromStringList(value.Replace(";", "\n")).Collection;
                    }

                    decimal p = 0;
                    if (cc != null && name == "recordpoint")
                    {
                        if (decimal.TryParse(StringExtentions.NormalizeDecimal(value), out p))
                            cc.AdditCurveInfo.RecordPoint = p;
                    }
                }

                if (res != null)
                {
                    if (cc != null)
                        res.Collection.Add(cc);
                    col.Collection.Add(res);
                }
            }
            return col;
        }

        /// <summary>
        /// Runs the exporter in a hidden window and blocks until it exits, then parses
        /// deviceName.www from the same folder. Quotes are stripped from the name so it cannot
        /// break the quoted argument. FileNotFoundException is thrown if the executable or its
        /// output file is absent.
        /// </summary>
        public static ConstantsCollection FromWsTextFile(string consolFolder, string deviceName)
        {
            new ActiveProgressIndicator("Создание файла конфигурации прибора " + deviceName);

            var p = new Process { StartInfo = { WindowStyle = ProcessWindowStyle.Hidden } };
            var fileName = consolFolder + @"\UnicomDeviceDatabaseToTxt.exe";
            if (File.Exists(fileName) == false)
                throw new FileNotFoundException("В папке бинарных файлов программы не найден файл " + consolFolder);

            p.StartInfo.FileName = fileName;
            p.StartInfo.Arguments = "\"" + deviceName?.Replace("\"", "") + "\" \"" + App + ".txt\"";
            p.Start();
            p.WaitForExit();

            var fileName1 = consolFolder + @"\" + deviceName + @".www";
            if (File.Exists(fileName1) == false) 
                throw new FileNotFoundException("В папке бинарных файлов программы не найден файл " + deviceName + @".www");

            return FromWsTextFile(fileName1);
        }
        
        /// <summary>
        /// Scans 255 columns, whose letters come from LasUtils.IndexToLetter. Row 2 holds a curve
        /// name, and rows from 3 down are read as name=value until the first empty cell. Sheets
        /// that are unnamed or start with "DConst" are skipped.
        /// </summary>
        public static void LoadFromXls(this ConstantsCollection col, string fileName)
        {
            var lets = new string[255];
            for (var i = 0; i < lets.Length; i++)
                lets[i] = LasUtils.IndexToLetter(i);
            var p = new MSExcel();
            try
            {
                p.OpenFile(fileName);
                foreach (string nm in p.GetLists())
                {
                    if (nm.Length == 0 || nm.StartsWith("DConst"))
                        continue;

                    var res = new DeviceConstants(nm);
                    p.SelectSheet(nm);

                    foreach (var letter in lets)
                    {
                        var val = p[letter + "2"];
                        if (val == null || val.ToString().Length == 0)
                            continue;

                        var cc = new CurveConstants(val.ToString());
                        for (var xCount = 3; ; xCount++)
                        {
                            val = p[letter + xCount.ToString()];
                            if (val == null || val.ToString().Length == 0)
                                break;

                            var parse = val.ToString().Trim().Split(new char[] { '=' });
                            // Cells that do not split into exactly two parts are skipped. A value
                            // that is not a number makes double.Parse throw, which ends the whole
                            // load.
                            if (parse.Length != 2)
                                continue;

                            var name = parse[0].Trim();
                            var value = double.Parse(Utils.NormalizeDecimal(parse[1]));
                            cc.Collection.Add(new Constant(name, value));
                        }

                        // Curves without constants and devices without curves are left out, so
                        // blank columns and sheets add nothing.
                        if (cc.Collection.Count > 0)
                            res.Collection.Add(cc);
                    }

                    if (res.Collection.Count > 0)
                        col.Collection.Add(res);
                }
            }
            finally
            {
                // Runs even when parsing throws, so Excel is always closed.
                p.Close();
            }
        }
    }
}
