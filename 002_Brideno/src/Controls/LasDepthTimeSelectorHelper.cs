/*
 * Loads a depth-versus-time table from a LAS file in one of three layouts and tracks cursor, begin
 * and end selections on it for a bound view. OpenDepthTimeFile asks for a file and dispatches on
 * DepthLasType to one of three loaders. Each loader replaces Times, which is keyed by OLE
 * Automation date and holds depths, and keeps only moments between MinTime and MaxTime. Setting
 * CursorTime, BeginTime or EndTime refreshes the matching text only when the value is an exact key
 * of Times, and SetBegin and SetEnd copy the cursor into the begin or end under the same rule.
 * Changes to the texts and to HasDepthInfo raise PropertyChanged; changes to Times, the time
 * values and TimeIntervals do not.
 */
using Brideno;
using System;
using static Brideno.GlobalUI;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;


namespace Brideno.Controls
{
    /// <summary>
    /// Times must be loaded before the time setters can produce any text; until then FileOpened is
    /// false and the setters only store the number.
    /// </summary>
    public class LasDepthTimeSelectorHelper : INotifyPropertyChanged
    {
        /// <summary>
        /// The default bounds MinValue and MaxValue let every parsed row through; setting both also
        /// adds the overlap hint to the empty-file error.
        /// </summary>
        public DateTime MinTime { get; set; } = DateTime.MinValue;
        public DateTime MaxTime { get; set; } = DateTime.MaxValue;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter below raises the
        /// event without spelling out its own name.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// True once any loader has run, even if it kept no rows, because each loader assigns a new
        /// dictionary before it reads anything.
        /// </summary>
        public bool FileOpened => Times != null;


        /// <summary>
        /// Reads TimeIntervals, which OpenDepthTimeFile empties after every successful file pick.
        /// </summary>
        public bool IntervalsSelected => TimeIntervals.Count > 0;

        /// <summary>
        /// The key is a moment as a double from DateTime.ToOADate and the value is a depth; the
        /// time setters need exact key equality to find an entry.
        /// </summary>
        public Dictionary<double, double> Times { get; set; }

        bool _HasDepthInfo = false;
        public bool HasDepthInfo
        {
            get { return _HasDepthInfo; }
            set
            {
                _HasDepthInfo = value;
                OnPropertyChanged();
            }
        }

        string _CursorText;
        public string CursorText
        {
            get { return _CursorText; }
            set
            {
                _CursorText = value;
                OnPropertyChanged();
            }
        }

        string _BeginText;
        public string BeginText
        {
            get { return _BeginText; }
            set
            {
                _BeginText = value;
                OnPropertyChanged();
            }
        }

        string _EndText;
        public string EndText
        {
            get { return _EndText; }
            set
            {
                _EndText = value;
                OnPropertyChanged();
            }
        }

        double _CursorTime;
        /// <summary>
        /// The stored time is kept even when it is not a key of Times; in that case the text keeps
        /// its previous value.
        /// </summary>
        public double CursorTime
        {
            get { return _CursorTime; }
            set
            {
                _CursorTime = value;
                if (Times != null && Times.ContainsKey(value))
                {
                    CursorText = GetDepthTimeStr(value, Times[value]);
                }
            }
        }

        double _BeginTime;
        /// <summary>
        /// Follows the same rule as CursorTime, feeding BeginText, and EndTime does the same for
        /// EndText.
        /// </summary>
        public double BeginTime
        {
            get { return _BeginTime; }
            set
            {
                _BeginTime = value;
                if (Times != null && Times.ContainsKey(value))
                {
                    BeginText = GetDepthTimeStr(value, Times[value]);
                }
            }
        }

        double _EndTime;
        public double EndTime
        {
            get { return _EndTime; }
            set
            {
                _EndTime = value;
                if (Times != null && Times.ContainsKey(value))
                {
                    EndText = GetDepthTimeStr(value, Times[value]);
                }
            }
        }

        /// <summary>
        /// Selects the loader. Standard reads raw text lines, while Kaskad and Lornelio read the
        /// parsed data array and find columns by curve name.
        /// </summary>
        public enum DepthLasType
        {
            Standard,
            Kaskad,
            Lornelio
        }

