using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.HorizProcessors
{
    public class AGGC_Filter : HorizDataProcessor
    {
        private List<double> pidLocalData;
        public AGGC_Filter()
        {
            pidLocalData = new List<double>();
        }
        public override bool FrameReady(RegData rd)
        {
            double current = rd.DataB[3];
            // The first six frames always pass and fill the window; after that it always holds six
            // readings.
            if (pidLocalData.Count <= 5)
            {
                pidLocalData.Add(current);
                return true;
            }
            double mean = pidLocalData.Average();
            // A reading passes only up to 1.5 times the window mean, e.g. mean 10 allows 15;
            // every reading enters the window so it follows a lasting change in level.
            pidLocalData.Add(current);
            pidLocalData.RemoveAt(0);
            if (current <= 1.5 * mean)
            {
                return true;
            }
            return false;
        }
        public override void ProcessData(RegData rd, HorizDeviceSettings s)
        {
        }

    }
}
