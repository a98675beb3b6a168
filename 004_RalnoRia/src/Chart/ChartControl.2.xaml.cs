using Brideno.Chart;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace RalnoRia.Chart
{
    /// <summary>
    /// Interaction logic for ChartControl.xaml: the WPF view of a <see cref="ChartViewModel"/>.
    /// The grid, axes and labels are drawn on the canvases; the curves and the top layer
    /// (selections, cursors, zoom box) are the model's bitmaps shown over the grid.
    /// </summary>
    public partial class ChartControl : UserControl
    {
        public ChartViewModel Model { get; } = new ChartViewModel();

        private readonly Image CurvesImage = new Image() { Stretch = Stretch.Fill, IsHitTestVisible = false };
        private readonly Image TopLayerImage = new Image() { Stretch = Stretch.Fill, IsHitTestVisible = false };

        public ChartControl()
        {
            this.InitializeComponent();
            Model.NeedRebuild += (s, e) => Build();
            Model.BitmapUpdated += (s, e) => CurvesImage.Source = ToImageSource(Model.Bitmap);
            Model.TopLayesBitmapUpdated += (s, e) => TopLayerImage.Source = ToImageSource(Model.TopLayerBitmap);
        }

        /// <summary>
        /// Copies a Skia bitmap (BGRA, the model's pixel format) into a WPF bitmap.
        /// </summary>
        private static BitmapSource ToImageSource(SKBitmap bmp)
        {
            if (bmp == null)
                return null;
            var wb = new WriteableBitmap(bmp.Width, bmp.Height, 96, 96, PixelFormats.Pbgra32, null);
            wb.WritePixels(new Int32Rect(0, 0, bmp.Width, bmp.Height), bmp.GetPixels(), bmp.ByteCount, bmp.RowBytes);
            return wb;
        }

        public ChartAxisScale YScale => Model.YScale;
        public ChartAxisScale XScale => Model.XScale;

        public Func<double, string> XScaleValueToText { get => Model.XScaleValueToText; set => Model.XScaleValueToText = value; }
        public Func<double, string> YScaleValueToText { get => Model.YScaleValueToText; set => Model.YScaleValueToText = value; }

        public List<ChartCursor> ChartCursors => Model.ChartCursors;

        public event EventHandler<ChartCursorPositionChangedEventArgs> CursorPositionChanged
        {
            add { Model.CursorPositionChanged += value; }
            remove { Model.CursorPositionChanged -= value; }
        }

        public event EventHandler<ChartCursorPositionChangedEventArgs> CursorPositionRemoved
        {
            add { Model.CursorPositionRemoved += value; }
            remove { Model.CursorPositionRemoved -= value; }
        }

        public void SetCursorPosition(double? pos, ChartCursor cur) => Model.SetCursorPosition(pos, cur);
        public void SetCursorPosition(double? pos, string cursorName) => Model.SetCursorPosition(pos, cursorName);

        /// <summary>
        /// Pointer position on the plot in scale values.
        /// </summary>
        public event EventHandler<ChartMouseMoveEventArgs> ChartMouseMove;
        public event EventHandler<EventArgs> ChartMouseLeave;

        public event EventHandler<EventArgs> SelectionChanged
        {
            add { Model.SelectionChanged += value; }
            remove { Model.SelectionChanged -= value; }
        }

        public List<ChartSelection> Selections => Model.Selections;
        public bool SelectionsEnabled { get => Model.SelectionsEnabled; set => Model.SelectionsEnabled = value; }

        /// <summary>
        /// The alpha is forced to 128 so the selection band stays half transparent over the curves.
        /// </summary>
        public void AddSelection(string name, Color col)
        {
            Model.AddSelection(name, new SKColor(col.R, col.G, col.B, 128));
        }

        public void RemoveSelection(string name) => Model.RemoveSelection(name);

        public void SetSelectionValues(string name, double start, double end) => Model.SetSelectionValues(name, start, end);

        public void AddCurve(ChartCurveBase curve) => Model.AddCurve(curve);

        public void ClearCurves()
        {
            Model.Curves.Clear();
            Build();
        }

        public int CurvesCount => Model.Curves.Count;

        public void SetYScaleType(bool logScale) => Model.SetYScaleType(logScale);

        /// <summary>
        /// Picks a step of 0.5, 1, 2 or 5 times a power of ten that gives closest to 10 grid lines.
        /// For range 37: step 3.7, a = 1, and the coefficient 5 gives 7.4 lines, nearer 10 than 2
        /// gives with 18.5, so the step is 5.
        /// </summary>
        private double CalcGridStep(double range)
        {
            const int gridNum = 10;
            double step = range / gridNum;
            double a = Math.Pow(10, Math.Round(Math.Log10(step)));

            double[] coefs = new double[] { 0.5, 1, 2, 5 };

            double mindif = double.MaxValue;
            foreach (double coef in coefs)
            {
                double dif = Math.Abs(gridNum - (range / (a * coef)));
                if (dif < mindif)
                {
                    step = a * coef;
                    mindif = dif;
                }
            }
            return step;
        }

        private void BuildGrid()
        {
            double width = MainCanvas.ActualWidth;
            double height = MainCanvas.ActualHeight;
            SolidColorBrush gridMainBrush = Brushes.LightGray; // Брэш для основной сетки
            SolidColorBrush gridMinorBrush = new SolidColorBrush(Color.FromRgb(200, 200, 200)); // Брэш для вспомогательных линий сетки
            double step = CalcGridStep(YScale.Range);

            // Values are stepped from zero up and down, so grid lines always pass through zero
            // whatever the scale limits are. One extra step is kept beyond each edge so lines
            // reach the border.
            List<double> yVals = new List<double>();
            for (double i = 0; i < YScale.Max + step; i += step)
            {
                if (i < YScale.Min - step)
                {
                    continue;
                }
                yVals.Add(i);
            }
            for (double i = -step; i > YScale.Min - step; i -= step)
            {
                if (i > YScale.Max + step)
                {
                    continue;
                }
                yVals.Add(i);
            }
            yVals.Sort();
            int minorCount = 5; // Количество вспомогательных линий сетки
            double minorShowSizeVal = 10;
            for (int i = 0; i < yVals.Count; i++)
            {
                double val = yVals[i];
                double y = YScale.GetCoordinate(height, val);

                if (Model.GridVisible)
                {
                    Line line = new Line() { Stroke = gridMainBrush, StrokeThickness = 2, X1 = 0, Y1 = y, X2 = width, Y2 = y };
                    MainCanvas.Children.Add(line);
                }

                // Only every second line is labelled to keep labels from overlapping.
                if (i % 2 == 1 && Model.YMarksVisible)
                {
                    TextBlock valueBlock = new TextBlock() { Text = Model.YScaleToText(val) };
                    LeftCanvas.Children.Add(valueBlock);
                    valueBlock.Measure(new Size(Double.MaxValue, Double.MaxValue));
                    Canvas.SetTop(valueBlock, y - valueBlock.DesiredSize.Height / 2);
                    Canvas.SetLeft(valueBlock, LeftCanvas.ActualWidth / 2 - valueBlock.DesiredSize.Width / 2);
                }

                // Minor lines are drawn only when they would be more than 10 units apart on
                // screen.
                if (Model.GridVisible && YScale.GetPointVal(height, step / minorCount) > minorShowSizeVal)
                {
                    for (int j = 1; j < minorCount; j++)
                    {
                        double sy = YScale.GetCoordinate(height, val + step / minorCount * j);
                        Line minorLine = new Line() { Stroke = gridMinorBrush, StrokeThickness = 0.5, X1 = 0, Y1 = sy, X2 = width, Y2 = sy };
                        MainCanvas.Children.Add(minorLine);
                    }
                }
            }

            double xstep = CalcGridStep(XScale.Range);

            List<double> xVals = new List<double>();
            for (double i = 0; i < XScale.Max + xstep; i += xstep)
            {
                if (i < XScale.Min - xstep)
                {
                    continue;
                }
                xVals.Add(i);
            }
            for (double i = -xstep; i > XScale.Min - xstep; i -= xstep)
            {
                if (i > XScale.Max + xstep)
                {
                    continue;
                }
                xVals.Add(i);
            }
            xVals.Sort();
            for (int i = 0; i < xVals.Count; i++)
            {
                double val = xVals[i];
                double x = XScale.GetCoordinate(width, val);

                if (Model.GridVisible)
                {
                    Line line = new Line() { Stroke = gridMainBrush, StrokeThickness = 2, X1 = x, Y1 = 0, X2 = x, Y2 = height };
                    MainCanvas.Children.Add(line);
                }

                // X labels are skipped entirely on a plot narrower than 150 pixels.
                if (i % 2 == 1 && width > 150 && Model.XMarksVisible)
                {
                    TextBlock valueBlock = new TextBlock() { Text = Model.XScaleToText(val) };
                    BottomCanvas.Children.Add(valueBlock);
                    valueBlock.Measure(new Size(Double.MaxValue, Double.MaxValue));
                    Canvas.SetLeft(valueBlock, x - valueBlock.DesiredSize.Width / 2);
                }

                if (Model.GridVisible && XScale.GetPointVal(width, xstep / minorCount) > minorShowSizeVal)
                {
                    for (int j = 1; j < minorCount; j++)
                    {
                        double sx = XScale.GetCoordinate(width, val + xstep / minorCount * j);
                        Line minorLine = new Line() { Stroke = gridMinorBrush, StrokeThickness = 0.5, X1 = sx, Y1 = 0, X2 = sx, Y2 = height };
                        MainCanvas.Children.Add(minorLine);
                    }
                }
            }
        }

        private void BuildAxises()
        {
            double width = MainCanvas.ActualWidth;
            double height = MainCanvas.ActualHeight;
            SolidColorBrush gridBrush = Brushes.Black;
            Line xLine = new Line() { Stroke = gridBrush, X1 = 0, Y1 = YScale.GetCoordinate(height, 0), X2 = width, Y2 = YScale.GetCoordinate(height, 0) };
            Line yLine = new Line() { Stroke = gridBrush, X1 = XScale.GetCoordinate(width, 0), Y1 = 0, X2 = XScale.GetCoordinate(width, 0), Y2 = height };
            MainCanvas.Children.Add(xLine);
            MainCanvas.Children.Add(yLine);
        }

        /// <summary>
        /// One line a curve that is shown in the legend, in its colour, at the top right.
        /// </summary>
        private void BuildLegend()
        {
            var panel = new StackPanel() { Background = Brushes.White };
            foreach (var c in Model.Curves.Where(c => c.IsVisible && c.ShowInLegend))
            {
                panel.Children.Add(new TextBlock() { Text = c.CurveName, Foreground = new SolidColorBrush(Color.FromArgb(c.Color.Alpha, c.Color.Red, c.Color.Green, c.Color.Blue)) });
            }
            MainCanvas.Children.Add(panel);
            panel.Measure(new Size(Double.MaxValue, Double.MaxValue));
            Canvas.SetLeft(panel, MainCanvas.ActualWidth - panel.DesiredSize.Width - 5);
            Canvas.SetTop(panel, 5);
        }

        /// <summary>
        /// Children are added in drawing order: grid, axes, frame, curves, then the top layer.
        /// </summary>
        public void Build()
        {
            MainCanvas.Children.Clear();
            LeftCanvas.Children.Clear();
            BottomCanvas.Children.Clear();

            double width = MainCanvas.ActualWidth;
            double height = MainCanvas.ActualHeight;

            if (XScale.Auto || YScale.Auto)
            {
                Model.ProcessAutoSacale();
            }

            BuildGrid();
            BuildAxises();

            if (Model.CanvasBorderVisible)
            {
                MainCanvas.Children.Add(new Rectangle() { Stroke = Brushes.Black, StrokeThickness = 1, Height = height, Width = width });
            }

            CurvesImage.Width = TopLayerImage.Width = width;
            CurvesImage.Height = TopLayerImage.Height = height;
            MainCanvas.Children.Add(CurvesImage);
            MainCanvas.Children.Add(TopLayerImage);
            Model.BuildBitmapObjects();
            Model.BuildToplayerBitmapObjects();

            if (Model.LegendVisible)
            {
                BuildLegend();
            }
        }

        public void ScaleAuto() => Model.ScaleAuto();
        public void ScaleYAuto() => Model.ScaleYAuto();
        public void YScalePlus() => Model.YScalePlus();
        public void YScaleMinus() => Model.YScaleMinus();
        public void XScalePlus() => Model.XScalePlus();
        public void XScaleMinus() => Model.XScaleMinus();

        /// <summary>
        /// The wheel zooms only the Y axis; the keyboard plus and minus keys zoom X.
        /// </summary>
        private void Window_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!Model.WheelZoomEnabled)
            {
                return;
            }
            if (e.Delta > 0)
            {
                YScalePlus();
            }
            else
            {
                YScaleMinus();
            }
            e.Handled = true;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.OemPlus || e.Key == Key.Add)
            {
                XScalePlus();
            }
            if (e.Key == Key.OemMinus || e.Key == Key.Subtract)
            {
                XScaleMinus();
            }
            if (e.Key == Key.A)
            {
                ScaleAuto();
            }
        }

        /// <summary>
        /// Focus is taken so key presses reach Window_KeyDown. The held key picks the action in the
        /// model: a click-set cursor, Alt for a box zoom, Shift for a selection, else a pan.
        /// </summary>
        private void MainCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Focus();

            Point p = e.GetPosition(MainCanvas);
            var key = ChartCursorModiferKey.None;
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                key = ChartCursorModiferKey.Ctrl;
            }
            else if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                key = ChartCursorModiferKey.Alt;
            }
            else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                key = ChartCursorModiferKey.Shift;
            }
            Model.PointerPressed(p.X, p.Y, key);
            Cursor = Model.MovingScales ? Cursors.Hand : Cursors.Arrow;
        }

        private void MainCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Model.PonterReleased();
            Cursor = Cursors.Arrow;
        }

        private void MainCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(MainCanvas);
            Model.PointerMove(p.X, p.Y, e.LeftButton == MouseButtonState.Pressed);
            if (!Model.MovingScales)
            {
                Cursor = Cursors.Arrow;
            }
            ChartMouseMove?.Invoke(this, new ChartMouseMoveEventArgs()
            {
                X = XScale.GetValue(MainCanvas.ActualWidth, p.X),
                Y = YScale.GetValue(MainCanvas.ActualHeight, p.Y)
            });
        }

        /// <summary>
        /// The zoom box is always dropped without applying when the mouse leaves the plot.
        /// </summary>
        private void MainCanvas_MouseLeave(object sender, MouseEventArgs e)
        {
            Model.PonterLeave();
            ChartMouseLeave?.Invoke(this, EventArgs.Empty);
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Model.OnSizeChanged(MainCanvas.ActualWidth, MainCanvas.ActualHeight);
        }
    }
}