        /// <summary>
        /// Returns false only when the file dialog yields null. Otherwise it loads the file, sets
        /// HasDepthInfo from the row count, drops earlier intervals and returns true, even if no
        /// rows were kept. Exceptions thrown by the loaders pass through to the caller.
        /// </summary>
        public async Task<bool> OpenDepthTimeFile(DepthLasType type)
        {
            var file = await UI.OpenFileAsync(StringExtentions.Loc("Specify the path to the depth and time file", "Укажите путь к файлу с глубиной и временем", null), "LAS files (*.las)|*.las", null);
            if (file != null)
            {
                switch (type)
                {
                    case DepthLasType.Standard:
                        await OpendepthTimeFile(file); break;
                    case DepthLasType.Kaskad:
                        await OpendepthTimeFileKaskad(file); break;
                    case DepthLasType.Lornelio:
                        await OpendepthTimeFileLornelio(file); break;
                }
                // Each loader assigns Times first, so a load that keeps no rows still gives a
                // count of 0 here.
                HasDepthInfo = Times.Count > 0;
                TimeIntervals.Clear();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the Standard loader fills this. It is keyed like Times and maps a curve mnemonic to
        /// its value for columns from index 3 on; the other loaders just clear it.
        /// </summary>
        public Dictionary<double, Dictionary<string, double>> OtherCurves = new Dictionary<double, Dictionary<string, double>>();

        /// <summary>
        /// Reads the file twice. LASReader supplies the DATE header and the curve names, and the
        /// data is re-read as plain text, where each line's second token is a float time of day and
        /// its third is the depth.
        /// </summary>
        async Task OpendepthTimeFile(string file)
        {
            Times = new Dictionary<double, double>();
            OtherCurves.Clear();
            var las = new LASReader();
            las.Load(file, false);
            // DATE is read day first, split by '/' or else by '.'; a two-digit year gets 2000
            // added, so "05.03.21" gives day 5, month 3, year 2021.
            var wi = las.LasParams.WellInfo.FirstOrDefault(p => p.MNEM == "DATE");
            var dt = wi.DATA.Split('/');
            int year = 0, day = 0, month = 0;
            if (dt.Length < 3)
            {
                dt = wi.DATA.Split('.');
            }
            if (dt.Length >= 3)
            {
                int.TryParse(dt[0].Trim(), out day);
                int.TryParse(dt[1].Trim(), out month);
                int.TryParse(dt[2].Trim(), out year);
            }
            if (year < 99)
            {
                year += 2000;
            }
            // plusCounter counts how often the time of day went backwards. For example, 23:59:59
            // followed by 00:00:02 raises it to 1, and later rows land one day after DATE.
            DateTime prevtimef = new DateTime();
            int plusCounter = 0;
            using (var f = new StreamReader(file))
            {
                while (true)
                {
                    var str = f.ReadLine();
                    if (str == null) break;
                    // Every line, header lines included, is tried. A line is used only if it has
                    // at least three tokens, its second and third tokens parse as numbers and its
                    // time converts; the first token is ignored.
                    var args = str.NormDecimal().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    double val1 = 0,
                           val2 = 0;
                    if (args.Length >= 3)
                    {
                        if (double.TryParse(args[1], out val1))
                        {
                            if (double.TryParse(args[2], out val2))
                            {
                                var time = LASReader.FloatTimeToDateTime((float)val1);
                                if (time != null)
                                {
                                    var realtime = time.Value;
                                    if (realtime < prevtimef)
                                    {
                                        plusCounter++;
                                    }
                                    prevtimef = realtime;
                                    // Only the clock part of the converted time is kept. It is
                                    // placed on the DATE day and then shifted by the midnight
                                    // count.
                                    DateTime convTime = new DateTime(year, month, day, realtime.Hour, realtime.Minute, realtime.Second, realtime.Millisecond);
                                    convTime = convTime.AddDays(plusCounter);
                                    if (convTime >= MinTime && convTime <= MaxTime)
                                    {
                                        // A repeated moment keeps its first depth and its first
                                        // set of extra curves.
                                        if (!Times.ContainsKey(convTime.ToOADate()))
                                        {
                                            Times.Add(convTime.ToOADate(), val2);
                                            var dic = new Dictionary<string, double>();
                                            // Token i is matched to header curve i, stopping at
                                            // whichever list is shorter; tokens that do not parse
                                            // are left out of the row's dictionary.
                                            for (int i = 3; i < args.Length && i < las.LasParams.CurvesInfo.Count; i++)
                                            {
                                                var key = las.LasParams.CurvesInfo[i].MNEM;
                                                double dval = 0;
                                                if (double.TryParse(args[i], out dval))
                                                {
                                                    dic[key] = dval;
                                                }
                                            }
                                            OtherCurves.Add(convTime.ToOADate(), dic);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // An empty result is shown to the user but not thrown, so the caller still returns
            // true with HasDepthInfo false.
            if (Times.Count == 0)
            {
                var msg = StringExtentions.Loc("Failed to load the depth file. The file contains no data", "Не удалось загрузить файл глубины. Файл не содержит данных", null);
                if (MinTime != DateTime.MinValue && MaxTime != DateTime.MaxValue)
                {
                    msg += StringExtentions.Loc(" or there is no time overlap with the autonomous records", " либо нет пересечения по времени с автономными записями", null);
                }
                await UI.ShowErrorMessageBoxAsync(msg, StringExtentions.Loc("Horizontal", "Горизонталь", null));
            }
        }

        /// <summary>
        /// Reads rows from the LASReader data array and finds the TIME and ГЛУБИНА columns by
        /// mnemonic, ignoring case and surrounding spaces.
        /// </summary>
        async Task OpendepthTimeFileLornelio(string file)
        {
            Times = new Dictionary<double, double>();
            OtherCurves.Clear();
            var las = new LASReader();
            las.Load(file, false);
            var wi = las.LasParams.WellInfo.FirstOrDefault(p => p.MNEM == "DATE");
            var dt = wi.DATA.Split('/');
            int year = 0, day = 0, month = 0;
            if (dt.Length < 3)
            {
                dt = wi.DATA.Split('.');
            }
            if (dt.Length >= 3)
            {
                int.TryParse(dt[0].Trim(), out day);
                int.TryParse(dt[1].Trim(), out month);
                int.TryParse(dt[2].Trim(), out year);
            }
            if (year < 99)
            {
                year += 2000;
            }
            // Lornelio: TIME is milliseconds added to DATE, so 3600000 gives 01:00 on that date.
            // Rows are sorted by TIME, so there is no midnight handling.
            DateTime firstDate = new DateTime(year, month, day);
            var indTime = -1;
            var indDepth = -1;
            var curves = las.LasParams.CurvesInfo;
            for (int n = 0; n < curves.Count; n++)
            {
                if (curves[n].MNEM.ToUpper().Trim() == "TIME")
                {
                    indTime = n;
                }
                if (curves[n].MNEM.ToUpper().Trim() == "ГЛУБИНА")
                {
                    indDepth = n;
                }
            }
            // If either column is missing, this throws, and the exception passes out through
            // OpenDepthTimeFile to its caller.
            if (indTime < 0 || indDepth < 0)
            {
                throw new Exception(StringExtentions.Loc("Invalid file format", "Неверный формат файла", null));
            }
            foreach (var rw in las.DataArray.OrderBy(f => f[indTime]).ToList())
            {
                // A row shorter than either index throws and abandons the load, and Times keeps
                // the rows added so far.
                if (rw.Length <= indTime || rw.Length <= indDepth)
                {
                    throw new Exception(StringExtentions.Loc("Invalid file format", "Неверный формат файла", null));
                }
                var ft = rw[indTime];
                DateTime datt = firstDate.AddMilliseconds(ft);
                var depth = rw[indDepth];
                if (datt >= MinTime && datt <= MaxTime)
                {
                    if (!Times.ContainsKey(datt.ToOADate()))
                    {
                        Times.Add(datt.ToOADate(), depth);
                    }
                }
            }
            if (Times.Count == 0)
            {
                var msg = StringExtentions.Loc("Failed to load the depth file. The file contains no data", "Не удалось загрузить файл глубины. Файл не содержит данных", null);
                if (MinTime != DateTime.MinValue && MaxTime != DateTime.MaxValue)
                {
                    msg += StringExtentions.Loc(" or there is no time overlap with the autonomous records", " либо нет пересечения по времени с автономными записями", null);
                }
                await UI.ShowErrorMessageBoxAsync(msg, StringExtentions.Loc("Horizontal", "Горизонталь", null));
            }
        }

        /// <summary>
        /// Works like the Lornelio loader but keeps file order and also accepts a column whose
        /// mnemonic starts with DEPT. When both a DEPT column and ГЛУБИНА appear, the one later in
        /// the curve list wins.
        /// </summary>
        async Task OpendepthTimeFileKaskad(string file)
        {
            Times = new Dictionary<double, double>();
            OtherCurves.Clear();
            var las = new LASReader();
            las.Load(file, false);
            var wi = las.LasParams.WellInfo.FirstOrDefault(p => p.MNEM == "DATE");
            var dt = wi.DATA.Split('/');
            int year = 0, day = 0, month = 0;
            if (dt.Length < 3)
            {
                dt = wi.DATA.Split('.');
            }
            if (dt.Length >= 3)
            {
                int.TryParse(dt[0].Trim(), out day);
                int.TryParse(dt[1].Trim(), out month);
                int.TryParse(dt[2].Trim(), out year);
            }
            if (year < 99)
            {
                year += 2000;
            }
            DateTime firstDate = new DateTime(year, month, day);
            var indTime = -1;
            var indDepth = -1;
            var curves = las.LasParams.CurvesInfo;
            for (int n = 0; n < curves.Count; n++)
            {
                if (curves[n].MNEM.ToUpper().Trim() == "TIME")
                {
                    indTime = n;
                }
                if (curves[n].MNEM.ToUpper().Trim().StartsWith("DEPT"))
                {
                    indDepth = n;
                }
                if (curves[n].MNEM.ToUpper().Trim() == "ГЛУБИНА")
                {
                    indDepth = n;
                }
            }
            if (indTime < 0 || indDepth < 0)
            {
                throw new Exception("Неверный формат файла");
            }
            // Each drop in TIME moves firstDate one day forward for this row and all later ones.
            // For example, 86399000 ms followed by 1000 ms gives 23:59:59 and then 00:00:01 of the
            // next day.
            float prevtime = 0;
            foreach (var rw in las.DataArray)
            {
                if (rw.Length <= indTime || rw.Length <= indDepth)
                {
                    throw new Exception("Неверный формат файла");
                }
                var ft = rw[indTime];
                if (ft < prevtime)
                {
                    firstDate = firstDate.AddDays(1);
                }
                prevtime = ft;
                DateTime datt = firstDate.AddMilliseconds(ft);
                var depth = rw[indDepth];
                if (datt >= MinTime && datt <= MaxTime)
                {
                    if (!Times.ContainsKey(datt.ToOADate()))
                    {
                        Times.Add(datt.ToOADate(), depth);
                    }
                }
            }
            if (Times.Count == 0)
            {
                var msg = StringExtentions.Loc("Failed to load the depth file. The file contains no data", "Не удалось загрузить файл глубины. Файл не содержит данных", null);
                if (MinTime != DateTime.MinValue && MaxTime != DateTime.MaxValue)
                {
                    msg += StringExtentions.Loc(" or there is no time overlap with the autonomous records", " либо нет пересечения по времени с автономными записями", null);
                }
                await UI.ShowErrorMessageBoxAsync(msg, StringExtentions.Loc("Horizontal", "Горизонталь", null));
            }
        }

        /// <summary>
        /// Does nothing unless the cursor sits exactly on a loaded key, so a cursor set between
        /// samples cannot become a boundary.
        /// </summary>
        public void SetBegin()
        {
            if (Times != null && Times.ContainsKey(CursorTime))
            {
                BeginTime = CursorTime;
            }
        }

        public void SetEnd()
        {
            if (Times != null && Times.ContainsKey(CursorTime))
            {
                EndTime = CursorTime;
            }
        }

        /// <summary>
        /// Puts the clock time on one line and, on the next, the depth with two decimals plus a
        /// unit suffix, so depth 1234.5 shows as 1234.50.
        /// </summary>
        string GetDepthTimeStr(double time, double depth)
        {
            return DateTime.FromOADate(time).ToLongTimeString() + "\r\n" + depth.ToString("0.00") + " м";
        }

        /// <summary>
        /// Holds the chosen intervals. It is cleared on each new file load, and its count drives
        /// IntervalsSelected.
        /// </summary>
        public List<LasDepthTimeInterval> TimeIntervals = new List<LasDepthTimeInterval>();
    }
}
