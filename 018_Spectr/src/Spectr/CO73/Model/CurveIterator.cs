/*
 * Presents one curve as a single-column IProcessIterator. Sample values live in Data.Data and each
 * row's position (depth) lives in Data.DepthData. The column argument is ignored everywhere, and
 * the scale and X accessors all read or write the depth array.
 */
using System;

namespace Spectr.CO73.Model
{
    public class CurveIterator:IProcessIterator
    {
        /// <summary>
        /// The indexer tolerates a null Data. RowCount, the scale and X members, and the array
        /// getters dereference it directly.
        /// </summary>
        CurveData Data = null;
        /// <summary>
        /// Vert selects a VCurveData; IsVCurve later reports that choice.
        /// </summary>
        public CurveIterator(int rowCnt, Boolean Vert = false)
        {
            if (Vert)
                Data = new VCurveData(rowCnt);
            else
                Data = new CurveData(rowCnt);
        }

        public bool IsVCurve()
        {
            return Data != null && Data is VCurveData;
        }
        /// <summary>
        /// Wraps the given instance without copying it, so writes through this iterator change cd
        /// itself.
        /// </summary>
        public CurveIterator(CurveData cd)
        {
            Data = cd;
        }
        /// <summary>
        /// The column index is ignored. Rows outside 0..Length-1 read as 0, and writes to them are
        /// silently dropped.
        /// </summary>
        public double this[int row, int col]
        {
            get
            {
                if (Data == null || row < 0 || row >= Data.Length) return 0;
                return Data.Data[row];
            }
            set
            {
                if (Data == null || row < 0 || row >= Data.Length) return;
                Data.Data[row] = value;
            }
        }

        public int ColCount
        {
            get { return 1; }
        }

        public int RowCount
        {
            get { return Data.Length; }
        }

        public object GetRawData
        {
            get { return Data; }
        }

        /// <summary>
        /// Ignores C and returns the stored depth of the row.
        /// </summary>
        public double CToE(int row, double C)
        {
            return Data.DepthData[row];
        }

        public double EToC(int row, double E)
        {
            return Data.EToC(E);
        }

        /// <summary>
        /// Reports a zero factor and the row depth as offset, so the row's scale is simply its
        /// depth.
        /// </summary>
        public void GetScale(int row, out double a, out double b)
        {
            a = 0;
            b = Data.DepthData[row];
        }

        /// <summary>
        /// With Xfl set this returns the depth; otherwise it returns the row index itself.
        /// </summary>
        public double GetX(int row, int col, bool Xfl = false)
        {
            return (Xfl) ? Data.DepthData[row] : row;
        }

        /// <summary>
        /// Only z0 is kept, as the row depth; v is ignored.
        /// </summary>
        public void SetScale(int row, double v, double z0)
        {
            Data.DepthData[row] = z0;
        }

        public void SetX(int row, int col, double X, bool Xfl = false)
        {
            Data.DepthData[row] = X;
        }

        /// <summary>
        /// Always builds a plain CurveData, even when the source is a VCurveData. Values and depths
        /// are copied row by row into new arrays.
        /// </summary>
        public IProcessIterator GetFullCopy()
        {
            int rowCount = this.RowCount;
            CurveIterator Dst = new CurveIterator(rowCount, false);
            for (int row = 0; row < rowCount; row++)
            {
                Dst[row, 0] = this[row, 0];
                Dst.SetX(row, 0, GetX(row, 0, true));
            }
            return Dst;
        }

        /// <summary>
        /// idx and vert are ignored. The result is a fresh copy of the depths, so changing it does
        /// not touch Data.
        /// </summary>
        public double[] GetXArray(int idx, bool vert = false)
        {
            double[] Res = new double[Data.Length];
            for (int i = 0; i < Data.Length; i++)
            {
                Res[i] = Data.DepthData[i];
            }
            return Res;
        }

        /// <summary>
        /// Returns a fresh copy of the sample values; idx and vert are ignored.
        /// </summary>
        public double[] GetYArray(int idx, bool vert = false)
        {
            double[] Res = new double[Data.Length];
            for (int i = 0; i < Data.Length; i++)
            {
                Res[i] = Data.Data[i];
            }
            return Res;
        }
    }
}
