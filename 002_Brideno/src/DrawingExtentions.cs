/*
 * Converts points and colours in both directions between System.Drawing and SkiaSharp, keeping all
 * four colour channels.
 */
using System.Drawing;
using SkiaSharp;

namespace Brideno
{
    public static class DrawingExtentions
    {
        public static SKPoint ToSkPoint(this Point point)
        {
            return new SKPoint(point.X, point.Y);
        }

        public static Point ToDrawingPoint(this SKPoint point)
        {
            // The casts truncate toward zero, so 2.7 becomes 2 and -2.7 becomes -2; converting
            // there and back does not restore fractional coordinates.
            return new Point((int)point.X, (int)point.Y);
        }

        public static SKColor ToSkColor(this Color color)
        {
            return new SKColor(color.R, color.G, color.B, color.A);
        }

        public static Color ToDrawingColor(this SKColor color)
        {
            return Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
        }
    }
}
