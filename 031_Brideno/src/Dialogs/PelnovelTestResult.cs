/*
 * Holds the frames collected for one tool position and reduces them to averages of zenith,
 * azimuth, magnetic inclination and visir, plus a text block for the protocol. The constructor
 * stamps the start time, callers append points, and Stop stamps the end time. Each average ignores
 * NaN values and returns NaN when no value remains.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Brideno.Dialogs
{
    public class PelnovelTestResult
    {
        public int Num { get; set; }
        public List<PelnovelTestPoint> Points { get; set; }

        /// <summary>
        /// Время начала замера
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// Время окончания замера
        /// </summary>
        public DateTime StopTime { get; set; }
        /// <summary>
        /// Среднее значение зенита
        /// </summary>
        public double Zenit
        {
            get
            {
                if (ZenitPoints.Length > 0)
                {
                    return ZenitPoints.Average();
                }
                else
                {
                    return double.NaN;
                }
            }
        }
        public double Azimut
        {
            get
            {
                if (AzimutPoints.Length > 0)
                {
                    return AzimutPoints.Average();
                }
                else
                {
                    return double.NaN;
                }
            }
        }

        public double N
        {
            get
            {
                if (NPoints.Length > 0)
                {
                    return NPoints.Average();
                }
                else
                {
                    return double.NaN;
                }
            }
        }

        public double Vizir
        {
            get
            {
                if(VizirPoints.Length > 0)
                {
                    return VizirPoints.Average();
                }
                else
                {
                    return double.NaN;
                }
            }
        }

        /// <summary>
        /// Each of these arrays is rebuilt from Points on every read. For zenith values 1.0, NaN
        /// and 2.0 the array is {1.0, 2.0}, so Zenit returns 1.5.
        /// </summary>
        public double[] ZenitPoints => Points.Where(p => !double.IsNaN(p.Zenit)).Select(p => p.Zenit).ToArray();
        public double[] AzimutPoints => Points.Where(p => !double.IsNaN(p.Azimut)).Select(p => p.Azimut).ToArray();
        public double[] NPoints => Points.Where(p => !double.IsNaN(p.N)).Select(p => p.N).ToArray();
        public double[] VizirPoints => Points.Where(p => !double.IsNaN(p.Vizir)).Select(p => p.Vizir).ToArray();

        /// <summary>
        /// Длительность теста
        /// </summary>
        public double TimeS => (StopTime - StartTime).TotalSeconds;

        /// <summary>
        /// StopTime is set only here, so TimeS gives a meaningful duration only after this call;
        /// SaveResult in the form calls it before printing.
        /// </summary>
        public void Stop()
        {
            StopTime = DateTime.Now;
        }

        private double CaclDelta(double[] vals)
        {
            return vals.Max() - vals.Min();
        }

        /// <summary>
        /// The measurement clock starts when the object is created, not when the first point
        /// arrives.
        /// </summary>
        public PelnovelTestResult(int num)
        {
            Points = new List<PelnovelTestPoint>();
            StartTime = DateTime.Now;
            Num = num;
        }

        /// <summary>
        /// Formats with two decimals, so 10 and 10.5 give "10.25". An empty array prints the
        /// no-data text instead of NaN.
        /// </summary>
        private string GetAvgString(double[] vals)
        {
            if(vals.Length == 0)
            {
                return "Нет данных";
            }
            return vals.Average().ToString("0.00");
        }

        /// <summary>
        /// The block ends with a blank line, which keeps consecutive results apart when they are
        /// appended to the report.
        /// </summary>
        public override string ToString()
        {
            StringBuilder account = new StringBuilder($"Измерение №{Num}\r\n");
            account.AppendLine("Время начала: " + StartTime.ToShortDateString() + " " + StartTime.ToShortTimeString());
            account.AppendLine("Продолжительность: " + TimeS.ToString("0") + 
                " с (" + Points.Count.GetNumericString("кадр", "кадров", "кадра") + ")");

            account.AppendLine("Среднее значение Зенит: " + GetAvgString(ZenitPoints));
            account.AppendLine("Среднее значение Азимут: " + GetAvgString(AzimutPoints));
            account.AppendLine("Среднее значение Магн. накл: " + GetAvgString(NPoints));
            account.AppendLine("Среднее значение Визир: " + GetAvgString(VizirPoints));
            account.AppendLine();
            return account.ToString();
        }
    }
}
