/*
 * Plots an array of samples as a connected line, with the sample index on X and the sample value
 * on Y. SetData replaces the array and raises DataChanged. DrawOnBitmap maps each index and value
 * through the axis scales, applies the unit scale factor, and strokes the points as one polyline
 * with the paint built by Init. The Y bounds come from the data, while the X range runs from 0 to
 * Size.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Chart
{
    public class ChartCurve1D: ChartCurveBitmapBase
    {


        /// <summary>
        /// Sets MaxX only. Drawing uses Data.Length, so Size and the data length can differ.
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// Starts as a single zero so that MaxY and MinY have a value before SetData is called.
        /// </summary>
        protected double[] Data = new double[1];

        public override double MaxX
        {
            get
            {
                return Size;
            }
        }

        public override double MaxY
        {
            get
            {
                return Data.Max();
            }
        }

        public override double MinX
        {
            get
            {
                return 0;
            }
        }

        public override double MinY
        {
            get
            {
                return Data.Min();
            }
        }

        public ChartCurve1D(string name, int size, SKColor col, double thickness = 2)
        {
            Init(name, col, thickness);
            Size = size;
        }
        public ChartCurve1D(string name, int size, System.Drawing.Color col, double thickness = 2)
        {
            Init(name, DrawingColorToSKColor(col),  thickness);
            Size = size;
        }

        /// <summary>
        /// Stores the caller's array reference without copying it, then raises DataChanged so
        /// listeners can rebuild the plot.
        /// </summary>
        public void SetData(double[] data)
        {
            Data = data;
            InvokeDataChanged();
        }
        public void SetData(float[] data)
        {
            // Widens each float into a new double array and then goes through the double overload.
            SetData(data.Select(v => (double)v).ToArray());
        }

        public override void DrawOnBitmap(SKBitmap skBitmap, ChartAxisScale xScale, ChartAxisScale yScale, double width, double height)
        {
            double coefScaleToUnit = Brideno.Registration.UnitConvert.ScaleFactor;
            using (SKCanvas canvas = new SKCanvas(skBitmap))
            {
                List<SKPoint> points = new List<SKPoint>();
                // A null or empty array draws nothing.
                if (Data != null && Data.Length > 0)
                {
                    double value = Data[0];
                    // On a log axis the value becomes its log10, and values of zero or below are
                    // forced to 1, which gives 0. For example, 100 becomes 2 and -5 becomes 0.
                    if (yScale.IsLogScale)
                    {
                        if (value <= 0) value = 1;
                        value = Math.Log10(value);
                    }
                    SKPoint p0 = new SKPoint((float)(xScale.GetCoordinate(width, 0) * coefScaleToUnit), (float)(yScale.GetCoordinate(height, value) * coefScaleToUnit));
                    points.Add(p0);
                    // Each index i is used directly as the X value, so sample 3 sits at x = 3.
                    for (int i = 1; i < Data.Length; i++)
                    {
                        value = Data[i];
                        if (yScale.IsLogScale)
                        {
                            if (value <= 0) value = 1;
                            value = Math.Log10(value);
                        }
                        SKPoint p = new SKPoint((float)(xScale.GetCoordinate(width, i)*coefScaleToUnit), (float)(yScale.GetCoordinate(height, value)*coefScaleToUnit));
                        points.Add(p);
                    }
                    // Polygon mode joins consecutive points into one open polyline.
                    canvas.DrawPoints(SKPointMode.Polygon,points.ToArray(), SKPaint);
                }
            }
        }

    }
}
