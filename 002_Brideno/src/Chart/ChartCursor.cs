/*
 * Draws a chart cursor, a straight line at a data value given by Position, onto a SkiaSharp
 * bitmap, and holds event data naming a cursor and whether the user set it. Draw maps the line's
 * two end points through the axis scales and multiplies them by the UnitConvert scale factor, so
 * the stroke width and the coordinates use the same pixel units. When Position is null or NaN,
 * nothing is drawn.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Chart
{
    public class ChartCursor
    {
        public SKColor Color { get; set; } = SKColors.Black;

        public string Name { get; set; }

        public double Thickness { get; set; } = 2;

        public bool IsVertical { get; set; }

        public bool SetOnClick { get; set; }

        public ChartCursorModiferKey ClickModiferKey { get; set; } = ChartCursorModiferKey.Ctrl;

        public double? Position { get; set; }

        public void Draw(SKBitmap skBitmap, ChartAxisScale xScale, ChartAxisScale yScale, double width, double height)
        {
            // Every coordinate and the stroke width are multiplied by this factor, so the line
            // keeps a constant width relative to the axes.
            double coefScaleToUnit = Brideno.Registration.UnitConvert.ScaleFactor;
            SKPaint paint = new SKPaint()
            {
                Color = Color,
                StrokeWidth = (float)(Thickness * coefScaleToUnit),
                IsAntialias = true,
                Style = SKPaintStyle.Stroke,
            };



            List<SKPoint> points = new List<SKPoint>();
            using (SKCanvas canvas = new SKCanvas(skBitmap))
            {
                // HasValue already covers the null check; either test alone rejects an unset
                // Position.
                if (Position != null && Position.HasValue)
                {
                    if (!double.IsNaN(Position.Value))
                    {
                        // With IsVertical true, Position is read as a Y value and the line runs
                        // from xScale.Min to xScale.Max at that Y, so the line has constant y.
                        if (IsVertical)
                        {
                            SKPoint p0 = new SKPoint((float)(xScale.GetCoordinate(width, xScale.Min) * coefScaleToUnit), (float)(yScale.GetCoordinate(height, Position.Value) * coefScaleToUnit));
                            SKPoint p1 = new SKPoint((float)(xScale.GetCoordinate(width, xScale.Max) * coefScaleToUnit), (float)(yScale.GetCoordinate(height, Position.Value) * coefScaleToUnit));
                            points.Add(p0);
                            points.Add(p1);
                        }
                        else
                        {
                            // Otherwise Position is an X value and the line spans yScale.Min to
                            // yScale.Max at that X.
                            SKPoint p0 = new SKPoint((float)(xScale.GetCoordinate(width, Position.Value) * coefScaleToUnit), (float)(yScale.GetCoordinate(height, yScale.Min) * coefScaleToUnit));
                            SKPoint p1 = new SKPoint((float)(xScale.GetCoordinate(width, Position.Value) * coefScaleToUnit), (float)(yScale.GetCoordinate(height, yScale.Max) * coefScaleToUnit));
                            points.Add(p0);
                            points.Add(p1);
                        }
                        // Lines mode joins points in pairs, so the two points make exactly one
                        // segment.
                        canvas.DrawPoints(SKPointMode.Lines, points.ToArray(), paint);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Event data naming the cursor whose position changed.
    /// </summary>
    public class ChartCursorPositionChangedEventArgs: EventArgs
    {
        public ChartCursor Cursor { get; set; }

        /// <summary>
        /// Separates a change the user made from one the code made.
        /// </summary>
        public bool SetByUser { get; set; }
    }
}
