/*
 * Draws a streaming curve that grows one point at a time, with an optional cap on how many points
 * it keeps. DrawOnBitmap draws the full polyline and records the bitmap, scales, size and last
 * pixel point. After that, AddPoint can draw only the new segment onto that same bitmap. When
 * nothing has been drawn yet, or a new point falls outside an auto-scaling axis, AddPoint instead
 * raises DataChanged to request a full redraw. Y values are shown as Y / ValueCost − CountStart.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Chart
{
    public class ChartCurveRolling: ChartCurveBitmapBase
    {

        public List<CurvePoint> Points { get; } = new List<CurvePoint>();
        /// <summary>
        /// Divisor applied to every Y value before plotting.
        /// </summary>
        public double ValueCost { get; set; } = 1;

        /// <summary>
        /// The size and scales cached by the last DrawOnBitmap. The incremental path in AddPoint
        /// needs all four.
        /// </summary>
        double? LastWidth = null;
        double? LastHeight = null;
        ChartAxisScale XScale = null;
        ChartAxisScale YScale = null;

        /// <summary>
        /// Pixel position of the last point drawn, which is where the next incremental segment
        /// starts.
        /// </summary>
        private SKPoint? LastSkPoint;

        /// <summary>
        /// The bitmap given to the last DrawOnBitmap. AddPoint keeps drawing into it.
        /// </summary>
        SKBitmap Bitmap = null;

        public ChartCurveRolling(string name, SKColor col, double thickness = 2)
        {
            Init(name, col, thickness);
        }
        public ChartCurveRolling(string name,  System.Drawing.Color col, double thickness = 2)
        {
            Init(name, DrawingColorToSKColor(col), thickness);
        }

        /// <summary>
        /// With no points, X defaults to 0..1 and the Y defaults 0 and 1 still pass through
        /// CoordToScale.
        /// </summary>
        public override double MaxX => Points.Count > 0 ? Points.Max(p => p.X) : 1;

        public override double MaxY => CoordToScale(Points.Count > 0 ? Points.Max(p => p.Y) : 1);

        public override double MinX => Points.Count > 0 ? Points.Min(p => p.X) : 0;

        public override double MinY => CoordToScale(Points.Count > 0 ? Points.Min(p => p.Y) : 0);

        /// <summary>
        /// Offset subtracted after dividing by ValueCost.
        /// </summary>
        public double CountStart { get; set; } = 0;

        /// <summary>
        /// For example, with ValueCost 1000 and CountStart 2, a Y of 5000 becomes 5000/1000 − 2 =
        /// 3.
        /// </summary>
        double CoordToScale(double y)
        {
            double v = y / ValueCost - CountStart;
            return v;
        }

        SKPoint PointToSkPoint(CurvePoint p, ChartAxisScale xScale, double width, ChartAxisScale yScale, double height)
        {
            double y = CoordToScale(p.Y);
            // X is used as it is, while Y goes through CoordToScale first.
            SKPoint s = new SKPoint() { X = xScale.GetCoordinatePix(width, p.X), Y = yScale.GetCoordinatePix(height, y) };
            return s;
        }

        public void AddPoint(double x, double y, int? limit = null)
        {
            // NaN and infinite values are dropped silently, with no event raised.
            if (Double.IsNaN(x) || Double.IsNaN(y) || x == double.PositiveInfinity || x == double.NegativeInfinity || y == double.PositiveInfinity || y == double.NegativeInfinity) return;
            CurvePoint np = new CurvePoint()
            {
                X = x,
                Y = y,
            };
            Points.Add(np);

            //Limit the number of points
            if (limit != null && limit.Value > 0)
            {
                // Removes the oldest points until the count equals the limit. For example, limit 3
                // with 4 points removes the first point.
                while (Points.Count > limit.Value)
                {
                    Points.RemoveAt(0);
                }
            }



            // A hidden curve still stores points but neither draws nor raises DataChanged.
            if (IsVisible == false) return;

            // The incremental path needs a completed earlier render and a point that keeps every
            // auto axis within its range.
            if (XScale != null && YScale != null && LastWidth != null && LastHeight != null && NeedAutoScale(np) == false)
            {
                var skPoint = PointToSkPoint(np, XScale, LastWidth.Value, YScale, LastHeight.Value);

                // LastSkPoint is null when the last render had no points, so the first point only
                // sets the start of the next segment.
                if (LastSkPoint != null)
                {
                    if (Bitmap != null)
                    {
                        using (SKCanvas canvas = new SKCanvas(Bitmap))
                        {
                            SKPoint[] points = new SKPoint[] { LastSkPoint.Value, skPoint };
                            canvas.DrawPoints(SKPointMode.Lines, points, SKPaint);
                        }
                    }

                }
                LastSkPoint = skPoint;

            }
            else
            {
                //We need to rebuild the full bitmap
                InvokeDataChanged();
            }

        }


        /// <summary>
        /// Only axes with Auto set can ask for a rescale, so fixed axes never do. Y is compared
        /// after CoordToScale, in plotted units.
        /// </summary>
        bool NeedAutoScale(CurvePoint p)
        {
            if (XScale != null && YScale != null)
            {
                if (XScale.Auto == true)
                {
                    if (p.X > XScale.Max || p.X < XScale.Min) return true;
                }

                if (YScale.Auto == true)
                {
                    if (CoordToScale(p.Y) > YScale.Max || CoordToScale(p.Y) < YScale.Min) return true;
                }
            }
            return false;
        }

        bool IsPointVisibleByX(CurvePoint p, ChartAxisScale xScale)
        {
            // For example, with Min 0 and Max 100 the margin is 10, so points with X from −10 to
            // 110 are kept.
            double marge = (xScale.Max - xScale.Min) / 10; // The points exceeding the graph are still drawn in order to make the connection link (diagonal) that appears in the graph
            if (p.X >= xScale.Min - marge && p.X <= xScale.Max + marge) return true;
            return false;
        }

        public override void DrawOnBitmap(SKBitmap skBitmap, ChartAxisScale xScale, ChartAxisScale yScale, double width, double height)
        {
            // Caching these lets later AddPoint calls draw onto this bitmap.
            Bitmap = skBitmap;

            XScale = xScale;
            YScale = yScale;
            LastHeight = height;
            LastWidth = width;

            using (SKCanvas canvas = new SKCanvas(skBitmap))
            {
                // Points are filtered by X only; Y values outside the axis are still mapped and
                // drawn.
                var points = Points.Where(p => IsPointVisibleByX(p, xScale)).Select(p => PointToSkPoint(p, xScale, width, yScale, height)).ToArray();
                // A polyline needs at least two points.
                if (points.Length > 1)
                {
                    canvas.DrawPoints(SKPointMode.Polygon, points, SKPaint);
                }
                // The last point is used even if the X filter removed it from the drawing.
                if (Points.Count > 0)
                    LastSkPoint = PointToSkPoint(Points.Last(), xScale, width, yScale, height);
            }
        }


    }



}
