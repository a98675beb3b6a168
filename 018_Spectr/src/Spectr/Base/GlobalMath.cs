/*
 * Measures a spectrum peak's width against its position, and provides least-squares line fitting
 * and simple statistics over column ranges of an IProcessIterator. GetRes copies a ZedGraph curve
 * into a one-row iterator, picks the point nearest a given X and passes that channel to
 * GetResolution. GetResolution fits a straight background over a window with LSQLinFit and
 * subtracts it into a copy. It then finds the maximum, the side minima and the half-level
 * crossings, and adds the background back to the reported amplitudes. Correlation combines Mean,
 * Dispersion and Covar.
 */
using Spectr.CO73.Model;
using Spectr.Graphs;
using System;
using ZedGraph;

namespace Spectr.Base
{
    public static class GlobalMath
    {
        public static void Exchange(ref int a0, ref int a1, bool flag) { if (flag) { int h = a1; a1 = a0; a0 = h; } }
        /// <summary>
        /// Fits y = res_a*ch + res_b over columns col0 up to but not including col1 with the normal
        /// equations; fewer than two columns gives zeros and false. Example: values 1 and 3 at
        /// channels 0 and 1 give res_a = (2*3-1*4)/(2*1-1) = 2 and res_b = (4-2)/2 = 1.
        /// </summary>
        public static bool LSQLinFit(IProcessIterator src, int row, int col0, int col1, out double res_a, out double res_b)
        {
            Exchange(ref col0, ref col1, col0 > col1);
            int N = col1 - col0;
            if (N < 2) { res_b = 0; res_a = 0; return false; }
            double sm0 = 0;
            double sm1 = 0;
            double sm3 = 0;
            double sm2ch = 0;
            for (int ch = col0; ch < col1; ch++)
            {
                sm0 += ch;
                sm1 += ch * ch;
                sm3 += src[row, ch];
                sm2ch += src[row, ch] * ch;
            }

            res_a = (N * sm2ch - sm0 * sm3) / (N * sm1 - sm0 * sm0);
            res_b = (sm3 - res_a * sm0) / N;
            return true;
        }


        public class ResData
        {
            public double PeakPos, LPos, RPos, PeakAmp, RAmp, LAmp, Resolution, x0, y0, x1, y1;
            /// <summary>
            /// True when the peak rises more than 50 above the average of the two side minima.
            /// </summary>
            public bool IsActual => PeakAmp - (RAmp + LAmp) / 2.0 > 50;
        }

        public static ResData GetRes(CurveItem ci, double xPos)
        {
            IPointList pl = ci.Points;
            if (pl == null) return null;
            int count = pl.Count;
            if (count == 0) return null;
            IProcessIterator src = new SpecPointIterator(1, count);
            int chnl = 0;
            double delta = Math.Abs(xPos - pl[0].X);
            double X0 = ci[0].X, X1 = ci[1].X;
            src.SetScale(0, X1 - X0, X0);
            // Each point from index 1 on stores its Y, its X with the flag set and its index with
            // the flag cleared, while the index closest to xPos is tracked.
            for (int i = 1; i < count; i++)
            {
                var pp = pl[i];
                src[0, i] = pp.Y;
                src.SetX(0, i, pp.X, true);
                src.SetX(0, i, i, false);
                var d = Math.Abs(xPos - pp.X);
                if (d < delta) { chnl = i; delta = d; }
            }
            return GetResolution(src, 0, chnl, chnl / 10.0, 0, 0.2);
        }

