/*
 * Keeps a Color as an ARGB integer that XmlSerializer can write. The Color property itself is
 * excluded from XML and is converted on each get and set.
 */
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Brideno.Registration
{
    public class XmlColor
    {
        int intColor;

        public override string ToString()
        {
            // After a round trip through FromArgb the colour is unnamed, so Name returns its hex
            // ARGB text instead of a known colour name.
            return Color.Name;
        }

        [Browsable(false)]
        public int IntColor
        {
            get { return intColor; }
            set { intColor = value; }
        }

        [XmlIgnore]
        [GDisplayName("Цвет")]
        public Color Color
        {
            get
            {
                return Color.FromArgb(IntColor);
            }
            set
            {
                IntColor = value.ToArgb();
            }
        }
    }
}
