/*
 * Plots an array of samples as a polyline, with the sample index as x and the value as y. SetData
 * swaps in a new array and raises DataChanged. Draw rebuilds the inherited figure from whichever
 * array is current.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace RalnoRia.Chart
{
    public class ChartCurve1D : ChartCurveBase
    {
        /// <summary>
        /// The one-element default lets MaxY and MinY run before any SetData call.
        /// </summary>
        protected double[] Data = new double[1];
        public int Size { get; set; }

        public ChartCurve1D(string name, int size, Color col, double thickness = 2) : base()
        {
            Init(name, col, thickness);
            Size = size;
        }

        public void SetData(double[] data)
        {
            // The array reference is kept, not copied, so the caller's later edits appear on the
            // next Draw without raising an event.
            Data = data;
            InvokeDataChanged();
        }

        public override void Draw(ChartAxisScale xScale, ChartAxisScale yScale, double width, double height)
        {
            Figure.Segments.Clear();
            if (Data != null && Data.Length > 0)
            {
                // With n samples the curve gets n-1 segments: for {3,5,4} it starts at (0,3) and
                // has segments to (1,5) and (2,4).
                Figure.StartPoint = new Point(xScale.GetCoordinate(width, 0), yScale.GetCoordinate(height, Data[0]));
                for (int i = 1; i < Data.Length; i++)
                {
                    Figure.Segments.Add(new LineSegment(new Point(xScale.GetCoordinate(width, i), yScale.GetCoordinate(height, Data[i])), true));
                }
            }
        }

        /// <summary>
        /// The x range comes from Size, not from Data.Length.
        /// </summary>
        public override double MaxX { get => Size; }
        /// <summary>
        /// Each bound scans the whole array, and LINQ Max and Min throw on an empty array.
        /// </summary>
        public override double MaxY { get => Data.Max(); }
        public override double MinX { get => 0; }
        public override double MinY { get => Data.Min(); }
    }

}
