/*
 * Holds one palette stop, a Value and its color. The color is stored as an ARGB int, so XML
 * serialization writes IntColor and skips the XmlIgnore'd Color view. New stops start white.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace Brideno
{
    public class ScanViewPalettPoint
    {
        double _value;
        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }
        [XmlIgnore]
        public Color Color
        {
            get { return Color.FromArgb(IntColor); }
            set { IntColor = value.ToArgb(); }
        }
        int intcolor;
        public int IntColor
        {
            get { return intcolor; }
            set
            {
                intcolor = value;
            }
        }

        public ScanViewPalettPoint()
        {
            IntColor = Color.White.ToArgb();
        }
    }
}
