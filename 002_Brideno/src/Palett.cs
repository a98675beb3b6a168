/*
 * Builds a 65536-entry ARGB lookup table from threshold intervals, so each 16-bit sample indexes
 * its colour directly. Between two thresholds GetDiffColor blends linearly; below the first or at
 * and above the last the colour is flat.
 */
using System;
using System.Collections.Generic;

namespace Brideno
{
    public class Palett
    {
        uint[] m_Palett;

        public uint[] Colors
        {
            get { return m_Palett; }
        }

        public Palett(List<AcPalettInterval> intervals)
        {
            int sz = (int)Math.Pow(2, 16);
            m_Palett = new uint[sz];

            if (intervals.Count == 0)
                return;

            for (int i = 0; i <= 65535; i++)
            {
                // Read as a signed short, slots 32768..65535 hold keys -32768..-1; slot 65531 is
                // key -5.
                short key = (short)i;
                int col = 0;
                // Takes the first interval whose Value exceeds the key, which assumes ascending
                // Values. With 0 black and 100 white, key 50 blends to RGB 127, key -5 is black,
                // key 200 falls through to white.
                for (int intIndex = 0; intIndex < intervals.Count; intIndex++)
                {
                    AcPalettInterval interval = intervals[intIndex];
                    if (key < interval.Value)
                    {
                        if (intIndex == 0)
                        {
                            col = interval.ColorInt;
                            break;
                        }
                        else
                        {
                            AcPalettInterval prvInterval = intervals[intIndex - 1];
                            col = GetDiffColor(prvInterval.Color, interval.Color, prvInterval.Value, interval.Value, key);
                            break;
                        }
                    }
                    else
                    {
                        if (intIndex == intervals.Count - 1)
                        {
                            col = intervals[intIndex].ColorInt;
                        }
                    }
                }
                m_Palett[i] = (uint)col;
            }
        }

        /// <summary>
        /// Blends each channel at fraction k from v1 to v2, truncating to bytes with full alpha;
        /// two zero colours give 0. From the constructor v1 &lt;= v &lt; v2, so the divisor is
        /// never zero.
        /// </summary>
        public static int GetDiffColor(System.Drawing.Color c1, System.Drawing.Color c2, double v1, double v2, double v)
        {
            double k;
            if (c1.ToArgb() == 0 && c2.ToArgb() == 0)
                return 0;
            k = (v - v1) / (v2 - v1);
            Byte r = (Byte)(c1.R + (c2.R - c1.R) * k);
            Byte g = (Byte)(c1.G + (c2.G - c1.G) * k);
            Byte b = (Byte)(c1.B + (c2.B - c1.B) * k);

            return unchecked((Int32)0xff000000) | (r << 16) | (g << 8) | b;
        }
    }

    public class AcPalettInterval: IComparable
    {
        int m_value;
        int m_color;

        public int Value 
        {
            get => m_value;
            set 
            {
                m_value = value;
            }
        }

        public int ColorInt 
        {
            get => m_color;
            set 
            {
                m_color = value;
            }
        }

        /// <summary>
        /// Kept out of XML, so only the ColorInt integer is stored.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color Color 
        {
            get => (System.Drawing.Color.FromArgb(ColorInt));
            set 
            {
                ColorInt = value.ToArgb();
            }
        }

        public AcPalettInterval(int value, System.Drawing.Color color)
        {
            Value = value;
            Color = color;
        }

        public AcPalettInterval(){ }

        /// <summary>
        /// Orders by Value, giving the ascending order Palett expects after List.Sort; other
        /// objects compare as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is AcPalettInterval))
                return 0;
            return Value.CompareTo((obj as AcPalettInterval).Value);
        }
    }
}
