/*
 * Plots paired x and y arrays as a polyline. ChartCurveCircle turns one radius per angle step into
 * such a pair of arrays, closing the loop by repeating the first point. Both classes raise
 * DataChanged after new data and redraw only when Draw is called.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace RalnoRia.Chart
{
    public class ChartCurve2D : ChartCurveBase
    {
        protected double[] XData = new double[1];
        protected double[] YData = new double[1];
        public int Size { get; set; }

        public ChartCurve2D(string name, int size, Color col, double thickness = 2) : base()
        {
            Init(name, col, thickness);
            Size = size;
        }

        public void SetData(double[] xData, double[] yData)
        {
            XData = xData;
            YData = yData;
            InvokeDataChanged();
        }

        public override void Draw(ChartAxisScale xScale, ChartAxisScale yScale, double width, double height)
        {
            Figure.Segments.Clear();
            // The loop runs over XData.Length, so YData must have at least as many elements as
            // XData.
            if (XData != null && XData.Length > 0 && YData != null && YData.Length > 0)
            {
                Figure.StartPoint = new Point(xScale.GetCoordinate(width, XData[0]), yScale.GetCoordinate(height, YData[0]));
                for (int i = 1; i < XData.Length; i++)
                {
                    Figure.Segments.Add(new LineSegment(new Point(xScale.GetCoordinate(width, XData[i]), yScale.GetCoordinate(height, YData[i])), true));
                }
            }
        }

        /// <summary>
        /// The bounds come from the actual coordinates, so the axis range follows the data extent.
        /// </summary>
        public override double MaxX { get => XData.Max(); }
        public override double MaxY { get => YData.Max(); }
        public override double MinX { get => XData.Min(); }
        public override double MinY { get => YData.Min(); }
    }

    public class ChartCurveCircle : ChartCurve2D
    {
        public ChartCurveCircle(string name, int size, Color col, double thickness = 2) : base(name, size, col, thickness)
        {
            Init(name, col, thickness);
            Size = size;
        }

        /// <summary>
        /// Needs data.Length &gt;= Size, because data[i] is read for every i below Size.
        /// </summary>
        public void SetData(double[] data)
        {
            // Size + 1 slots hold Size points plus a closing copy of the first point.
            XData = new double[Size + 1];
            YData = new double[Size + 1];
            for (int i = 0; i < Size; i++)
            {
                double r = data[i];
                // The angle is 2π·i/Size: with Size 4 the steps are 0, π/2, π and 3π/2, so radius
                // 2 at i = 1 gives roughly (0, 2).
                double a = Math.PI / Size * i * 2;
                XData[i] = r * Math.Cos(a);
                YData[i] = r * Math.Sin(a);
            }
            // Repeating point 0 makes the last segment return to the start and close the shape.
            XData[Size] = XData[0];
            YData[Size] = YData[0];
            InvokeDataChanged();
        }
    }

}
