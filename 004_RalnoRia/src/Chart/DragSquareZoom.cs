/*
 * Draws a dashed rectangle outline for a drag gesture: Start fixes one corner, each Move sets the
 * opposite corner and rebuilds the outline, and End empties it, all by editing one PathFigure
 * inside the exposed Path.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Path = System.Windows.Shapes.Path;

namespace RalnoRia.Chart
{
    public class DragSquareZoom
    {
        private PathGeometry Geometry;
        private PathFigure Figure;

        public void Draw()
        {
            // Clearing first stops segments piling up over repeated Move calls; e.g. start (10,10)
            // and end (50,30) trace (10,30), (50,30), (50,10), then back to (10,10).
            Figure.Segments.Clear();
            Figure.StartPoint = StartPoint;
            Figure.Segments.Add(new LineSegment(new Point(StartPoint.X, EndPoint.Y), true));
            Figure.Segments.Add(new LineSegment(new Point(EndPoint.X, EndPoint.Y), true));
            Figure.Segments.Add(new LineSegment(new Point(EndPoint.X, StartPoint.Y), true));
            Figure.Segments.Add(new LineSegment(StartPoint, true));
        }

        public Path Path { get; protected set; }
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }

        public void Start(Point p)
        {
            StartPoint = p;
        }

        public void Move(Point p)
        {
            EndPoint = p;
            Draw();
        }

        public void End()
        {
            Figure.Segments.Clear();
        }

        public Color Color { get; set; } = Colors.Black;
        public double Thickness { get; set; } = 1.0;

        public DragSquareZoom()
        {
            Figure = new PathFigure();
            Path = new Path();
            Geometry = new PathGeometry();
            Geometry.Figures.Add(Figure);
            Path.Data = Geometry;
            // Initializers run before this body, so the stroke gets Black and 1.0; later Color or
            // Thickness changes are not copied to Path.
            Path.Stroke = new SolidColorBrush(Color);
            Path.StrokeDashArray = new DoubleCollection() { 6, 6 };
            Path.StrokeThickness = Thickness;
        }
    }
}
