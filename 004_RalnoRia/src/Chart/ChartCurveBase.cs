/*
 * Shared base for chart curves. It owns a WPF Path whose geometry holds one PathFigure, which
 * subclasses refill in Draw. It also reports data bounds for axis scaling and raises DataChanged
 * when data changes. Subclass constructors must call Init, since Figure and Path stay null until
 * then.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace RalnoRia.Chart
{
    public abstract class ChartCurveBase
    {
        PathGeometry Geometry;
        protected PathFigure Figure;

        public event EventHandler<EventArgs> DataChanged;
        public Path Path { get; protected set; }
        public Color Color { get; set; } = Colors.Black;
        public double Thickness { get; set; } = 1;
        public string Name { get; set; }

        /// <summary>
        /// The null-conditional call makes raising the event with no subscribers a no-op.
        /// </summary>
        protected void InvokeDataChanged()
        {
            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The stroke brush and thickness are set here, and the subclass Draw methods don't
        /// reassign them.
        /// </summary>
        protected void Init(string name, Color col, double thickness)
        {
            Name = name;
            Thickness = thickness;

            Figure = new PathFigure();

            Path = new Path();
            Geometry = new PathGeometry();
            Geometry.Figures.Add(Figure);
            Path.Data = Geometry;

            // Color is assigned before the brush is built, so the brush takes the colour passed
            // in.
            Color = col;
            Path.Stroke = new SolidColorBrush(Color);
            Path.StrokeThickness = Thickness;
        }

        public abstract void Draw(ChartAxisScale xScale, ChartAxisScale yScale, double width, double height);

        /// <summary>
        /// Bounds are given in data units, the same units Draw passes to the axis scales.
        /// </summary>
        public abstract double MaxX { get; }

        public abstract double MaxY { get; }

        public abstract double MinX { get; }

        public abstract double MinY { get; }
    }
}
