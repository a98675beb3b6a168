/*
 * Subtracts the second source, scaled by Ratio, from the first, element by element. The result has
 * the first source's size and iterator type, and for SpecPointIterator it also copies the first
 * source's scale.
 */
using System;
using System.Windows.Forms;

namespace Spectr.CO73.Model
{
    public class SubModifier : IModifier
    {
        public Control GetControl()
        {
            return null;
        }

        /// <summary>
        /// Defaults to 0, in which case the result equals a copy of src[0].
        /// </summary>
        public double Ratio { get; set; }

        /// <summary>
        /// src must contain at least two iterators. src[1] is indexed over src[0]'s rows and
        /// columns. A source type other than DoubleIterator or SpecPointIterator leaves Dst null.
        /// </summary>
        public IProcessIterator Modify(IProcessIterator[] src, Action<int, int> callback)
        {
            int rowCount = src[0].RowCount;
            int colCount = src[0].ColCount;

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
                    Dst[i, j] = src[0][i, j] - src[1][i, j] * Ratio;
                }
                if (Dst is SpecPointIterator)
                {
                    (Dst.GetRawData as SpecData[])[i].Scale0 = (src[0].GetRawData as SpecData[])[i].Scale0;
                    (Dst.GetRawData as SpecData[])[i].ScaleStep = (src[0].GetRawData as SpecData[])[i].ScaleStep;
                }
            }

            return Dst;
        }
    }
}
