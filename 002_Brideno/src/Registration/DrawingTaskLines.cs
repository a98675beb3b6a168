/*
 * Collects polylines in one colour and stroke width, strokes them onto a Skia bitmap, and answers
 * whether a pixel lies within a tolerance of any stored segment. Callers fill a point list and
 * pass it to AddPoints, which stores it as one polyline and empties the list. Draw and the hit
 * test both read the same Points collection. The hit test first rejects by a cached X range, then
 * checks each segment by projecting the pixel onto it and measuring the distance to the clamped
 * projection.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
namespace Brideno.Registration
{
    public class DrawingTaskLines : DrawingTask
    {
        public string CurveName { get; set; }
        public List<Point[]> Points { get; } = new List<Point[]>();
        public DrawingTaskLines(Color color, int width)
        {
            Color = color;
            Width = width;
        }
        public Color Color { get; }
        public int Width { get; }
        /// <summary>
        /// Stores an array copy of the caller's list and then clears that list, so the same list
        /// can collect the next run of points; an empty list adds nothing and leaves the cached
        /// range alone.
        /// </summary>
        public void AddPoints(List<Point> points)
        {
            if (points.Count > 0)
            {
                Points.Add(points.ToArray());
                points.Clear();
                MinX = null;
                MaxX = null;
            }
        }
        public override void Draw(SKBitmap skBitmap)
        {
            using var skCanvas = new SKCanvas(skBitmap);
            using var skPaint = new SKPaint()
            {
                Color = Color.ToSkColor(),
                StrokeWidth = Width,
                IsAntialias = true,
                Style = SKPaintStyle.Stroke
            };
            foreach (var points in Points)
            {
                if (points.Length > 1)
                {
                    // Polygon mode joins consecutive points into connected segments, so a lone
                    // point would draw nothing and is skipped by the length check.
                    skCanvas.DrawPoints(SKPointMode.Polygon, points.Select(p => p.ToSkPoint()).ToArray(), skPaint);
                }
            }
        }
        /// <summary>
        /// Cached X range of all points, filled on the first hit test. It is reset by
        /// AddPoints, so points added afterwards widen the range.
        /// </summary>
        private int? MinX = null, MaxX = null;
        /// <summary>
        /// Only non-empty arrays are considered; if every array is empty, MinX and MaxX stay null.
        /// </summary>
        private void CalcMaxMInX()
        {
            if (Points.Count == 0) return;
            var nonEmptyPoints = Points.Where(pp => pp.Any());
            if (nonEmptyPoints.Any())
            {
                MinX = nonEmptyPoints.Min(p => p.Min(pt => pt.X));
                MaxX = nonEmptyPoints.Max(p => p.Max(pt => pt.X));
            }
        }
        public bool IsPointNearLine(int x, int y, double tolerance = 1)
        {
            if (Points.Count == 0) return false;

            if (MinX == null || MaxX == null) CalcMaxMInX();
            // When the range is still null, both lifted comparisons are false, so the segment
            // tests run anyway.
            if (x < MinX || x > MaxX) return false;
          
            var testPoint = new Point(x, y);

            foreach (var points in Points)
            {
                // An array with fewer than two points has no segment to test.
                if (points.Length < 2)
                    continue;
                if (IsPointNearAnyLine(points, testPoint, tolerance))
                {
                    return true;
                }
            }
            return false;
        }
        private bool IsPointNearAnyLine(Point[] lines,Point testPoint, double tolerance = 1)
        {
            // Segments are consecutive pairs, so n points give n−1 segments; for example, three
            // points give (0,1) and (1,2).
            for (int i = 0; i < lines.Length - 1; i++)
            {
                var p1 = lines[i];
                var p2 = lines[i + 1];
                if (IsPointNearLine(p1, p2, testPoint, tolerance))
                {
                    return true;
                }
            }
            return false;
        }
        private bool IsPointNearLine(Point p1, Point p2, Point pt, double tolerance)
        {
            int dx = p2.X - p1.X;
            int dy = p2.Y - p1.Y;
            // Example: p1 (0,0), p2 (10,0), pt (5,2) gives lengthSquared 100, t = 50/100 = 0.5,
            // projection (5,0) and distance 2, so the point counts as near only when tolerance ≥
            // 2.
            int lengthSquared = dx * dx + dy * dy;

            if (lengthSquared == 0) // 线段退化成一个点
                return Distance(p1, pt) <= tolerance;

            // 计算点 pt 投影到线段 p1-p2 上的比例
            double t = ((pt.X - p1.X) * dx + (pt.Y - p1.Y) * dy) / (double)lengthSquared;
            // Clamping makes points beyond either end measure to the nearest endpoint instead of
            // to the infinite line; pt (15,1) gives t = 1.5, clamped to 1, projection (10,0),
            // distance √26 ≈ 5.1.
            t = Math.Max(0, Math.Min(1, t)); // 限制 t 范围在 [0, 1]

            // 计算投影点坐标
            double projX = p1.X + t * dx;
            double projY = p1.Y + t * dy;

            // 计算 pt 到投影点的距离
            return Distance(projX, projY, pt.X, pt.Y) <= tolerance;
        }

        /// <summary>
        /// Used for the projected point, whose coordinates are fractional.
        /// </summary>
        private double Distance(double x1, double y1, double x2, double y2)
        {
            double dx = x1 - x2;
            double dy = y1 - y2;
            return Math.Sqrt(dx * dx + dy * dy);
        }
        /// <summary>
        /// Used for a zero-length segment, where the projection reduces to p1 itself.
        /// </summary>
        private double Distance(Point a, Point b)
        {
            int dx = a.X - b.X;
            int dy = a.Y - b.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

    }
}
