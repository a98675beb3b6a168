/*
 * Holds a palette's color array and defines interval entries that pair an integer value with a
 * color. The color is kept as a packed ARGB integer so that it can be serialized.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using System.Drawing;

namespace Brideno {
    public class Palett {
        private uint[] colors;

        public uint[] Colors {
            get {
                return colors;
            }
        }

        public Palett(List<AcPalettInterval> intervals) {


        }
        private static int BlendColor(Color fromColor, Color toColor,
            float value, float start, float end) {
            return 0;
        }
    }

    public class AcPalettInterval : System.IComparable {
        private int value;
        private int colorInt;

        public int Value { get { return value; } set { this.value = value; } }
        public int ColorInt { get { return colorInt; } set { colorInt = value; } }

        /// <summary>
        /// Excluded from XML serialization, so the color is stored only through ColorInt, using
        /// ToArgb and FromArgb.
        /// </summary>
        [XmlIgnore]
        public Color Color {
            get { return Color.FromArgb(ColorInt); }
            set { ColorInt = value.ToArgb(); }
        }

        /// <summary>
        /// Setting Color stores its ARGB value in ColorInt.
        /// </summary>
        public AcPalettInterval(int value, Color color) { Value = value; Color = color; }
        public AcPalettInterval() { }

        public int CompareTo(object obj) { return 0; }
    }
}
