/*
 * Measurements at one temperature, keyed by nominal pressure. AvgTemp averages the measured
 * temperatures and is null when nothing has been measured.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brideno.PressureClb
{
    public class PressureClbResult
    {
        public Dictionary<double, PressureClbResultItem> PressureItems { get; set; } = new Dictionary<double, PressureClbResultItem>();

        public double? AvgTemp
        {
            get
            {
                if (PressureItems.Count > 0)
                    return PressureItems.Values.Average(i => i.TempValue);
                return null;
            }
        }
    }
}
