/*
 * Carries one snapshot of station values: three fixed decimal readings plus a dictionary of
 * further named double values.
 */
using System.Collections.Generic;

namespace Brideno.GeoCloudClient
{
    public class CloudStationCurrentData
    {
        private decimal depth;
        private decimal tense;
        private decimal speed;
        private Dictionary<string, double> data;
        public decimal Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        public decimal Tense
        {
            get { return tense; }
            set { tense = value; }
        }

        public decimal Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        /// <summary>
        /// The setter replaces the whole dictionary reference, and null is accepted.
        /// </summary>
        public Dictionary<string, double> Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Starts Data as an empty dictionary so callers can add entries at once without a null
        /// check.
        /// </summary>
        public CloudStationCurrentData()
        {
            data = new Dictionary<string, double>();
        }
    }
}
