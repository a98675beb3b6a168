/*
 * Resamples each row of the first source from the grid SrcE0 + k*SrcDE onto DstCnt bins of DstE0 +
 * j*DstDE. Each output bin collects whole source bins plus fractions of the partly covered ones at
 * its edges. The output has the same iterator type as the source, and SpecPointIterator rows
 * receive the destination scale.
 */
using System;
using System.Windows.Forms;

namespace Spectr.CO73.Model
{
    public class RescaleModifier : IModifier
    {
        /// <summary>
        /// The source and destination bin widths differ by default, 22.3 against 20.
        /// </summary>
        public double SrcE0 { get; set; } = 0;
        public double SrcDE { get; set; } = 22.3;
        public double DstE0 { get; set; } = 0;
        public double DstDE { get; set; } = 20.0;
        public int DstCnt { get; set; } = 500;

        public IProcessIterator Modify(IProcessIterator[] src, Action<int, int> callback)
        {

            int rowCount = src[0].RowCount;
            int colCount = DstCnt;
            // Any other source type leaves Dst null, which the first indexer write in DoRescale
            // dereferences.
            IProcessIterator Dst = null;
            if (src[0] is DoubleIterator)
                Dst = new DoubleIterator(rowCount, colCount);
            else if (src[0] is SpecPointIterator)
                Dst = new SpecPointIterator(rowCount, colCount);
            else
                Dst = null;
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    DoRescale(i, j, src[0], Dst, rowCount, colCount, SrcE0, SrcDE, DstE0, DstDE);
                }
                if (Dst is SpecPointIterator)
                {
                    (Dst.GetRawData as SpecData[])[i].Scale0 = DstE0;
                    (Dst.GetRawData as SpecData[])[i].ScaleStep = DstDE;
                }
            }
            return Dst;
        }

        private double ForwardTransform(double idx, double e0, double dE)
        {
            return e0 + idx * dE;
        }

        private double BackwardTransform(double e, double e0, double dE)
        {
            return (e - e0) / dE;
        }

        /// <summary>
        /// Source bin k covers index range [k, k+1). With default scales, j=10 spans energies
        /// 200..220, that is source indices 8.969..9.865, so start=end=9. That gives src[8]*0.031 +
        /// src[9]*0.865. When both edges fall in one source bin, end &lt; start, and that bin
        /// contributes only the covered fraction.
        /// </summary>
        private void DoRescale(int i, int j, IProcessIterator src, IProcessIterator res, int cnti, int cntj, double sE0, double sDE, double dE0, double dDE)
        {
            double e = ForwardTransform(j, dE0, dDE);
            double e1 = e + dDE;

            double cnto = BackwardTransform(e, sE0, sDE);
            double cnto1 = BackwardTransform(e1, sE0, sDE);

            int start = (int)Math.Ceiling(cnto);
            int end = (int)Math.Floor(cnto1);
            double startPart = start - cnto;
            double endPart = cnto1 - end;
            if (end < start)
            {
                res[i, j] = ((start >= 1 && start - 1 < src.ColCount) ? src[i, start - 1] * (cnto1 - cnto) : 0);
            }
            else
            {
                res[i, j] = ((start >= 1 && start < src.ColCount) ? src[i, start - 1] * startPart : 0);
                res[i, j] += ((end >= 0 && end < src.ColCount) ? src[i, end] * endPart : 0);
                for (int k = start; k < end && k < src.ColCount; k++)
                {
                    res[i, j] += src[i, k];
                }
            }
        }

        /// <summary>
        /// Returns null; this modifier offers no settings control.
        /// </summary>
        public Control GetControl()
        {
            return null;
        }
    }
}