        public static ResData GetResolution(IProcessIterator src, int row, double chnl, double a, double b, double maxRes)
        {
            // The window half-width is maxRes times the channel, held within 10..30 columns;
            // channel 100 with 0.2 gives 20, and channel 20 gives 4, which is raised to 10.
            double delta = chnl * maxRes;
            if (delta < 10) delta = 10;
            if (delta > 30) delta = 30;
            // Moves the channel inward so the window fits the row: near the end it becomes
            // ColCount - delta, near the start it becomes delta.
            if (chnl + delta >= src.ColCount) chnl -= (chnl + delta - src.ColCount);
            if (chnl - delta < 0) chnl -= chnl - delta;
            int col0 = (int)(chnl > delta ? chnl - delta : 0);
            int col1 = (int)(chnl + delta < src.ColCount ? chnl + delta : src.ColCount - 1);
            // The background line is fitted over the window but removed from the whole row, so the
            // later searches see the peak alone.
            LSQLinFit(src, row, col0, col1, out double ka, out double kb);
            IProcessIterator dat = new DoubleIterator(1, src.ColCount);
            for (int i = 0; i < src.ColCount; i++) dat[0, i] = src[row, i] - (ka * i + kb);
            row = 0;
            ResData rd = new ResData();
            int max = col0;
            double amp = dat[row, col0];
            for (int i = col0 + 1; i <= col1; i++)
                if (dat[row, i] > amp) { amp = dat[row, i]; max = i; }

            a *= chnl; a /= max;
            // A maximum on either window edge means no interior peak, so no result is given.
            if (max == col0 || max == col1)
            {
                return null;
            }
            delta *= 2;
            col0 = max > delta ? max - (int)delta : 0;
            col1 = max + delta < dat.ColCount ? max + (int)delta : dat.ColCount - 1;

            rd.PeakPos = max; rd.PeakAmp = amp;

            int lidx = max;
            double lamp = amp;
            for (int i = max - 2; i >= col0; i--)
                if (dat[row, i] < lamp) { lamp = dat[row, i]; lidx = i; }

            rd.LPos = lidx; rd.LAmp = lamp;

            int ridx = max;
            double ramp = amp;
            for (int i = max + 2; i < col1; i++)
                if (dat[row, i] < ramp) { ramp = dat[row, i]; ridx = i; }

            rd.RPos = ridx; rd.RAmp = ramp;

            // Half-levels lie midway between the peak and each side minimum, so the left and right
            // levels can differ.
            double y0 = (amp + lamp) / 2;
            double y1 = (amp + ramp) / 2;
            rd.y0 = y0; rd.y1 = y1;

            lidx = col0;
            ridx = col1;

            // The crossings are the first columns outward from the peak that fall below the
            // half-level; if none is found, the window edge is kept and the whole window becomes
            // the width.
            for (int i = max - 1; i >= col0; i--)
                if (dat[row, i] < y0 && dat[row, i + 1] >= y0) { lidx = i; break; }
            for (int i = max + 1; i < col1; i++)
                if (dat[row, i] < y1 && dat[row, i - 1] >= y1) { ridx = i; break; }
            delta = 0;
            if (lidx == col0 || ridx == col1)
            {
                delta = col1 - col0;
                rd.x0 = col0;
                rd.x1 = col1;
            }
            else
            {
                // Linear interpolation between neighbouring columns: values 40 and 80 with y0 = 50
                // place x0 a quarter column past lidx.
                rd.x0 = lidx + (y0 - dat[row, lidx]) / (dat[row, lidx + 1] - dat[row, lidx]);
                rd.x1 = ridx - 1 + (y1 - dat[row, ridx - 1]) / (dat[row, ridx] - dat[row, ridx - 1]);
                delta += rd.x1;
                delta -= rd.x0;
            }

            rd.LAmp += ka * rd.LPos + kb;
            rd.RAmp += ka * rd.RPos + kb;
            rd.PeakAmp += ka * rd.PeakPos + kb;
            rd.y0 += ka * rd.x0 + kb;
            rd.y1 += ka * rd.x1 + kb;

            // Width over position in scaled units, in percent; width 10 at peak 500 with b = 0
            // gives 2.
            double E = a * rd.PeakPos + b;
            double dE = delta * a;
            rd.Resolution = dE / E * 100;

            return rd;
        }

        public static double Mean(IProcessIterator src, int row, int col0, int col1)
        {
            Exchange(ref col0, ref col1, col0 > col1);
            double sm = 0;
            for (int col = col0; col <= col1; col++)
            {
                sm += src[row, col];
            }
            // Ranges are inclusive and swapped if reversed, so col0 = 5, col1 = 3 averages three
            // columns.
            return sm / (col1 - col0 + 1);
        }
        /// <summary>
        /// Mean squared deviation about the given mean; with the default 0 it is the mean square.
        /// </summary>
        public static double Dispersion(IProcessIterator src, int row, int col0, int col1, double mean = 0)
        {
            Exchange(ref col0, ref col1, col0 > col1);
            double sm = 0;
            for (int col = col0; col <= col1; col++)
            {
                double d = src[row, col] - mean; sm += d * d;
            }
            return sm / (col1 - col0 + 1);
        }
        public static double Covar(IProcessIterator src0, int row0, int col00, int col01, double mean0,
                          IProcessIterator src1, int row1, int col10, double mean1)
        {
            Exchange(ref col00, ref col01, col00 > col01);
            double sm = 0;
            // The offset aligns col00 of the first row with col10 of the second, so both ranges
            // have the same length.
            int delta = -col00 + col10;
            for (int col = col00; col <= col01; col++)
            {
                sm += (src0[row0, col] - mean0) * (src1[row1, col + delta] - mean1);
            }
            return sm / (col01 - col00 + 1);
        }
        /// <summary>
        /// A constant range makes both the covariance and the deviation zero, which gives NaN.
        /// </summary>
        public static double Correlation(IProcessIterator src0, int row0, int col00, int col01,
                                 IProcessIterator src1, int row1, int col10)
        {
            Exchange(ref col00, ref col01, col00 > col01);
            int delta = col01 - col00;
            double m0 = Mean(src0, row0, col00, col01);
            double m1 = Mean(src1, row1, col10, col10 + delta);
            double cov = Covar(src0, row0, col00, col01, m0, src1, row1, col10, m1);
            double s0 = Math.Sqrt(Dispersion(src0, row0, col00, col01, m0));
            double s1 = Math.Sqrt(Dispersion(src1, row1, col10, col10 + delta, m1));
            return cov / (s0 * s1);
        }
    }
}
