/*
 * Plots a line through paired X and Y arrays. SetData replaces both arrays and raises DataChanged.
 * DrawOnBitmap maps each (XData[i], YData[i]) pair through the axis scales and the unit scale
 * factor, then strokes them in array order as a single polyline. The bounds are the minimum and
 * maximum of each array.
 */
using SkiaSharp;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Chart
{
    public class ChartCurve2D: ChartCurveBitmapBase
    {
        /// <summary>
        /// This constructor skips Init, so SKPaint, CurveName and Inited keep their default values.
        /// </summary>
        public ChartCurve2D()
        {
        }

        /// <summary>
        /// Drawing here ignores Size; ChartCurveCircle uses it as its sample count.
        /// </summary>
        public int Size { get; set; }

        public override double MaxX
        {
            get
            {
                return XData.Max();
            }
        }

        public override double MaxY
        {
            get
            {
                return YData.Max();
            }
        }

        public override double MinX
        {
            get
            {
                return XData.Min();
            }
        }

        public override double MinY
        {
            get
            {
                return YData.Min();
            }
        }

        /// <summary>
        /// Both arrays start as a single zero so the bounds have a value before SetData is called.
        /// </summary>
        protected double[] XData = new double[1];

        protected double[] YData = new double[1];

        public ChartCurve2D(string name, int size, System.Drawing.Color col, double thickness = 2)
        {
            Init(name, DrawingColorToSKColor(col), thickness);
            Size = size;
        }



        public ChartCurve2D(string name, int size, SKColor col, double thickness = 2)
        {
            Init(name, col, thickness);
            Size = size;
        }

        /// <summary>
        /// Stores both references without copying them. YData must be at least as long as XData,
        /// because drawing indexes it with XData's indices.
        /// </summary>
        public void SetData(double[] xData, double[] yData)
        {
            XData = xData;
            YData = yData;
            InvokeDataChanged();
        }

 

        public override void DrawOnBitmap(SKBitmap skBitmap, ChartAxisScale xScale, ChartAxisScale yScale, double width, double height)
        {
            double coefScaleToUnit = Brideno.Registration.UnitConvert.ScaleFactor;
            using (SKCanvas canvas = new SKCanvas(skBitmap))
            {
                List<SKPoint> points = new List<SKPoint>();
                // Nothing is drawn unless both arrays are non-null and non-empty.
                if(XData != null && XData.Length > 0 && YData != null && YData.Length > 0)
                {
                    SKPoint p0 = new SKPoint((float)(xScale.GetCoordinate(width, XData[0]) * coefScaleToUnit), (float)(yScale.GetCoordinate(height, YData[0]) * coefScaleToUnit));
                    points.Add(p0);
                    // The loop length follows XData alone.
                    for (int i = 1; i < XData.Length; i++)
                    {
                        SKPoint p = new SKPoint((float)(xScale.GetCoordinate(width, XData[i]) * coefScaleToUnit), (float)(yScale.GetCoordinate(height, YData[i]) * coefScaleToUnit));
                        points.Add(p);
                    }
                    canvas.DrawPoints(SKPointMode.Polygon, points.ToArray(), SKPaint);
                }
            }
        }

    }
}
