/*
 * Shades the data range from Start to End as a half-transparent rectangle the full height of the
 * plot on a Canvas. Draw sets visibility, builds the fill from Color with alpha 128 and maps Start
 * and End through the x scale. It places the rectangle from the smaller coordinate, so Start may
 * be greater than End.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace RalnoRia.Chart
{
    public class ChartSelection
    {
        public Rectangle Rectangle { get; set; } = new Rectangle();
        public Color Color { get; set; }
        public double Start { get; set; }
        public double End { get; set; }
        public string Name { get; set; }
        public Boolean Visible { get; set; }

        public void Draw(ChartAxisScale xScale, ChartAxisScale yScale, double width, double height)
        {
            Rectangle.Visibility = Visible ? Visibility.Visible : Visibility.Collapsed;
            Rectangle.MouseDown += Rectangle_MouseDown;
            // Keeps Color's RGB but forces alpha to 128, about half opacity.
            Color c = new Color();
            c.R = Color.R;
            c.G = Color.G;
            c.B = Color.B;
            c.A = 128;
            Rectangle.Fill = new SolidColorBrush(c);
            Rectangle.Height = height;
            double x1 = xScale.GetCoordinate(width, Start);
            double x2 = xScale.GetCoordinate(width, End);
            // For example, x1 = 120 and x2 = 40 give a width of 80 with the left edge at 40. Only
            // Canvas.Left is set, not the top.
            Rectangle.Width = Math.Abs(x1 - x2);
            Canvas.SetLeft(Rectangle, Math.Min(x1, x2));
        }

        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
