/*
 * Collects the points of one test run and reduces each channel to an outlier-resistant average.
 * Each PelnovelTestPoint reads zenith, azimuth, magnetic inclination and vizir from a recorded
 * step by channel name, using NaN for any channel that is not found. The result's point arrays
 * drop NaN entries, and FindAverage averages only the values near the overall mean. The
 * constructor stamps StartTime and Stop stamps StopTime, so Stop must be called before TimeS and
 * ToString report a real duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Dialogs
{
    public class PelnovelTestResult
    {
        public  int             Num               { get; set; }
        /// <summary>
        /// Starts empty from the constructor; the averages and arrays below recompute from it on
        /// every read, so points appended later are included.
        /// </summary>
        public  List<PelnovelTestPoint> Points     { get; set; }

        public DateTime  StartTime    { get; set; }
        public DateTime  StopTime     { get; set; }

        public double    Zenit
        {
            get
            {
                return FindAverage(this.ZenitPoints);
            }
        }
        public double    Azimut 
        {
            get
            {
                return FindAverage(this.AzimutPoints);
            }
        }
        public double    N
        {
            get
            {
                return FindAverage(this.NPoints);
            }
        }
        public double Vizir
        {
            get
            {
                return FindAverage(this.VizirPoints);
            }
        }

        /// <summary>
        /// Leaves out NaN readings so that a channel missing from some steps does not turn the
        /// whole average into NaN.
        /// </summary>
        public double[] ZenitPoints
        {
            get
            {
                return this.Points.Where(p => !double.IsNaN(p.Zenit)).Select(p => p.Zenit).ToArray();
            }
        }
        public double[] AzimutPoints
        {
            get
            {
                return this.Points.Where(p => !double.IsNaN(p.Azimut)).Select(p => p.Azimut).ToArray();
            }
        }
        public double[] NPoints
        {
            get
            {
                return this.Points.Where(p => !double.IsNaN(p.N)).Select(p => p.N).ToArray();
            }
        }
        public double[] VizirPoints
        {
            get
            {
                return this.Points.Where(p => !double.IsNaN(p.Vizir)).Select(p => p.Vizir).ToArray();
            }
        }

        /// <summary>
        /// Returns the mean of the values lying strictly within one population standard deviation
        /// of the overall mean. For {1, 2, 3, 10}: the mean is 4 and sdev is sqrt(50/4) ≈ 3.54, so
        /// 10 is dropped and the result is 2. A null or empty array gives 0.
        /// </summary>
        double FindAverage(double[] a)
        {
            if (a == null || a.Count() == 0) return 0;
            var result    = a.Average();
            var sqrDiff   = a.Select(s => Math.Pow(s - result, 2));
            var avSqrDiff = sqrDiff.Average();
            var sdev = Math.Sqrt(avSqrDiff);
            var near = a.Where(s => Math.Abs(s - result) < sdev);
            // With identical values sdev is 0, and with exactly two values each lies exactly sdev
            // away, so the strict test keeps nothing and the plain mean is returned.
            if (!near.Any()) return result;
            var avN = near.Average();
            return avN;
        }

        /// <summary>
        /// StopTime keeps its default value until Stop is called, so reading this earlier gives a
        /// large negative number.
        /// </summary>
        public double TimeS
        {
            get
            {
                return (StopTime  - StartTime).TotalSeconds;
            }
        }

        public void Stop()
        {
            this.StopTime = DateTime.Now;
          
        }

        public PelnovelTestResult( int num)
        {
            this.Num  = num;
            this.Points = new List<PelnovelTestPoint>();
            StartTime = DateTime.Now;
        }

        /// <summary>
        /// Builds a bracketed string of the values at three decimals each, leaving out any value
        /// equal to zero.
        /// </summary>
        private string ArrayToString(double[] a)
        {
            var result = "[";
            foreach (var s in a)
            {
                if (s != 0) result += s.ToString("F3");
            }
            result += "]";
            return result;
        }


        /// <summary>
        /// Produces one tab-separated line: number, start and stop times, duration, then each
        /// channel's average and its raw values. The extra column before Vizir counts points whose
        /// Vizir is not zero, and NaN points are counted too because NaN != 0 is true.
        /// </summary>
        public override string ToString()
        {
            return Num.ToString("D2")                                 + "\t" +
                   StartTime.ToString("HH:mm:ss.fff")                 + "\t" +
                   StopTime.ToString("HH:mm:ss.fff")                  + "\t" +
                   TimeS.ToString("F2")                               + "\t" +
                   this.Zenit.ToString("F3")                          + "\t" +
                   ArrayToString(this.ZenitPoints)                    +"\t" +
                   this.Azimut.ToString("F3")                         + "\t" +
                   ArrayToString(this.AzimutPoints)                   + "\t" +
                   this.N.ToString("F3")                              + "\t" +
                   ArrayToString(this.NPoints)                        + "\t" +
                   this.Points.Where(p=>p.Vizir != 0).Count().ToString() + "\t" +
                   this.Vizir.ToString("F3")                          + "\t" +
                   ArrayToString(this.VizirPoints)                    + "\t" ;
        }
    }

    public class PelnovelTestPoint  
    {
        private double Zen               { get; set; }
        private double Az                { get; set; }
        private double Nn                { get; set; }
        private double Viz               { get; set; }

        /// <summary>
        /// Scans the captions in order and returns RecMed from the RecF entry at the first index
        /// whose caption matches, so RecF must line up with Caption by index.
        /// </summary>
        private double getRec(OneStepRecord d, string n)
        {
            for (int i = 0; i < d.Caption.Count; i++)
            {
                if (string.Compare(d.Caption[i], n, true) == 0) return d.RecF[i].RecMed;
            }

            return double.NaN;
        }

        /// <summary>
        /// Any channel name in p that is missing from d's captions yields NaN for that reading.
        /// </summary>
        public PelnovelTestPoint(OneStepRecord d, InklTestParams p)
        {
            this.Zenit = getRec(d, p.Zenit_ChName);
            this.Azimut = getRec(d, p.Azimut_ChName);
            this.N = getRec(d, p.N_ChName);
            this.Vizir = getRec(d, p.Vizir_ChName);
        }
        public double Zenit
        {
            get { return Zen; }
            set { Zen = value; }
        }
        public double Azimut
        {
            get { return Az; }
            set { Az = value; }
        }
        public double N
        {
            get { return Nn; }
            set { Nn = value; }

        }
        public double Vizir
        {
            get { return Viz; }
            set { Viz = value; }
        }
    }
}
