/*
 * Computes depth statistics over a depth interval of the current recording session, for the line
 * curves and spectra of the planshet set on this helper. Each method walks depths from start to
 * end inclusive in steps of RecSession.Step and reads values shifted by each curve's or spectrum's
 * record point, so Planshet and RecSession must be set before any call. FindMax returns a text
 * report, SaveSpec writes averaged spectra to a file the user picks, and Calc returns per-curve
 * Stat accumulators for the caller to read.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Brideno.Dialogs.Registration
{
    public class StatisticWindowHelper
    {
        public enum CursoSituation
        {
            ReadyFoFirstDepth,
            ReadyFoLastDepth,
            ReadyToClear
        }
        public CursoSituation Situation
        {
            get; set;
        }

        public Planshet Planshet { get; set; }

        public RecSession RecSession { get; set; }

        /// <summary>
        /// For each curve, centres a window of the given width on every step depth and keeps the
        /// depth whose window sum is largest, reporting that window's average. The window runs from
        /// d - width/2 to d + width/2 with integer halving: width 50, step 10 and d 1000 read
        /// depths 975, 985 … 1025, six samples. Missing or NaN values are left out of the sum. The
        /// depth is printed divided by 100 and labelled in metres, so 152350 prints as 1523.5.
        /// </summary>
        public string FindMax(long startDepth, long endDepth, long width, List<LineCurve> curves, out long maxDepth)
        {
            StringBuilder resBuilder = new StringBuilder();
            maxDepth = 0;

            foreach (LineCurve c in curves)
            {
                // Starts below any real sum so the first window scanned sets the maximum; maxAvg
                // stays NaN when no depth is scanned because start is above end.
                double max = double.MinValue;
                double maxAvg = double.NaN;
                for (var d = startDepth; d <= endDepth; d += RecSession.Step)
                {
                    Stat s = new Stat();
                    for (var r = d - width / 2; r <= d + width / 2; r += RecSession.Step)
                    {
                        var val = RecSession.GetValue(c.Name, r - c.RecordPointCm);
                        if (val.HasValue && !double.IsNaN(val.Value))
                            s.Add(val.Value);
                    }
                    var curSum = s.Sum;
                    // The strict comparison keeps the first, lowest depth when several windows
                    // tie.
                    if (curSum > max)
                    {
                        max = curSum;
                        maxDepth = d;
                        maxAvg = s.Avg;
                    }
                }
                resBuilder.AppendLine(string.Format("{0}:\r\n{1} {2}\r\nна глубине {3} м", 
                    c.Name, c.GetTableValueText(maxAvg, false), 
                    c.Unit, (decimal)maxDepth/100));
            }
            return resBuilder.ToString();
        }

        /// <summary>
        /// Averages each spectrum's arrays over the depth interval and writes a name line followed
        /// by a line of space-separated values rounded to three decimals, in the Windows-1251
        /// encoding. Returns without writing when the save dialog yields null.
        /// </summary>
        public void SaveSpec(long startDepth, long endDepth)
        {
            var fileName = GlobalUI.UI.SaveFile("Укажите имя файла", "Text files (*.txt)|*.txt", null, null);
            if (fileName == null)
                return;
            Dictionary<string, double[]> spectrs = new Dictionary<string, double[]>();
            foreach(Spectr spectr in Planshet.Spectrs)
            {
                int count=0;
                for (var d = startDepth; d <= endDepth; d += RecSession.Step)
                {
                    var r = RecSession.GetData(d - spectr.RecordPointCm);
                    if(r!=null&&r.FloatArray.ContainsKey(spectr.Name))
                    {
                        var data = r.FloatArray[spectr.Name];
                        // The accumulator is sized by the first array found for this name; values
                        // past that length in later, longer arrays are dropped by the i <
                        // avgs.Length check.
                        if (!spectrs.ContainsKey(spectr.Name))
                            spectrs.Add(spectr.Name, new double[data.Length]);
                        var avgs = spectrs[spectr.Name];
                        for (int i = 0; i < data.Length; i++)
                        {
                            if (i < avgs.Length)
                                avgs[i] += data[i];
                        }
                        count++;
                    }
                }
                // A spectrum with no data at any depth gets no entry and so is absent from the
                // file.
                if (spectrs.ContainsKey(spectr.Name))
                {
                    var avgs = spectrs[spectr.Name];
                    for (int i = 0; i < avgs.Length; i++)
                    {
                        avgs[i] = avgs[i] / count;
                    }
                }
            }
            StringBuilder resBuilder = new StringBuilder();
            foreach (var k in spectrs.Keys)
            {
                resBuilder.AppendLine(k);
                var avgs = spectrs[k];
                for (int i = 0; i < avgs.Length;i++ )
                {
                    resBuilder.Append(Math.Round(avgs[i],3).ToString()+" ");
                }
                resBuilder.AppendLine("");
            }
            System.IO.File.WriteAllText(fileName, resBuilder.ToString(), Encoding.GetEncoding(1251));
        }

        /// <summary>
        /// Feeds every valid sample of each line curve into that curve's own Stat and reports
        /// progress once per curve. Cancelling part way returns an empty dictionary, not partial
        /// results. Dictionary.Add throws if the same curve object appears twice in LineCurves.
        /// </summary>
        public Dictionary<LineCurve, Stat> Calc(long startDepth, long endDepth)
        {
            Dictionary<LineCurve, Stat> res = new Dictionary<LineCurve, Stat>();
            foreach (LineCurve c in Planshet.LineCurves)
                res.Add(c, new Stat());
            var totalProgress = res.Count;
            var currentProgress = 0;
            foreach (var curve in res.Keys)
            {
                Progress.SetValue(currentProgress++, totalProgress);
                for (var d = startDepth; d <= endDepth; d += RecSession.Step)
                {
                    if (Progress.Canceling)
                        return new Dictionary<LineCurve, Stat>();
                    var value = RecSession.GetValue(curve.Name, d - curve.RecordPointCm);
                    if (value.HasValue && !double.IsNaN(value.Value))
                        res[curve].Add(value.Value);
                }
            }
            return res;
        }
    }
}
