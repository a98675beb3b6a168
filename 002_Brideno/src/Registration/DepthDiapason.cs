/*
 * Holds a depth interval as two whole numbers in hundredths of the display unit; the two-value
 * constructors put the smaller value in Up and the larger in Down. UpM and DownM divide by 100,
 * and both text forms join the two ends with a dot.
 */
using Brideno.Standard;
using System;
using System.Linq;

namespace Brideno.Registration
{
    public class DepthDiapason
    {
        long up;
        long down;
        public decimal UpM
        {
            get
            {
                return (decimal)Up / 100;
            }
        }

        public decimal DownM
        {
            get
            {
                return (decimal)Down / 100;
            }
        }

        public long Up
        {
            get => up;
            set
            {
                up = value;
            }
        }
        public long Down
        {
            get => down;
            set
            {
                down = value;
            }
        }
        public DepthDiapason()
        {
        }
        public DepthDiapason(long depth1, long depth2)
        {
            Up = Math.Min(depth1, depth2);
            Down = Math.Max(depth1, depth2);
        }
        public DepthDiapason(decimal depth1, decimal depth2)
        {
            // The cast truncates toward zero, so 12.345 becomes 1234 and anything below a
            // hundredth is dropped.
            Up = (long)(100 * Math.Min(depth1, depth2));
            Down = (long)(100 * Math.Max(depth1, depth2));
        }
        public DepthDiapason(long depth1, long depth2, int step)
        {
            // Integer division snaps each depth toward zero onto the step grid: 1234 and 1567 with
            // step 100 give 1200 and 1500. A step of zero throws.
            depth1 = (depth1 / step) * step;
            depth2 = (depth2 / step) * step;
            Up = Math.Min(depth1, depth2);
            Down = Math.Max(depth1, depth2);
        }
        public bool DepthInDiapason(long depth)
        {
            // Both ends are excluded, so a depth equal to Up or Down returns false.
            if (depth > Up && depth < Down)
                return true;
            return false;
        }
        public override string ToString()
        {
            return Up.ToString() + "." + Down.ToString();
        }
        public string ToStringM()
        {
            var units = StringExtentions.CurrentDepthUnits.ToLower();
            var u = Math.Round((decimal)Up / 100, 2);
            var d = Math.Round((decimal)Down / 100, 2);
            return u.ToString("F2") + units + "." + d.ToString("F2") + units;
        }
    }
}
