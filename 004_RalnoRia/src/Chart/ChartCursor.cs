/*
 * Draws a vertical marker line at the data x-value Position, running from the y-axis scale's Min
 * to its Max. The constructor builds the Path → PathGeometry → PathFigure chain once. Draw then
 * resets the stroke from Color and Thickness and rebuilds the figure, so property changes show
 * only after the next Draw.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace RalnoRia.Chart
{
    public class ChartCursor
    {
        PathGeometry Geometry;
        protected PathFigure Figure;
        public Path Path { get; protected set; }
        public Color Color { get; set; } = Colors.Black;
        public double Thickness { get; set; } = 2;
        public string Name { get; set; }
        public double? Position { get; set; }

        public ChartCursor()
        {
            Figure = new PathFigure();

            Path = new Path();
            Geometry = new PathGeometry();
            Geometry.Figures.Add(Figure);
            Path.Data = Geometry;

            // Property initializers run before this body, so the first stroke uses the default
            // black colour and thickness 2.
            Path.Stroke = new SolidColorBrush(Color);
            Path.StrokeThickness = Thickness;
        }

        public void Draw(ChartAxisScale xScale, ChartAxisScale yScale, double width, double height)
        {
            Path.Stroke = new SolidColorBrush(Color);
            Path.StrokeThickness = Thickness;
            // Clearing first means a null or NaN Position leaves an empty figure, which hides the
            // cursor.
            Figure.Segments.Clear();
            if (Position.HasValue && !Double.IsNaN(Position.Value))
            {
                // Both end points share one x coordinate, so the segment is vertical and spans the
                // whole y-scale range.
                Figure.StartPoint = new Point(xScale.GetCoordinate(width, Position.Value), yScale.GetCoordinate(height, yScale.Min));
                Figure.Segments.Add(new LineSegment(new Point(xScale.GetCoordinate(width, Position.Value), yScale.GetCoordinate(height, yScale.Max)), true));
            }
        }
    }

}
