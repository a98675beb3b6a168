/*
 * Builds a calibration table over a grid of temperature setpoints (Temps) and radius setpoints
 * (Rads) and uses it to turn raw readings into radii. AddFrame collects samples of RadCount
 * channels plus a temperature channel, and SaveAvgFrame averages them into one grid point, storing
 * the averaged temperature in ResTemp and the channel array in ResRads. Complited is true once
 * every grid point is filled, and only then can Calc run. Calc corrects each channel for
 * temperature by interpolating between setpoints, then maps the corrected value to a radius by
 * interpolating along Rads. SaveToFile and ReadFromFile store the table as line-based text.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;

namespace Brideno.Plugins
{
    public class PFT_CLB_Frame
    {
        public double[] R { get; set; }
        public double T { get; set; }
        

        public PFT_CLB_Frame(double[] r, double t)
        {
            R = r;
            T = t;
        }
    }


    public class PFT_90_CLB
    {
        

        /// <summary>
        /// Five temperature setpoints, ten radius setpoints spaced 10 apart, and 60 channels.
        /// </summary>
        public static PFT_90_CLB GetDefaultCLB()
        {
            return new PFT_90_CLB(new decimal[] { 20, 40, 60, 80, 100 }, new decimal[] { 50, 60, 70, 80, 90, 100, 110, 120, 130, 140 }, 60);
        }

        public static string Ext { get { return ".pftclb"; } }

        public decimal[] Temps { get; set; }
        public decimal[] Rads { get; set; }
        /// <summary>
        /// Channel names are this prefix plus a 1-based index, "k_r1" through "k_r60" by default.
        /// </summary>
        public string ChPref { get; set; } = "k_r";
        public string TempCh { get; set; } = "k_t";
        public List<PFT_CLB_Frame> Frames { get; set; } = new List<PFT_CLB_Frame>();
        public int RadCount { get; set; } = 60;
        public Dictionary<decimal, double> ResTemp { get; set; } = new Dictionary<decimal, double>();
        public Dictionary<decimal, Dictionary<decimal, double[]>> ResRads { get; set; } = new Dictionary<decimal, Dictionary<decimal, double[]>>();

        public PFT_90_CLB(decimal[] temps, decimal[] rads, int radCount)
        {
            RadCount = radCount;
            Temps = temps;
            Rads = rads;
            // Reset must run here because it creates the inner dictionary for each temperature,
            // which SaveAvgFrame and ReadFromFile index without checking.
            Reset();
        }


        /// <summary>
        /// A channel missing from the data is left at 0, and the temperature is 0 when its channel
        /// is absent.
        /// </summary>
        public void AddFrame(RegistredData data)
        {
            double[] r = new double[RadCount];
            double temp = 0;
            for (var i = 0; i < RadCount; i++)
            {
                var ch = this.ChPref + (i + 1).ToString();
                if (data.Chanels.ContainsKey(ch)) r[i] = data.Chanels[ch];
            }
            if (data.Chanels.ContainsKey(this.TempCh)) temp = data.Chanels[TempCh];
            Frames.Add(new PFT_CLB_Frame(r, temp));
        }

        /// <summary>
        /// Averages all collected frames into the point (CurT, CurR), overwriting any earlier
        /// value, then empties Frames; for example, two frames with R[0] of 10 and 12 store 11.
        /// With no frames every average is NaN, and CurT must be one of Temps or the ResRads lookup
        /// throws.
        /// </summary>
        public void SaveAvgFrame(decimal CurT, decimal CurR)
        {
            double[] r = new double[RadCount];
            double t = 0;
            for (int f = 0; f < Frames.Count; f++)
            {
                for (int i = 0; i < RadCount; i++)
                {
                    r[i] += Frames[f].R[i];
                }
                t += Frames[f].T;
            }
            for (int i = 0; i < RadCount; i++)
            {
                r[i] /= Frames.Count;
            }
            t /= Frames.Count;

            if (ResTemp.ContainsKey(CurT)) ResTemp[CurT] = t;
            else ResTemp.Add(CurT, t);

            if (ResRads[CurT].ContainsKey(CurR)) ResRads[CurT][CurR] = r;
            else ResRads[CurT].Add(CurR, r);

            Frames.Clear();
        }

        /// <summary>
        /// True only when every Temps by Rads pair has both a temperature and a channel array.
        /// </summary>
        public bool Complited
        {
            get
            {
                foreach (var t in Temps)
                {
                    foreach (var r in Rads)
                    {
                        if (!IsComplited(t, r)) return false;
                    }
                }
                return true;
            }
        }

        public bool IsComplited(decimal t, decimal r)
        {
            return ResTemp.ContainsKey(t) && ResRads.ContainsKey(t) && ResRads[t].ContainsKey(r);
        }


        public void Reset()
        {
            ResRads.Clear();
            ResTemp.Clear();
            foreach (var t in Temps)
            {
                ResRads.Add(t, new Dictionary<decimal, double[]>());
            }
        }

        /// <summary>
        /// Writes "TEMP=" and "T=" lines for each temperature, then a "RAD=" line and a line of
        /// "R1=...; R2=...; " values, rounded to 8 digits, for each radius. Numbers use the current
        /// culture's format. Every grid point must be filled or a lookup throws.
        /// </summary>
        public void SaveToFile(string fileName)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var t in Temps)
            {
                sb.AppendLine($"TEMP={t}\r\nT={ResTemp[t]}");
                foreach (var r in Rads)
                {
                    sb.AppendLine($"RAD={r}");
                    for (int i = 0; i < RadCount; i++)
                    {
                        sb.Append($"R{i + 1}={Math.Round(ResRads[t][r][i], 8)}; ");
                    }
                    sb.AppendLine();
                }
            }
            File.WriteAllText(fileName, sb.ToString());
        }

        /// <summary>
        /// Clears existing results first, then reads line by line, remembering the last TEMP and
        /// RAD values seen, so each T= or R1= line applies to the most recent headers above it.
        /// </summary>
        public void ReadFromFile(string fileName)
        {
            Reset();
            string[] ls = File.ReadAllLines(fileName);
            decimal temp = 0;
            decimal rad = 0;
            foreach (var l in ls)
            {
                decimal value = 0;
                double val = 0;
                if (l.StartsWith("TEMP="))
                {
                    var ss = l.Split(new char[] { '=' });
                    if (ss.Length == 2 && Decimal.TryParse(ss[1].NormDecimal(), out value)) temp = value;
                }
                if (l.StartsWith("T="))
                {
                    var ss = l.Split(new char[] { '=' });
                    // A measured temperature is kept only for a setpoint listed in Temps.
                    if (ss.Length == 2 && Double.TryParse(ss[1].NormDecimal(), out val) && Temps.ToList().Contains(temp))
                    {
                        if (ResTemp.ContainsKey(temp)) ResTemp[temp] = val;
                        else ResTemp.Add(temp, val);
                    }
                }
                if (l.StartsWith("RAD="))
                {
                    var ss = l.Split(new char[] { '=' });
                    if (ss.Length == 2 && decimal.TryParse(ss[1].NormDecimal(), out value)) rad = value;
                }
                // Channel lines are kept only under a known temperature and only if exactly
                // RadCount values parse. The radius key is not checked against Rads.
                if (l.StartsWith("R1=") && ResRads.ContainsKey(temp))
                {
                    var ss = l.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    List<double> vs = new List<double>();
                    foreach (var s in ss)
                    {
                        var sss = s.Split(new char[] { '=' });
                        if (sss.Length == 2 && Double.TryParse(sss[1].NormDecimal(), out val)) vs.Add(val);
                    }
                    if (vs.Count == RadCount)
                    {
                        if (ResRads[temp].ContainsKey(rad))
                        {
                            ResRads[temp][rad] = vs.ToArray();
                        }
                        else
                        {
                            ResRads[temp].Add(rad, vs.ToArray());
                        }
                    }
                }
            }
        }



        /// <summary>
        /// K weights the blend R[T1] - K*(R[T2] - R[T3]) across temperature setpoints. OK fails on
        /// a NaN K or on any zero key, so a setpoint of 0 can never be used.
        /// </summary>
        private class KCoef
        {
            public double K { get; set; }
            public decimal T1 { get; set; }
            public decimal T2 { get; set; }
            public decimal T3 { get; set; }
            public bool OK { get { return !Double.IsNaN(K) && T1 != 0 && T2 != 0 && T3 != 0; } }
        }

        /// <summary>
        /// Assumes at least two setpoints with measured temperatures rising in Temps order. For
        /// example, if 20 and 40 measured 21 and 41, t=31 gives K=(41-31)/(41-21)=0.5, with
        /// T1=T2=40 and T3=20, which is the midpoint of the two tables. If no bracket matches, K
        /// stays NaN.
        /// </summary>
        private KCoef CalcK(double t)
        {
            double k = Double.NaN;
            decimal t1 = default(decimal);
            decimal t2 = default(decimal);
            decimal t3 = default(decimal);

            double t1val = ResTemp[Temps[0]];
            double t2val = ResTemp[Temps[Temps.Length - 1]];

            if (t <= t1val)
            {
                // Below the first measured temperature K is positive, so the blend extrapolates
                // past Temps[0] away from Temps[1]; t=11 with the values above gives K=0.5.
                k = ((t1val - t) / (ResTemp[Temps[1]] - t1val));
                t1 = Temps[0];
                t2 = Temps[1];
                t3 = Temps[0];
            }
            else if (t >= t2val)
            {
                k = (t - t2val) / (t2val - ResTemp[Temps[Temps.Length - 2]]);
                // K is made negative, so the blend steps beyond the last table in the direction of
                // its slope from the next-to-last one.
                k = -k;
                t1 = Temps[Temps.Length - 1];
                t2 = Temps[Temps.Length - 1];
                t3 = Temps[Temps.Length - 2];
            }
            else
            {
                for (int i = 0; i < Temps.Length - 1; i++)
                {
                    if (t >= ResTemp[Temps[i]] && t < ResTemp[Temps[i + 1]])
                    {
                        k = ((ResTemp[Temps[i + 1]] - t) / (ResTemp[Temps[i + 1]] - ResTemp[Temps[i]]));
                        t1 = Temps[i + 1];
                        t2 = Temps[i + 1];
                        t3 = Temps[i];
                        break;
                    }
                }
            }
            return new KCoef() { K = k, T1 = t1, T2 = t2, T3 = t3 };
        }

        /// <summary>
        /// Returns null when the table is incomplete or no temperature bracket was found; r must
        /// hold at least RadCount readings.
        /// </summary>
        public double[] Calc(double[] r, double t)
        {
            if (this.Complited)
            {
                double[] result = new double[RadCount];
                KCoef k = CalcK(t);

                if (k.OK)
                {
                    for (int i = 0; i < RadCount; i++)
                    {
                        result[i] = Calc(r[i], i, k);
                    }
                    return result;
                }
            }
            return null;

        }
        /// <summary>
        /// Builds vr, the temperature-corrected value of channel num at each radius setpoint. The
        /// branches assume vr falls as the radius grows, and the grid is treated as evenly spaced
        /// with step delta (10 for the defaults). The result stays NaN if no segment matches.
        /// </summary>
        private double Calc(double r, int num, KCoef k)
        {
            double result = Double.NaN;
            if (this.Complited)
            {
                double[] vr = new double[Rads.Length];
                for (int i = 0; i < vr.Length; i++)
                {
                    decimal rad = Rads[i];
                    vr[i] = ResRads[k.T1][rad][num] - k.K * (ResRads[k.T2][rad][num] - ResRads[k.T3][rad][num]);
                }

                double delta = (double)(Rads[Rads.Length - 1] - Rads[0]) / (Rads.Length - 1);
                if (r >= vr[0])
                {
                    // Extrapolates below the first radius; with vr[0]=5, vr[1]=3 and r=6 this
                    // gives 50 - 10*1/2 = 45.
                    result = (double)Rads[0] - (double)delta * (r - vr[0]) / (vr[0] - vr[1]);
                }
                else if (r <= vr[vr.Length - 1])
                {
                    result = (double)Rads[Rads.Length - 1] + (double)delta * ((vr[vr.Length - 1] - r) / (vr[vr.Length - 2] - vr[vr.Length - 1]));
                }
                else
                {
                    for (int i = 0; i < vr.Length; i++)
                    {
                        if (r < vr[i] && r >= vr[i + 1])
                        {
                            // Linear interpolation inside a segment; with vr of 5 and 3 at radii
                            // 50 and 60, r=4 gives 60 - 10*1/2 = 55. The loop does not break, so
                            // the last matching segment wins.
                            result = (double)Rads[i + 1] - (double)delta * (r - vr[i + 1]) / (vr[i] - vr[i + 1]);
                        }
                    }
                }
            }
            return result;
        }
    }
}
