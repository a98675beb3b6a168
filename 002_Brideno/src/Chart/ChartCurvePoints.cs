/*
 * Draws a scatter of individual points as rhombus markers, and each point can carry a tooltip.
 * AddPoint appends a point and raises DataChanged. DrawOnBitmap maps each point through the axis
 * scales and draws one closed rhombus there with the shared paint. The bounds are computed over
 * the list on each read.
 */
using SkiaSharp;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Chart
{
    public class ChartCurvePoints : ChartCurveBitmapBase
    {

        /// <summary>
        /// Half the rhombus diagonal, in units before the scale factor is applied.
        /// </summary>
        public int PointSize { get; set; } = 5;

        /// <summary>
        /// The setter is public, but changing the list directly raises no DataChanged; only
        /// AddPoint does.
        /// </summary>
        public List<CurveSinglePoint> Points { get; set; } = new List<CurveSinglePoint>();

        public ChartCurvePoints(string name, SKColor col, int pointSize = 5, double thickness = 2)
        {
            Init(name, col, thickness);
            PointSize = pointSize;
        }

        public ChartCurvePoints(string name,  System.Drawing.Color col, int pointSize = 5, double thickness = 2)
        {
            Init(name, DrawingColorToSKColor(col),  thickness);
            PointSize = pointSize;
        }

        public void AddPoint(double x, double y, string toolTip = null)
        {
            Points.Add(new CurveSinglePoint()
            {
                 X = x, Y = y, ToolTip = toolTip
            });
            InvokeDataChanged();
        }

        public override double MaxX => Points.Max(p => p.X);

        public override double MaxY => Points.Max(p => p.Y);

        public override double MinX => Points.Min(p => p.X);

        public override double MinY => Points.Min(p => p.Y);

        /// <summary>
        /// Receives the center in unscaled units and applies the unit factor itself. The fifth
        /// vertex repeats the first so the outline closes. With PointSize 5, a factor of 1 and
        /// center (10,10), the vertices are (10,5), (15,10), (10,15) and (5,10).
        /// </summary>
        private void DrawRhombus(double centerX, double centerY, SKCanvas canvas)
        {
            double coefScaleToUnit = Brideno.Registration.UnitConvert.ScaleFactor;
            float x = (float)(centerX * coefScaleToUnit);
            float y = (float)(centerY * coefScaleToUnit);
            float size = (float)(PointSize * coefScaleToUnit);
            List<SKPoint> points = new List<SKPoint>()
            {
                new SKPoint(x, y-size),
                new SKPoint(x+size, y),
                new SKPoint(x, y+size),
                new SKPoint(x-size, y),
                new SKPoint(x, y-size)
            };
            canvas.DrawPoints(SKPointMode.Polygon, points.ToArray(), SKPaint);
        }


        public override void DrawOnBitmap(SKBitmap skBitmap, ChartAxisScale xScale, ChartAxisScale yScale, double width, double height)
        {
            using (SKCanvas canvas = new SKCanvas(skBitmap))
            {
                foreach (var p in Points)
                {
                    // GetCoordinate results are passed unscaled, because DrawRhombus applies the
                    // unit factor.
                    DrawRhombus(xScale.GetCoordinate(width, p.X), yScale.GetCoordinate(height, p.Y), canvas);
                }
            }
        }
    }

}
