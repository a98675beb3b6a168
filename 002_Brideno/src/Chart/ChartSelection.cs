/*
 * Draws a named selection as a half-transparent filled band between two X values, covering the
 * full height of the bitmap, but only while Visible is true.
 */
using SkiaSharp;

namespace Brideno.Chart
{
    public class ChartSelection
    {
        public SKColor Color { get; set; }

        public double Start { get; set; }
        public double End { get; set; }

        public string Name { get; set; }
        public bool Visible { get; set; }

        public void Draw(SKBitmap skBitmap, ChartAxisScale xScale, ChartAxisScale yScale, double width, double height)
        {
            double coefScaleToUnit = Brideno.Registration.UnitConvert.ScaleFactor;
            if (Visible)
            {
                using (SKCanvas canvas = new SKCanvas(skBitmap))
                {
                    // An alpha of 128 makes the fill about half opaque, so curves underneath stay
                    // visible.
                    SKPaint paint = new SKPaint()
                    {
                        Style = SKPaintStyle.Fill,
                        Color = Color.WithAlpha(128)
                    };
                    // Only X is mapped. The band always runs from the top edge to the bottom edge.
                    double start = xScale.GetCoordinate(width, Start);
                    double end = xScale.GetCoordinate(width, End);
                    // The rectangle is given as left, top, width and height. For example, start
                    // 20, end 50 and factor 2 give left 40 and width 60, and the height is the
                    // bitmap height times 2.
                    canvas.DrawRect((float)(start * coefScaleToUnit), 0, (float)((end-start) * coefScaleToUnit) , (float)(height * coefScaleToUnit), paint);
                }
            }
        }
    }
}
