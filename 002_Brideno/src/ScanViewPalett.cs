/*
 * Maps a number to an ARGB color from a list of palette stops, blending between the two stops that
 * bracket the value. GetColor takes the first stop whose Value exceeds the input, so call Sort
 * after changing Points.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Drawing;

namespace Brideno
{
    public class ScanViewPalett
    {
        public List<ScanViewPalettPoint> Points { get; set; }
        /// <summary>
        /// Below the first stop you get its color, at or above the last stop you get the last
        /// color, and an empty list gives 0. With stops 0 and 10, an input of 5 passes both stops
        /// and 5 to Palett.GetDiffColor.
        /// </summary>
        public int GetColor(double val)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                var p = Points[i];
                if (val < p.Value)
                {
                    if (i != 0)
                    {
                        var pp = Points[i -1];
                        return Palett.GetDiffColor(pp.Color, p.Color, pp.Value, p.Value, val);
                    }
                    else
                        return p.Color.ToArgb();
                }
            }
            if (Points.Count > 0)
                return Points[Points.Count - 1].Color.ToArgb();
            return 0;
        }

        public void Sort()
        {
            Points = Points.OrderBy(p => p.Value).ToList();
        }

        public ScanViewPalett()
        {
            Points = new List<ScanViewPalettPoint>();
        }
    }
}
