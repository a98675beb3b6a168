/*
 * Turns calibration constants exported by a separate tool, or typed into an Excel workbook, into a
 * ConstantsCollection of devices, each holding curves, each holding named numeric constants. For a
 * device, FromWsTextFile runs ConstFromWS.exe from the given folder, waits for it, then parses the
 * text file it leaves in the TXTfromWS subfolder. UpdateConstsWs saves a non-empty result to
 * RegPaths.ConstPath as "<device>.constants". The Planshet overload repeats this for every device
 * that GetVariblePribors returns and builds a readable report. LoadFromXls fills an existing
 * collection from a workbook instead.
 */
using Brideno;

using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Brideno.Registration
{
    public static class ConstatntsExtentions
    {
        /// <summary>
        /// Builds the report from two blocks, the succeeded devices followed by the failed ones,
        /// one name per line; a block is omitted when its list is empty, so with no devices the
        /// result is an empty string.
        /// </summary>
        public static string UpdateConstsWs(Planshet plt) {

            string resSuc = "";
            string resFail = "";
            string resUlt = "";
            
            
            foreach (string item in plt.GetVariblePribors())
            {
                if (UpdateConstsWs(item))
                {
                    resSuc += (item +"\r\n");
                }
                else
                    resFail+=(item+"\r\n");
            }
            if (resSuc.Length>0)
                resUlt+=("Успешно переданы константы из БД для:\r\n" +resSuc+"\r\n");
            if (resFail.Length>0)
                resUlt+=("Не удалось передать константы из БД для:\r\n"+resFail);
            return resUlt;
        }
        public static bool UpdateConstsWs(string deviceName)
        {

            // Any exception, including a missing ConstFromWS.exe or a missing output file, makes
            // this return false, as does an export with no devices; nothing is saved in those
            // cases.
            try
            {
                var cc = FromWsTextFile(RegPaths.App+"Prime", deviceName);
                if (cc.Collection.Count > 0)
                {
                    cc.Save(RegPaths.ConstPath+deviceName+".constants");                    
                    return true;
                }
                   
            }
            catch (Exception)
            {

            }
            return false;
        }
        public static ConstantsCollection FromWsTextFile(string txtFile)
        {
            ConstantsCollection result = new ConstantsCollection();
            
            // The file is read as Windows-1251 text, so the Cyrillic keys it contains can match
            // the literals below.
            using (StreamReader sr = new StreamReader(txtFile, Encoding.GetEncoding(1251)))
            {
                string[] needLines = sr.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                DeviceConstants dc = null;
                CurveConstants cc = null;
                for (int i = 0; i < needLines.Length; i++)
                {

                    // The text is split on '\n' only, so the trailing '\r' of CRLF line endings is
                    // trimmed here together with spaces.
                    string needLine = needLines[i].Trim(new[] { ' ', '\r' });
                    if (needLine.StartsWith("#"))
                    {
                        // A '#' line starts a new device; the previous device is finished first,
                        // together with its pending curve, so each curve belongs to the nearest
                        // '#' header above it.
                        if (dc != null)
                        {

                            if (cc != null)
                            {
                                dc.Collection.Add(cc);
                                cc = null;
                            }
                            result.Collection.Add(dc);
                        }
                        dc = new DeviceConstants(needLine.Trim(new[] { '#' }));
                    }
                    if (needLine.StartsWith("~Дата калибровки") && i + 1 < needLines.Length)
                    {
                        // The date is read from the line after the marker as three '/'-separated
                        // numbers in day/month/year order; anything else leaves Date unchanged.
                        string[] arr = needLines[i + 1].Trim(new[] { ' ', '\r' }).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                        if (arr.Length == 3)
                        {
                            int year;
                            int month;
                            int day;
                            if (int.TryParse(arr[0], out day) && int.TryParse(arr[1], out month) && int.TryParse(arr[2], out year) && dc != null)
                                dc.Date = new DateTime(year, month, day);
                        }
                    }
                    // Only the first '=' splits, so a value may itself contain '='. The key is
                    // lower-cased but not trimmed, so spaces around it prevent a match.
                    var keyValue = needLine.Split(new[] { '=' }, 2);
                    if (keyValue.Length != 2)
                        continue;

                    string key = keyValue[0].ToLower();
                    string val = keyValue[1];
                    decimal lenMM;
                    if (key == "длина") {
                        // The value is divided by 1000 before it is stored, so "2500" becomes 2.5.
                        if (dc!=null && decimal.TryParse(StringExtentions.NormalizeDecimal(val),out lenMM))
                            dc.DeviceLength = lenMM / 1000;}

                    // Each method line closes the current curve and opens a new one. If no '#'
                    // header has appeared yet, the previous curve is discarded.
                    if (key == "метод_гис")
                    {

                        if (dc != null && cc!=null)
                            dc.Collection.Add(cc);


                        cc = new CurveConstants(val); 
                    }
                    if (key == "константы")
                    {

                        if (cc==null)
                            continue;
                        // Semicolon-separated items are converted to one item per line before they
                        // go to FromStringList; constants given before any method line are
                        // ignored.
                        cc.Collection = (CurveConstants.FromStringList (val.Replace(";", "\r\n"))).Collection;

                    }

                    decimal record;
                    if (cc!=null && key == "точка_записи" && decimal.TryParse(StringExtentions.NormalizeDecimal(val), out record))
                        cc.AdditCurveInfo.RecordPoint = record;


                }
                // After the last line, the open device and curve are flushed the same way as at a
                // '#' header.
                if (dc != null)
                {
                    if (cc != null)
                    {
                        dc.Collection.Add(cc);
                    }
                    result.Collection.Add(dc);
                }

            }

            return result;
        }
        public static ConstantsCollection FromWsTextFile(string consolFolder, string deviceName)
        {
            new Dialogs.ActiveProgressIndicator("Загрузка констант из WS для " + deviceName);
            var p = new Process { StartInfo = { WindowStyle = ProcessWindowStyle.Hidden } };
            string path = consolFolder + @"\ConstFromWS.exe";
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Не найдено приложение ConstFromWS.exe в папке \r\n" + consolFolder);
            }
            p.StartInfo.FileName = path;
            // Both arguments are quoted. A trailing backslash on RegPaths.App is doubled, so under
            // the usual Windows command-line rules it does not escape the closing quote.
            p.StartInfo.Arguments = "\"" + (deviceName ?? "").Replace("\"", "\\\"") + "\" \"" + (RegPaths.App.EndsWith("\\") ? RegPaths.App + "\\" : RegPaths.App) + "\"";

            p.Start();
            // Blocks until the exporter exits; its output file is checked only afterwards.
            p.WaitForExit();

            string pathToFile = consolFolder + @"\TXTfromWS\" + deviceName + ".txt";
            if (!File.Exists(pathToFile))
            {
                throw new FileNotFoundException("Не найден файл " + deviceName + ".txt");
            }

            return FromWsTextFile(pathToFile);
        }
        public static void LoadFromXls(this ConstantsCollection col, string fileName)
        {

            // Columns are scanned by letter names for indexes 0 to 254, as produced by
            // LasUtils.IndexToLetter.
            var colls = new string[255];
            for (int i = 0; i < colls.Length; i++)
            {
                colls[i] = LasUtils.IndexToLetter(i);
            }
            var msexcel = new Brideno.Office.MSExcel();
            try
            {
                msexcel.OpenFile(fileName);
                var sheets = msexcel.GetLists();
                foreach (var sh in sheets)
                {
                    var name = sh;

                    if (name.Length == 0)
                        continue;
                    // Sheets with an empty name or a name starting with "Лист" are skipped; every
                    // other sheet name becomes a device name.
                    if (name.StartsWith("Лист"))
                        continue;

                    DeviceConstants deviceConstants = new DeviceConstants(name);
                    msexcel.SelectSheet(sh);

                    foreach (var str in colls)
                    {
                        // Row 1 of a column holds the curve name, and columns with an empty first
                        // cell are skipped.
                        var ob = msexcel[str + "1"];
                        if (ob == null || ob.ToString().Length == 0)
                            continue;

                        CurveConstants cc = new CurveConstants(ob.ToString());
                        // Constants start at row 3, so row 2 is never read. Reading stops at the
                        // first empty cell in the column.
                        int i = 3;
                        while (true)
                        {
                            var ob2 = msexcel[str + i.ToString()];
                            i++;
                            if (ob2==null || ob2.ToString().Length==0)
                                break;
                            // Cells without exactly one '=' are skipped. A value that does not
                            // parse makes double.Parse throw, which aborts the whole load.
                            var splt = ob2.ToString().Trim().Split(new[] { '=' });
                            if (splt.Length != 2)
                                continue;
                            string t_name = splt[0].Trim();
                            double temp = 0;
                            temp =  double.Parse(StringExtentions.NormalizeDecimal(splt[1]));
                            
                            cc.Collection.Add(new Constant(t_name, temp));
                        }
                        if (cc.Collection.Count>0)
                            deviceConstants.Collection.Add(cc);

                    }

                    if (deviceConstants.Collection.Count>0)
                    col.Collection.Add(deviceConstants);

                }

            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Excel is closed whether the load succeeds or throws.
                msexcel.Close();
            }

        }




    }
}
