/*
 * Draws a closed polar curve. SetData treats each value as the radius at an equally spaced angle,
 * converts each one to X and Y, and repeats the first point at the end so the inherited polyline
 * drawing closes the loop.
 */
using SkiaSharp;
using System;

namespace Brideno.Chart
{
    public class ChartCurveCircle: ChartCurve2D
    {

        /// <summary>
        /// The base constructor has already run Init and set Size, so these lines repeat the same
        /// assignments.
        /// </summary>
        public ChartCurveCircle(string name, int size, SKColor col, double thickness = 2):base(name, size, col, thickness)
        {
            Init(name, col, thickness);
            Size = size;
        }

        public ChartCurveCircle(string name, int size, System.Drawing.Color col, double thickness = 2) :base(name, size, col, thickness)
        {
            Init(name, DrawingColorToSKColor(col), thickness);
            Size = size;
        }

        /// <summary>
        /// Data must hold at least Size radii. The angle for index i is 2π·i/Size, so with Size 4
        /// the angles are 0, π/2, π and 3π/2, and radius 1 gives (1,0), (0,1), (-1,0) and (0,-1).
        /// </summary>
        public void SetData(double[] data)
        {
            // The arrays get one extra slot for the closing point.
            XData = new double[Size + 1];
            YData = new double[Size + 1];
            for(int i = 0; i<Size; i++)
            {
                double radius = data[i];
                double angle = Math.PI / Size  * i *2;
                XData[i] = radius * Math.Cos(angle);
                YData[i] = radius * Math.Sin(angle);
            }
            //Complete Circle
            XData[Size] = XData[0];
            YData[Size] = YData[0];
            InvokeDataChanged();
        }
    }
}
