using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Brideno
{
    /// <summary>
    /// A LAS 2.0 log in memory: the header sections in LasParams and one float row per depth in
    /// DataArray, read by Load and written by WriteLAS.
    /// </summary>
    public class LASReader
    {
        public LasParams LasParams { get; set; } = new LasParams();

        public List<float[]> DataArray { get; set; } = new List<float[]>();

        public double StartDepth { get; set; }
        public double EndDepth { get; set; }
        public double Step { get; set; }
        public double Null { get; set; } = -9999;

        /// <summary>
        /// Rows were added from the top down and are written bottom up, as STRT lies below STOP.
        /// </summary>
        public bool DirectionUp { get; set; }

        /// <summary>
        /// Decimal places per curve mnemonic; a curve not listed gets 3.
        /// </summary>
        public Dictionary<string, int> DecimalPieces { get; } = new Dictionary<string, int>();

        /// <summary>
        /// A value beyond ±MaxValue is written as Null.
        /// </summary>
        public double MaxValue { get; set; } = 1000000;

        public int LasWriteCodePage { get; set; } = 1251;
        public int LasReadCodePage { get; set; } = 1251;

        public bool ShowParams { get; set; }
        public bool ShowLASSavingProgress { get; set; }
        public bool ShowInfoTableInExcel { get; set; } = true;

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Fills the version section and the standard well entries from StartDepth, EndDepth,
        /// Step and Null; with addDepthCurve a DEPT curve is put first, without it the depth, date
        /// and time curves are appended (DeviceInMir writes its columns 0-2 into them; RegDataToLasDlg
        /// removes the three again).
        /// </summary>
        public void AddStandardInfo(bool addDepthCurve = true)
        {
            LasParams.VerInfo.SetVal("VERS", "2.0", "", "CWLS LOG ASCII STANDARD - VERSION 2.0");
            LasParams.VerInfo.SetVal("WRAP", "NO", "", "ONE LINE PER DEPTH STEP");
            LasParams.WellInfo.SetVal("STRT", StartDepth.ToString("0.00", Inv), "M", "START DEPTH");
            LasParams.WellInfo.SetVal("STOP", EndDepth.ToString("0.00", Inv), "M", "STOP DEPTH");
            LasParams.WellInfo.SetVal("STEP", Step.ToString("0.00", Inv), "M", "STEP");
            LasParams.WellInfo.SetVal("NULL", Null.ToString("0.00", Inv), "", "NULL VALUE");
            foreach (var m in new[] { "COMP", "WELL", "FLD", "LOC", "CSDNO", "MAREA", "SRVC", "DIR", "DATE" })
                if (LasParams.WellInfo.GetVal(m) == null)
                    LasParams.WellInfo.SetVal(m, "", "", m == "DATE" ? "LOG DATE" : "");
            if (addDepthCurve && LasParams.CurvesInfo.GetItem("DEPT") == null)
                LasParams.CurvesInfo.Insert(0, new LasInfo("DEPT", "M", "", "DEPTH"));
            if (!addDepthCurve)
                foreach (var m in new[] { "DEPT", "DATE", "TIME" })
                    LasParams.CurvesInfo.Add(new LasInfo(m, ""));
        }

        /// <summary>
        /// DATE gets the start day (dd.MM.yyyy); STIM and ETIM the start and end times.
        /// </summary>
        public void ApplyStartEndTime(DateTime start, DateTime end)
        {
            LasParams.WellInfo.SetVal("DATE", start.ToString("dd.MM.yyyy", Inv), "", "LOG DATE");
            LasParams.WellInfo.SetVal("STIM", start.ToString("HH:mm:ss", Inv), "", "START TIME");
            LasParams.WellInfo.SetVal("ETIM", end.ToString("HH:mm:ss", Inv), "", "END TIME");
        }

        public void SetDateTime()
        {
            LasParams.WellInfo.SetVal("DATE", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss", Inv), "", "LOG DATE");
        }

        /// <summary>
        /// A time of day packed as hhmmss.ff (Standart) or as seconds from midnight (GeoService).
        /// </summary>
        public static float GetTimeValue(DateTime time, LasTimeFormat format)
        {
            if (format == LasTimeFormat.GeoService)
                return (float)time.TimeOfDay.TotalSeconds;
            return time.Hour * 10000 + time.Minute * 100 + time.Second + time.Millisecond / 10 / 100f;
        }

        /// <summary>
        /// Unpacks an hhmmss.ff time onto date; null when it is no valid time of day.
        /// </summary>
        public static DateTime? FloatTimeToDateTime(float value, DateTime date = default(DateTime))
        {
            if (value < 0 || value >= 240000)
                return null;
            int whole = (int)value;
            int h = whole / 10000, m = whole / 100 % 100, s = whole % 100;
            if (m > 59 || s > 59)
                return null;
            int ms = (int)Math.Round((value - whole) * 100) * 10;
            return date.Date.AddHours(h).AddMinutes(m).AddSeconds(s).AddMilliseconds(Math.Min(ms, 999));
        }

        public void Load(string fileName, bool showProgress = false)
        {
            LasParams = new LasParams();
            DataArray = new List<float[]>();
            LasInfoCollection section = null;
            bool data = false;
            string[] lines = File.ReadAllLines(fileName, Encoding.GetEncoding(LasReadCodePage));
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (line.StartsWith("~"))
                {
                    char c = line.Length > 1 ? char.ToUpperInvariant(line[1]) : ' ';
                    data = c == 'A';
                    section = c == 'V' ? LasParams.VerInfo : c == 'W' ? LasParams.WellInfo : c == 'C' ? LasParams.CurvesInfo
                        : c == 'P' ? LasParams.ParamsInfo : c == 'O' ? LasParams.OtherInfo : null;
                    continue;
                }
                if (data)
                {
                    string[] parts = line.Replace(',', '.').Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    float[] row = new float[parts.Length];
                    for (int i = 0; i < parts.Length; i++)
                        row[i] = float.TryParse(parts[i], NumberStyles.Float, Inv, out float v) ? v : (float)Null;
                    DataArray.Add(row);
                    if (showProgress && n % 1000 == 0)
                        Progress.SetValue(100 * n / lines.Length);
                }
                else if (section != null)
                {
                    if (line.IndexOf('.') >= 0 && line.IndexOf(':') > line.IndexOf('.') && line.IndexOf(' ', line.IndexOf('.')) >= 0)
                        section.Add(new LasInfo(line));
                    else if (section == LasParams.OtherInfo)
                        section.Add(new LasInfo("", "", line, ""));
                }
            }
            StartDepth = LasParams.WellInfo.GetDoubleVal("STRT") ?? StartDepth;
            EndDepth = LasParams.WellInfo.GetDoubleVal("STOP") ?? EndDepth;
            Step = LasParams.WellInfo.GetDoubleVal("STEP") ?? Step;
            Null = LasParams.WellInfo.GetDoubleVal("NULL") ?? Null;
        }

        public void WriteLAS(string fileName, ProgressReporter reporter = null)
        {
            using (var w = new StreamWriter(fileName, false, Encoding.GetEncoding(LasWriteCodePage)))
            {
                WriteSection(w, "~Version information", LasParams.VerInfo);
                WriteSection(w, "~Well information", LasParams.WellInfo);
                WriteSection(w, "~Curve information", LasParams.CurvesInfo);
                if (LasParams.ParamsInfo.Count > 0)
                    WriteSection(w, "~Parameter information", LasParams.ParamsInfo);
                if (LasParams.OtherInfo.Count > 0)
                    WriteSection(w, "~Other information", LasParams.OtherInfo);

                var curves = LasParams.CurvesInfo;
                var header = new StringBuilder("~A");
                foreach (var c in curves)
                    header.Append(' ').Append(c.MNEM.PadLeft(11));
                w.WriteLine(header.ToString());

                string[] formats = curves.Select(c => "F" + (DecimalPieces.TryGetValue(c.MNEM, out int d) ? d : 3)).ToArray();
                int count = DataArray.Count;
                var line = new StringBuilder();
                for (int r = 0; r < count; r++)
                {
                    float[] row = DataArray[DirectionUp ? count - 1 - r : r];
                    line.Clear();
                    line.Append("  ");
                    for (int i = 0; i < row.Length; i++)
                    {
                        double v = row[i];
                        if (double.IsNaN(v) || double.IsInfinity(v) || Math.Abs(v) > MaxValue)
                            v = Null;
                        line.Append(' ').Append(v.ToString(i < formats.Length ? formats[i] : "F3", Inv).PadLeft(11));
                    }
                    w.WriteLine(line.ToString());
                    if (reporter != null && ShowLASSavingProgress && r % 1000 == 0)
                    {
                        reporter.ReportProgress?.Invoke(100 * r / count);
                        if (reporter.IsCanceling?.Invoke() == true)
                            throw new CancelException();
                    }
                }
            }
        }

        static void WriteSection(StreamWriter w, string title, LasInfoCollection items)
        {
            w.WriteLine(title);
            foreach (var item in items)
                w.WriteLine(" " + item.ToLine());
        }
    }
}
