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

// The first commit's version of this file, drawn with RalnoRia's own curve classes (now repeats of
// Brideno.Chart's, which the BrineNor windows use); kept as it was, not built.
#if ORIGINAL_CHART
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace RalnoRia.Chart
{
    /// <summary>
    /// Interaction logic for ChartControl.xaml
    /// </summary>
    public partial class ChartControl : UserControl
    {
        /// <summary>
        /// At most one of SquareZooming, Selecting and MovingScales is set by a mouse press, but
        /// MouseMove checks each in turn, so a stale flag still runs its own branch.
        /// </summary>
        private Boolean SquareZooming = false;
        private Boolean Selecting = false;
        private Boolean MovingScales = false;
        private Point? StartmovingPoint;

        public bool CursorEnabled { get; set; } = true;

        /// <summary>
        /// Built once and kept for the control's lifetime; Build re-adds its Path to MainCanvas
        /// after every clear.
        /// </summary>
        private ChartCursor ChartCursor = new ChartCursor();
        private DragSquareZoom SquareZoom = new DragSquareZoom();

        public List<ChartSelection> Selections { get; set; } = new List<ChartSelection>();
        /// <summary>
        /// Index of the selection the next Shift-drag will fill; -1 until AddSelection sets it to
        /// 0.
        /// </summary>
        private int SelectionIndex = -1;

        private List<ChartCurveBase> Curves { get; } = new List<ChartCurveBase>();

        public ChartAxisScale YScale { get; } = new ChartAxisScale(-10, 100) { IsY = true };
        public ChartAxisScale XScale { get; } = new ChartAxisScale(-10, 1000);

        public ChartControl()
        {
            this.InitializeComponent();
        }

        public Func<double, string> XScaleValueToText { get; set; }

        private string XScaleToText(double val)
        {
            if (XScaleValueToText != null)
            {
                return XScaleValueToText(val);
            }
            return val.ToString();
        }

        public Func<double, string> YScaleValueToText { get; set; }

        private string YScaleToText(double val)
        {
            if (YScaleValueToText != null)
            {
                return YScaleValueToText(val);
            }
            return val.ToString();
        }

        public event EventHandler<EventArgs> CursorPositionChanged;

        /// <summary>
        /// The value comes from ActualWidth of the whole control, while the point is relative to
        /// MainCanvas, which sits to the right of the 50-pixel left column.
        /// </summary>
        private void SetCursor(Point p)
        {
            if (CursorEnabled)
            {
                double val = XScale.GetValue(ActualWidth, p.X);
                ChartCursor.Position = val;

                double w = MainCanvas.ActualWidth;
                double h = MainCanvas.ActualHeight;
                ChartCursor.Draw(XScale, YScale, w, h);
                CursorPositionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void StartSquareZoom(Point p)
        {
            SquareZooming = true;
            SquareZoom.Start(p);
        }

        private void MoveSquareZoom(Point p)
        {
            SquareZoom.Move(p);
        }

        /// <summary>
        /// The drag box corners are turned into scale values before Max and Min are set, so the
        /// GetValue calls use the old ranges. Auto is switched off so the next data change does not
        /// undo the zoom.
        /// </summary>
        private void EndSquareZoom(Boolean applyZoom)
        {
            SquareZooming = false;
            SquareZoom.End();
            if (applyZoom)
            {
                double x1 = XScale.GetValue(MainCanvas.ActualWidth, SquareZoom.StartPoint.X);
                double x2 = XScale.GetValue(MainCanvas.ActualWidth, SquareZoom.EndPoint.X);
                double y1 = YScale.GetValue(MainCanvas.ActualHeight, SquareZoom.StartPoint.Y);
                double y2 = YScale.GetValue(MainCanvas.ActualHeight, SquareZoom.EndPoint.Y);
                XScale.Max = Math.Max(x1, x2);
                XScale.Min = Math.Min(x1, x2);
                YScale.Max = Math.Max(y1, y2);
                YScale.Min = Math.Min(y1, y2);
                XScale.Auto = YScale.Auto = false;
                Build();
            }
        }

        public event EventHandler<EventArgs> SelectionChanged;
        /// <summary>
        /// The alpha is forced to 128 so the selection band stays half transparent over the curves.
        /// Every call resets the active index to the first selection.
        /// </summary>
        public void AddSelection(string name, Color col)
        {
            col.A = 128;
            Selections.Add(new ChartSelection() { Visible = false, Name = name, Start = 0, End = 0, Color = col });
            SelectionIndex = 0;
            Build();
        }

        public void SetSelectionValues(string name, double start, double end)
        {
            var sel = Selections.FirstOrDefault(s => s.Name == name);
            if (sel != null)
            {
                sel.Start = start;
                sel.End = end;
                sel.Visible = true;
                Build();
            }
        }

        /// <summary>
        /// Returns null when no selection exists; a negative index would still reach the list
        /// indexer.
        /// </summary>
        private ChartSelection CurrentSelection
        {
            get
            {
                if (SelectionIndex < Selections.Count)
                {
                    return Selections[SelectionIndex];
                }
                return null;
            }
        }

        private void StartSelection(Point p)
        {
            ChartSelection sel = CurrentSelection;
            if (sel != null)
            {
                Selecting = true;
                CurrentSelection.End = CurrentSelection.Start = XScale.GetValue(MainCanvas.ActualWidth, p.X);
                CurrentSelection.Visible = true;
            }
        }

        private void MoveSelection(Point p)
        {
            if (Selecting && CurrentSelection != null)
            {
                CurrentSelection.End = XScale.GetValue(MainCanvas.ActualWidth, p.X);
                CurrentSelection.Draw(XScale, YScale, MainCanvas.ActualWidth, MainCanvas.ActualHeight);
            }
        }

        /// <summary>
        /// Cycles to the next selection so consecutive Shift-drags fill the selections in order,
        /// wrapping to the first. The sender of SelectionChanged is the selection just finished,
        /// not the control.
        /// </summary>
        private void EndSelection()
        {
            Selecting = false;
            SelectionChanged?.Invoke(CurrentSelection, EventArgs.Empty);
            SelectionIndex++;
            if (SelectionIndex + 1 > Selections.Count)
            {
                SelectionIndex = 0;
            }
        }

        public void AddCurve(ChartCurveBase curve)
        {
            Curves.Add(curve);
            curve.DataChanged += Curve_DataChanged;
        }

        /// <summary>
        /// When an auto scale has to change, the whole chart is rebuilt, because the grid and every
        /// curve depend on the new range; otherwise only the curve that changed is redrawn.
        /// </summary>
        private void Curve_DataChanged(object sender, EventArgs e)
        {
            var curve = (ChartCurveBase)sender;
            if (YScale.Auto || XScale.Auto)
            {
                if (ProcessAutoSacale())
                {
                    Build();
                    return;
                }
            }
            curve.Draw(XScale, YScale, MainCanvas.ActualWidth, MainCanvas.ActualHeight);
        }

        /// <summary>
        /// With no curves, these fall back to a range of 0..1000 on X and 0..100 on Y.
        /// </summary>
        private double MinX
        {
            get
            {
                if (Curves.Count > 0)
                {
                    return Curves.Min(c => c.MinX);
                }
                return 0;
            }
        }

        private double MaxX
        {
            get
            {
                if (Curves.Count > 0)
                {
                    return Curves.Max(c => c.MaxX);
                }
                return 1000;
            }
        }

        private double MinY
        {
            get
            {
                if (Curves.Count > 0)
                {
                    return Curves.Min(c => c.MinY);
                }
                return 0;
            }
        }

        private double MaxY
        {
            get
            {
                if (Curves.Count > 0)
                {
                    return Curves.Max(c => c.MaxY);
                }
                return 100;
            }
        }

        /// <summary>
        /// The scale is refitted with a 10% margin on each side but only triggered when data comes
        /// within a 5% margin, or the scale is over 1.5 times the data range. This gap keeps small
        /// changes from refitting on every update. For data 0..100: refit to -10..110, and a refit
        /// is only triggered again when data passes -5 or 105, or the range shrinks below about 80.
        /// </summary>
        private Boolean ProcessAutoSacale(Boolean force = false)
        {
            const double area = 0.1; // 10%
            const double areaCoef = area / 2;
            Boolean ret = false;
            if (YScale.Auto)
            {
                var max = MaxY;
                var min = MinY;
                // A flat data set would give a zero range and a division by zero, so it is widened
                // to plus and minus 1.
                if (max == min)
                {
                    max += 1;
                    min -= 1;
                }
                var range = Math.Abs(max - min);

                if (force || YScale.Max < max + range * areaCoef || YScale.Min > min - range * areaCoef || YScale.Range / range > 1.5)
                {
                    YScale.Max = max + range * area;
                    YScale.Min = min - range * area;
                    ret = true;
                }
            }
            if (XScale.Auto)
            {
                var max = MaxX;
                var min = MinX;
                if (max == min)
                {
                    max += 1;
                    min -= 1;
                }
                var range = Math.Abs(max - min);

                if (force || XScale.Max < max + range * areaCoef || XScale.Min > min - range * areaCoef || XScale.Range / range > 1.5)
                {
                    XScale.Max = max + Math.Abs(max - min) * area;
                    XScale.Min = min - Math.Abs(max - min) * area;
                    ret = true;
                }
            }
            return ret;
        }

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

                Line line = new Line() { Stroke = gridMainBrush, StrokeThickness = 2, X1 = 0, Y1 = y, X2 = width, Y2 = y };
                MainCanvas.Children.Add(line);

                // Only every second line is labelled to keep labels from overlapping.
                if (i % 2 == 1)
                {
                    TextBlock valueBlock = new TextBlock() { Text = YScaleToText(val) };
                    LeftCanvas.Children.Add(valueBlock);
                    valueBlock.Measure(new Size(Double.MaxValue, Double.MaxValue));
                    Canvas.SetTop(valueBlock, y - valueBlock.DesiredSize.Height / 2);
                    Canvas.SetLeft(valueBlock, LeftCanvas.ActualWidth / 2 - valueBlock.DesiredSize.Width / 2);
                }

                // Minor lines are drawn only when they would be more than 10 units apart on
                // screen.
                if (YScale.GetPointVal(height, step / minorCount) > minorShowSizeVal)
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

                Line line = new Line() { Stroke = gridMainBrush, StrokeThickness = 2, X1 = x, Y1 = 0, X2 = x, Y2 = height };
                MainCanvas.Children.Add(line);

                // X labels are skipped entirely on a plot narrower than 150 pixels.
                if (i % 2 == 1 && width > 150)
                {
                    TextBlock valueBlock = new TextBlock() { Text = XScaleToText(val) };
                    BottomCanvas.Children.Add(valueBlock);
                    valueBlock.Measure(new Size(Double.MaxValue, Double.MaxValue));
                    Canvas.SetLeft(valueBlock, x - valueBlock.DesiredSize.Width / 2);
                }

                if (XScale.GetPointVal(width, xstep / minorCount) > minorShowSizeVal)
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
        /// Children are added in drawing order: grid, axes, frame, curves, cursor, zoom box, then
        /// selections on top.
        /// </summary>
        private void Build()
        {
            MainCanvas.Children.Clear();
            LeftCanvas.Children.Clear();
            BottomCanvas.Children.Clear();

            double width = MainCanvas.ActualWidth;
            double height = MainCanvas.ActualHeight;

            BuildGrid();
            BuildAxises();

            MainCanvas.Children.Add(new Rectangle() { Stroke = Brushes.Black, StrokeThickness = 1, Height = height, Width = width });

            foreach (var c in Curves)
            {
                c.Draw(XScale, YScale, width, height);
                MainCanvas.Children.Add(c.Path);
            }
            if (CursorEnabled)
            {
                MainCanvas.Children.Add(ChartCursor.Path);
                ChartCursor.Draw(XScale, YScale, width, height);
            }

            MainCanvas.Children.Add(SquareZoom.Path);

            foreach (var s in Selections)
            {
                s.Draw(XScale, YScale, width, height);
                MainCanvas.Children.Add(s.Rectangle);
            }
        }

        public void ScaleAuto()
        {
            XScale.Auto = YScale.Auto = true;
            ProcessAutoSacale(true);
            Build();
        }

        /// <summary>
        /// Multiplying both limits scales around zero, not around the view centre; a view that does
        /// not contain zero moves as well as zooms.
        /// </summary>
        public void YScalePlus()
        {
            YScale.Max *= 0.9;
            YScale.Min *= 0.9;
            YScale.Auto = false;
            Build();
        }

        public void YScaleMinus()
        {
            YScale.Max *= 1.1;
            YScale.Min *= 1.1;
            YScale.Auto = false;
            Build();
        }

        public void XScalePlus()
        {
            XScale.Max *= 0.9;
            XScale.Min *= 0.9;
            XScale.Auto = false;
            Build();
        }

        public void XScaleMinus()
        {
            XScale.Max *= 1.1;
            XScale.Min *= 1.1;
            XScale.Auto = false;
            Build();
        }

        /// <summary>
        /// The wheel zooms only the Y axis; the keyboard plus and minus keys zoom X.
        /// </summary>
        private void Window_MouseWheel(object sender, MouseWheelEventArgs e)
        {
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

        private void StartMovingScales(Point p)
        {
            MovingScales = true;
            StartmovingPoint = p;
            Cursor = Cursors.Hand;
        }

        private void StopMovingScales()
        {
            MovingScales = false;
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Focus is taken so key presses reach Window_KeyDown. Ctrl places the cursor, Alt starts a
        /// box zoom, Shift starts a selection, and a plain press pans.
        /// </summary>
        private void MainCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Focus();

            Point p = e.GetPosition(MainCanvas);
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                SetCursor(p);
                return;
            }
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                StartSquareZoom(p);
                return;
            }
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                StartSelection(p);
                return;
            }
            StartMovingScales(p);
        }

        private void MainCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            StopMovingScales();
            if (SquareZooming)
            {
                EndSquareZoom(true);
            }
            if (Selecting)
            {
                EndSelection();
            }
        }

        private void MainCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(MainCanvas);

            if (SquareZooming)
            {
                if (e.LeftButton != MouseButtonState.Pressed)
                {
                    EndSquareZoom(true);
                    return;
                }
                MoveSquareZoom(p);
            }

            if (Selecting)
            {
                if (e.LeftButton != MouseButtonState.Pressed)
                {
                    EndSelection();
                    return;
                }
                MoveSelection(p);
            }

            if (MovingScales)
            {
                if (StartmovingPoint == null)
                {
                    return;
                }
                if (e.LeftButton != MouseButtonState.Pressed)
                {
                    StopMovingScales();
                    return;
                }
                // X is inverted against the drag so the content follows the mouse; Y is not
                // inverted because screen Y grows downward. The start point moves on each step, so
                // each shift is incremental.
                double deltaX = StartmovingPoint.Value.X - p.X;
                double deltaY = p.Y - StartmovingPoint.Value.Y;
                XScale.ShiftValue(MainCanvas.ActualWidth, deltaX);
                YScale.ShiftValue(MainCanvas.ActualHeight, deltaY);
                StartmovingPoint = p;
                XScale.Auto = YScale.Auto = false;
                Build();
            }
        }

        /// <summary>
        /// The zoom box is always dropped without applying when the mouse leaves the plot.
        /// </summary>
        private void MainCanvas_MouseLeave(object sender, MouseEventArgs e)
        {
            if (SquareZooming)
            {
                StopMovingScales();
            }
            EndSquareZoom(false);
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Build();
        }
    }
}
#endif
