/*
 * Wraps the ellips routine of this partial class for double input. Calc converts each reading to
 * float through xx and passes them, with a sorted copy of the skip indices, to ellips. It copies
 * A, B, E and S into the result only when ellips returns 0.
 */
using System;
using System.Collections.Generic;

namespace Brideno.Plugins
{
    public partial class Ellipse
    {
        private int counter;

        /// <summary>
        /// Same as passing a null skip list, so no index is excluded.
        /// </summary>
        public EllipseCalcData Calc(double[] r )
        {
            return Calc(r, null);
        }

        public EllipseCalcData Calc(double[] r, List<int> skip)
        {
            EllipseCalcData calcData = new EllipseCalcData();
            float ctx = 0, cty = 0, alfa = 0, a = 0, b = 0, e = 0, s = 0;

            // A null skip list becomes an empty one, so ellips always gets a list. A given list is
            // copied before Sort, so the caller's list keeps its order.
            if (skip == null)
                skip = new List<int>();
            else
            {
                skip = new List<int>(skip);
                skip.Sort();
            }

            float[] tmpR = Array.ConvertAll(r, new Converter<double, float>(this.xx));
            try
            {
                int n;
                // Any nonzero status leaves the result at its defaults. ctx, cty and alfa are
                // filled by ellips but are not copied out.
                if (((n = ellips(tmpR, skip, ref ctx, ref cty, ref alfa, ref a, ref b, ref e, ref s)) == 0))
                {
                    calcData.A = a;
                    calcData.B = b;
                    calcData.E = e;
                    calcData.S = s;
                }
            }
            catch (Exception ex)
            {
            }
            // After a nonzero status or a caught exception, A, B, E and S are all still 0.
            return calcData;

        }
    }
}
