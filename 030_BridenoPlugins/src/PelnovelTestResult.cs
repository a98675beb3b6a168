/*
 * Records one numbered test run: the constructor stamps the start time and creates an empty point
 * list, callers add points to Points, then call Stop to stamp the end time. Zenit, Azimut, N and
 * Vizir are recomputed on each read as the mean of the points' non-NaN values, and ToString
 * formats the run as a text summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Brideno.Plugins
{
    public class PelnovelTestResult
    {
        private int _Num;
        public int Num {
            get { return this._Num; }
            set { this._Num = value; }
        }

        /// <summary>
        /// The getter returns the live list, so points callers add to it feed straight into the
        /// averages.
        /// </summary>
        private List<PelnovelTestPoint> _Points;
        public List<PelnovelTestPoint> Points
        {
            get { return _Points; }
            set { _Points = value; }
        }

        private DateTime _StartTime;
        public DateTime StartTime
        {
            get { return this._StartTime; }
            set { this._StartTime = value; }
        }

        private DateTime _StopTime;
        public DateTime StopTime
        {
            set { this._StopTime = value; }
            get { return this._StopTime; }
        }

        public double Zenit
        {
            get
            {
                // When no point has a non-NaN Zenit, including when Points is empty, this returns NaN.
                return Points.Where(p => !Double.IsNaN(p.Zenit)).Select(p => p.Zenit).DefaultIfEmpty(Double.NaN).Average();
            }
        }

        public double Azimut
        {
            get
            {
                // DefaultIfEmpty supplies NaN so Average never sees an empty sequence, which would
                // throw InvalidOperationException; values 1.0, NaN and 3.0 average to 2.0.
                return Points.Where(p => !Double.IsNaN(p.Azimut)).Select(p => p.Azimut).DefaultIfEmpty(Double.NaN).Average();
            }
        }

        public double N
        {
            get
            {
                return Points.Where(p => !Double.IsNaN(p.N)).Select(p => p.N).DefaultIfEmpty(Double.NaN).Average();
            }
        }

        public double Vizir
        {
            get
            {
                return Points.Where(p => !Double.IsNaN(p.Vizir)).Select(p => p.Vizir).DefaultIfEmpty(Double.NaN).Average();
            }
        }
        /// <summary>
        /// Until Stop is called, StopTime holds default(DateTime), so TimeS is a large negative
        /// number; read it after Stop.
        /// </summary>
        public double TimeS { 
            get { return (this.StopTime - this.StartTime).TotalSeconds; }
        }

        public PelnovelTestResult(int num)
        {
            this.Num = num;
            this.Points = new List<PelnovelTestPoint>();
            this.StartTime = DateTime.Now;
        }

        public void Stop()
        {
            this.StopTime = DateTime.Now;
        }

        private double GetSpan(double[] a)
        {
            return a.Max()-a.Min();
        }

        public override string ToString()
        {
            // The date and time land on the same first line as the test number, since AppendLine
            // adds its newline only after them. NaN averages print as NaN.
            StringBuilder pts = new StringBuilder("Test " + this.Num.ToString());
            pts.AppendLine(StartTime.ToShortDateString() + " " + StartTime.ToShortTimeString());
            pts.AppendLine("TimeS=" + TimeS.ToString("0.0") + ", Points=" + Utils.GetNumericString(this.Points.Count, "я","и","ей"));
            pts.AppendLine("Zenit=" + Zenit.ToString("0.000"));
            pts.AppendLine("Azimut=" + Azimut.ToString("0.000"));
            pts.AppendLine("N=" + N.ToString("0.000"));
            pts.AppendLine("Vizir=" + Vizir.ToString("0.000"));
            pts.AppendLine();
            return pts.ToString();
        }
    }
}
