/*
 * Describes one quality band for a property grid: a named value range, a background colour and a
 * QualityMask drawn in the band's mask colour. MatchValue tests a number against the range. The
 * Mask setter and the MaskIntColor setter both push the current mask colour into the attached
 * mask, which repaints its cached bitmap. Colours are serialized to XML as plain int properties.
 * The Color properties are XmlIgnore views over the same int fields.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using SnmLib;
using System.Drawing.Design;
using System.ComponentModel.Design;

namespace Brideno.Registration
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class QualityValueItem : IHasName
    {
        private QualityMask mask;
        private string name = "1-й";
        private double minValue = 0.85;
        private double maxValue = 1.0;
        private int backColInt = 0xffffff;
        private int maskColInt = 0x0;

        public QualityValueItem()
        {
        }

        [Editor(typeof(QualityMaskEditor), typeof(UITypeEditor))]
        [GDisplayName("Узор")]
        public QualityMask Mask
        {
            get { return mask; }
            // Null clears the mask. A non-null mask is recoloured at once, which changes that mask
            // object itself.
            set
            {
                mask = value;
                if (mask != null)
                {
                    mask.SetColor(MaskColor);
                }
            }
        }

        /// <summary>
        /// The range is open at the bottom and closed at the top: with the defaults 0.85 and 1.0,
        /// the value 0.85 is rejected while 0.9 and 1.0 match.
        /// </summary>
        public bool MatchValue(double v)
        {
            return v > MinValue && v <= MaxValue;
        }

        public override string ToString()
        {
            return Name;
        }

        [GDisplayName("Название")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [TypeConverter(typeof(NormDoubleConverter))]
        [GDisplayName("Минимальное значение")]
        public double MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        [GDisplayName("Максимальное значение")]
        [TypeConverter(typeof(NormDoubleConverter))]
        public double MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        /// <summary>
        /// Serialized form of BackColor, a 32-bit ARGB value as read by Color.FromArgb(int).
        /// </summary>
        [Browsable(false)]
        public int BackIntColor
        {
            get { return backColInt; }
            set { backColInt = value; }
        }

        [GDisplayName("Цвет фона")]
        [XmlIgnore]
        public virtual Color BackColor
        {
            // FromArgb and ToArgb convert between the int and the colour, including its alpha
            // byte.
            get { return Color.FromArgb(backColInt); }
            set { backColInt = value.ToArgb(); }
        }

        [Browsable(false)]
        public int MaskIntColor
        {
            get { return maskColInt; }
            set
            {
                // Because both setters recolour, a deserialized mask ends up in this colour
                // whichever order Mask and MaskIntColor are assigned in.
                maskColInt = value;
                if (mask != null)
                {
                    mask.SetColor(MaskColor);
                }
            }
        }


        [GDisplayName("Цвет узора")]
        [XmlIgnore]
        public virtual Color MaskColor
        {
            get { return Color.FromArgb(maskColInt); }
            set { maskColInt = value.ToArgb(); }
        }
    }
}
