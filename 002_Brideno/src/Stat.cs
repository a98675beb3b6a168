/*
 * List of doubles whose summary properties give NaN when the list is empty instead of throwing.
 * Limit drops the oldest entries from the front until count remain.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brideno
{
    public class Stat : List<double>
    {
        public double Avg => Count > 0 ? this.Average() : double.NaN;
        public double Min => Count > 0 ? Enumerable.Min(this) : double.NaN;
        public double Max => Count > 0 ? Enumerable.Max(this) : double.NaN;
        public double Sum => Count > 0 ? Enumerable.Sum(this) : double.NaN;
        /// <summary>
        /// A count of zero empties the list.
        /// </summary>
        public void Limit(int count)
        {
            while (Count > count)
                RemoveAt(0);
        }
    }
}
