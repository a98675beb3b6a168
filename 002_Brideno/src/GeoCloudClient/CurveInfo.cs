/*
 * Describes one curve by its name, units, an int Color and an int DecimalPieces value, with no
 * range checks.
 */
namespace Brideno.GeoCloudClient
{
    public class CurveInfo
    {
        private string name;
        private string units;
        /// <summary>
        /// A single int, so how colour components are packed into it is left to whoever sets and
        /// reads it.
        /// </summary>
        private int color;
        private int decimalPieces;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Units
        {
            get { return units; }
            set { units = value; }
        }

        public int Color
        {
            get { return color; }
            set { color = value; }
        }

        public int DecimalPieces
        {
            get { return decimalPieces; }
            set { decimalPieces = value; }
        }
    }
}
