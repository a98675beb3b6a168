// The WPF view of Brideno.Chart's model (the BrineNor windows use it). The original lines that
// differ, drawn with RalnoRia's own curve classes (now repeats of Brideno.Chart's), stand beside the
// built ones behind #if ORIGINAL_CHART, kept as they were, not built.
#if !ORIGINAL_CHART
using Brideno.Chart;
using SkiaSharp;
#endif
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
#if ORIGINAL_CHART
using System.Windows.Documents;
#endif
using System.Windows.Input;
using System.Windows.Media;
#if !ORIGINAL_CHART
using System.Windows.Media.Imaging;
#endif
using System.Windows.Shapes;

namespace RalnoRia.Chart
{
    /// <summary>
#if ORIGINAL_CHART
    /// Interaction logic for ChartControl.xaml
#else
    /// Interaction logic for ChartControl.xaml: the WPF view of a <see cref="ChartViewModel"/>.
    /// The grid, axes and labels are drawn on the canvases; the curves and the top layer
    /// (selections, cursors, zoom box) are the model's bitmaps shown over the grid.
#endif
    /// </summary>
    public partial class ChartControl : UserControl
    {
#if ORIGINAL_CHART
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
#else
        public ChartViewModel Model { get; } = new ChartViewModel();
#endif

#if ORIGINAL_CHART
        public List<ChartSelection> Selections { get; set; } = new List<ChartSelection>();
        /// <summary>
        /// Index of the selection the next Shift-drag will fill; -1 until AddSelection sets it to
        /// 0.
        /// </summary>
        private int SelectionIndex = -1;

        private List<ChartCurveBase> Curves { get; } = new List<ChartCurveBase>();

        public ChartAxisScale YScale { get; } = new ChartAxisScale(-10, 100) { IsY = true };
        public ChartAxisScale XScale { get; } = new ChartAxisScale(-10, 1000);
#else
        private readonly Image CurvesImage = new Image() { Stretch = Stretch.Fill, IsHitTestVisible = false };
        private readonly Image TopLayerImage = new Image() { Stretch = Stretch.Fill, IsHitTestVisible = false };
#endif

        public ChartControl()
        {
            this.InitializeComponent();
#if !ORIGINAL_CHART
            Model.NeedRebuild += (s, e) => Build();
            Model.BitmapUpdated += (s, e) => CurvesImage.Source = ToImageSource(Model.Bitmap);
            Model.TopLayesBitmapUpdated += (s, e) => TopLayerImage.Source = ToImageSource(Model.TopLayerBitmap);
#endif
        }

#if ORIGINAL_CHART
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

#endif
        /// <summary>
#if ORIGINAL_CHART
        /// The point is relative to MainCanvas, which sits to the right of the 50-pixel left
        /// column, so the value comes from MainCanvas's width.
#else
        /// Copies a Skia bitmap (BGRA, the model's pixel format) into a WPF bitmap.
#endif
        /// </summary>
#if ORIGINAL_CHART
        private void SetCursor(Point p)
#else
        private static BitmapSource ToImageSource(SKBitmap bmp)
#endif
        {
#if ORIGINAL_CHART
            if (CursorEnabled)
            {
                double val = XScale.GetValue(MainCanvas.ActualWidth, p.X);
                ChartCursor.Position = val;

                double w = MainCanvas.ActualWidth;
                double h = MainCanvas.ActualHeight;
                ChartCursor.Draw(XScale, YScale, w, h);
                CursorPositionChanged?.Invoke(this, EventArgs.Empty);
            }
#else
            if (bmp == null)
                return null;
            var wb = new WriteableBitmap(bmp.Width, bmp.Height, 96, 96, PixelFormats.Pbgra32, null);
            wb.WritePixels(new Int32Rect(0, 0, bmp.Width, bmp.Height), bmp.GetPixels(), bmp.ByteCount, bmp.RowBytes);
            return wb;
#endif
        }

#if ORIGINAL_CHART
        private void StartSquareZoom(Point p)
        {
            SquareZooming = true;
            SquareZoom.Start(p);
        }
#else
        public ChartAxisScale YScale => Model.YScale;
        public ChartAxisScale XScale => Model.XScale;
#endif

#if ORIGINAL_CHART
        private void MoveSquareZoom(Point p)
        {
            SquareZoom.Move(p);
        }
#else
        public Func<double, string> XScaleValueToText { get => Model.XScaleValueToText; set => Model.XScaleValueToText = value; }
        public Func<double, string> YScaleValueToText { get => Model.YScaleValueToText; set => Model.YScaleValueToText = value; }
#endif

#if ORIGINAL_CHART
        /// <summary>
        /// The drag box corners are turned into scale values before Max and Min are set, so the
        /// GetValue calls use the old ranges. Auto is switched off so the next data change does not
        /// undo the zoom. A box with no width or height is not applied: it would leave a scale with
        /// no range.
        /// </summary>
        private void EndSquareZoom(Boolean applyZoom)
        {
            SquareZooming = false;
            SquareZoom.End();
            if (applyZoom && SquareZoom.StartPoint.X != SquareZoom.EndPoint.X && SquareZoom.StartPoint.Y != SquareZoom.EndPoint.Y)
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
#else
        public List<ChartCursor> ChartCursors => Model.ChartCursors;
#endif

#if ORIGINAL_CHART
        /// <summary>
        /// Returns null when no selection exists or the index is outside the list, such as the
        /// initial -1.
        /// </summary>
        private ChartSelection CurrentSelection
#else
        public event EventHandler<ChartCursorPositionChangedEventArgs> CursorPositionChanged
#endif
        {
#if ORIGINAL_CHART
            get
            {
                if (SelectionIndex >= 0 && SelectionIndex < Selections.Count)
                {
                    return Selections[SelectionIndex];
                }
                return null;
            }
#else
            add { Model.CursorPositionChanged += value; }
            remove { Model.CursorPositionChanged -= value; }
#endif
        }

#if ORIGINAL_CHART
        private void StartSelection(Point p)
#else
        public event EventHandler<ChartCursorPositionChangedEventArgs> CursorPositionRemoved
#endif
        {
#if ORIGINAL_CHART
            ChartSelection sel = CurrentSelection;
            if (sel != null)
            {
                Selecting = true;
                CurrentSelection.End = CurrentSelection.Start = XScale.GetValue(MainCanvas.ActualWidth, p.X);
                CurrentSelection.Visible = true;
            }
#else
            add { Model.CursorPositionRemoved += value; }
            remove { Model.CursorPositionRemoved -= value; }
#endif
        }

#if ORIGINAL_CHART
        private void MoveSelection(Point p)
        {
            if (Selecting && CurrentSelection != null)
            {
                CurrentSelection.End = XScale.GetValue(MainCanvas.ActualWidth, p.X);
                CurrentSelection.Draw(XScale, YScale, MainCanvas.ActualWidth, MainCanvas.ActualHeight);
            }
        }
#else
        public void SetCursorPosition(double? pos, ChartCursor cur) => Model.SetCursorPosition(pos, cur);
        public void SetCursorPosition(double? pos, string cursorName) => Model.SetCursorPosition(pos, cursorName);
#endif

        /// <summary>
#if ORIGINAL_CHART
        /// Cycles to the next selection so consecutive Shift-drags fill the selections in order,
        /// wrapping to the first. The sender of SelectionChanged is the selection just finished,
        /// not the control.
#else
        /// Pointer position on the plot in scale values.
#endif
        /// </summary>
#if ORIGINAL_CHART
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
#else
        public event EventHandler<ChartMouseMoveEventArgs> ChartMouseMove;
        public event EventHandler<EventArgs> ChartMouseLeave;
#endif

#if ORIGINAL_CHART
        public void AddCurve(ChartCurveBase curve)
#else
        public event EventHandler<EventArgs> SelectionChanged
#endif
        {
#if ORIGINAL_CHART
            Curves.Add(curve);
            curve.DataChanged += Curve_DataChanged;
#else
            add { Model.SelectionChanged += value; }
            remove { Model.SelectionChanged -= value; }
#endif
        }

#if ORIGINAL_CHART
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
#else
        public List<ChartSelection> Selections => Model.Selections;
        public bool SelectionsEnabled { get => Model.SelectionsEnabled; set => Model.SelectionsEnabled = value; }
#endif

        /// <summary>
#if ORIGINAL_CHART
        /// With no curves, these fall back to a range of 0..1000 on X and 0..100 on Y.
#else
        /// The alpha is forced to 128 so the selection band stays half transparent over the curves.
#endif
        /// </summary>
#if ORIGINAL_CHART
        private double MinX
#else
        public void AddSelection(string name, Color col)
#endif
        {
#if ORIGINAL_CHART
            get
            {
                if (Curves.Count > 0)
                {
                    return Curves.Min(c => c.MinX);
                }
                return 0;
            }
#else
            Model.AddSelection(name, new SKColor(col.R, col.G, col.B, 128));
#endif
        }

#if ORIGINAL_CHART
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
#else
        public void RemoveSelection(string name) => Model.RemoveSelection(name);
#endif

#if ORIGINAL_CHART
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
#else
        public void SetSelectionValues(string name, double start, double end) => Model.SetSelectionValues(name, start, end);
#endif

#if ORIGINAL_CHART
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
#else
        public void AddCurve(ChartCurveBase curve) => Model.AddCurve(curve);
#endif

#if ORIGINAL_CHART
        /// <summary>
        /// The scale is refitted with a 10% margin on each side but only triggered when data comes
        /// within a 5% margin, or the scale is over 1.5 times the data range. This gap keeps small
        /// changes from refitting on every update. For data 0..100: refit to -10..110, and a refit
        /// is only triggered again when data passes -5 or 105, or the range shrinks below about 80.
        /// </summary>
        private Boolean ProcessAutoSacale(Boolean force = false)
#else
        public void ClearCurves()
#endif
        {
#if ORIGINAL_CHART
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
#else
            Model.Curves.Clear();
            Build();
        }
#endif

#if ORIGINAL_CHART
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
#else
        public int CurvesCount => Model.Curves.Count;
#endif

#if ORIGINAL_CHART
                if (force || XScale.Max < max + range * areaCoef || XScale.Min > min - range * areaCoef || XScale.Range / range > 1.5)
                {
                    XScale.Max = max + Math.Abs(max - min) * area;
                    XScale.Min = min - Math.Abs(max - min) * area;
                    ret = true;
                }
            }
            return ret;
        }
#else
        public void SetYScaleType(bool logScale) => Model.SetYScaleType(logScale);
#endif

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

#if ORIGINAL_CHART
                Line line = new Line() { Stroke = gridMainBrush, StrokeThickness = 2, X1 = 0, Y1 = y, X2 = width, Y2 = y };
                MainCanvas.Children.Add(line);
#else
                if (Model.GridVisible)
                {
                    Line line = new Line() { Stroke = gridMainBrush, StrokeThickness = 2, X1 = 0, Y1 = y, X2 = width, Y2 = y };
                    MainCanvas.Children.Add(line);
                }
#endif

                // Only every second line is labelled to keep labels from overlapping.
#if ORIGINAL_CHART
                if (i % 2 == 1)
#else
                if (i % 2 == 1 && Model.YMarksVisible)
#endif
                {
#if ORIGINAL_CHART
                    TextBlock valueBlock = new TextBlock() { Text = YScaleToText(val) };
#else
                    TextBlock valueBlock = new TextBlock() { Text = Model.YScaleToText(val) };
#endif
                    LeftCanvas.Children.Add(valueBlock);
                    valueBlock.Measure(new Size(Double.MaxValue, Double.MaxValue));
                    Canvas.SetTop(valueBlock, y - valueBlock.DesiredSize.Height / 2);
                    Canvas.SetLeft(valueBlock, LeftCanvas.ActualWidth / 2 - valueBlock.DesiredSize.Width / 2);
                }

                // Minor lines are drawn only when they would be more than 10 units apart on
                // screen.
#if ORIGINAL_CHART
                if (YScale.GetPointVal(height, step / minorCount) > minorShowSizeVal)
#else
                if (Model.GridVisible && YScale.GetPointVal(height, step / minorCount) > minorShowSizeVal)
#endif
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

#if ORIGINAL_CHART
                Line line = new Line() { Stroke = gridMainBrush, StrokeThickness = 2, X1 = x, Y1 = 0, X2 = x, Y2 = height };
                MainCanvas.Children.Add(line);
#else
                if (Model.GridVisible)
                {
                    Line line = new Line() { Stroke = gridMainBrush, StrokeThickness = 2, X1 = x, Y1 = 0, X2 = x, Y2 = height };
                    MainCanvas.Children.Add(line);
                }
#endif

                // X labels are skipped entirely on a plot narrower than 150 pixels.
#if ORIGINAL_CHART
                if (i % 2 == 1 && width > 150)
#else
                if (i % 2 == 1 && width > 150 && Model.XMarksVisible)
#endif
                {
#if ORIGINAL_CHART
                    TextBlock valueBlock = new TextBlock() { Text = XScaleToText(val) };
#else
                    TextBlock valueBlock = new TextBlock() { Text = Model.XScaleToText(val) };
#endif
                    BottomCanvas.Children.Add(valueBlock);
                    valueBlock.Measure(new Size(Double.MaxValue, Double.MaxValue));
                    Canvas.SetLeft(valueBlock, x - valueBlock.DesiredSize.Width / 2);
                }

#if ORIGINAL_CHART
                if (XScale.GetPointVal(width, xstep / minorCount) > minorShowSizeVal)
#else
                if (Model.GridVisible && XScale.GetPointVal(width, xstep / minorCount) > minorShowSizeVal)
#endif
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
#if ORIGINAL_CHART
        /// Children are added in drawing order: grid, axes, frame, curves, cursor, zoom box, then
        /// selections on top.
#else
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
#endif
        /// </summary>
#if ORIGINAL_CHART
        private void Build()
#else
        public void Build()
#endif
        {
            MainCanvas.Children.Clear();
            LeftCanvas.Children.Clear();
            BottomCanvas.Children.Clear();

            double width = MainCanvas.ActualWidth;
            double height = MainCanvas.ActualHeight;

#if !ORIGINAL_CHART
            if (XScale.Auto || YScale.Auto)
            {
                Model.ProcessAutoSacale();
            }

#endif
            BuildGrid();
            BuildAxises();

#if ORIGINAL_CHART
            MainCanvas.Children.Add(new Rectangle() { Stroke = Brushes.Black, StrokeThickness = 1, Height = height, Width = width });

            foreach (var c in Curves)
#else
            if (Model.CanvasBorderVisible)
#endif
            {
#if ORIGINAL_CHART
                c.Draw(XScale, YScale, width, height);
                MainCanvas.Children.Add(c.Path);
            }
            if (CursorEnabled)
            {
                MainCanvas.Children.Add(ChartCursor.Path);
                ChartCursor.Draw(XScale, YScale, width, height);
#else
                MainCanvas.Children.Add(new Rectangle() { Stroke = Brushes.Black, StrokeThickness = 1, Height = height, Width = width });
#endif
            }

#if ORIGINAL_CHART
            MainCanvas.Children.Add(SquareZoom.Path);
#else
            CurvesImage.Width = TopLayerImage.Width = width;
            CurvesImage.Height = TopLayerImage.Height = height;
            MainCanvas.Children.Add(CurvesImage);
            MainCanvas.Children.Add(TopLayerImage);
            Model.BuildBitmapObjects();
            Model.BuildToplayerBitmapObjects();
#endif

#if ORIGINAL_CHART
            foreach (var s in Selections)
#else
            if (Model.LegendVisible)
#endif
            {
#if ORIGINAL_CHART
                s.Draw(XScale, YScale, width, height);
                MainCanvas.Children.Add(s.Rectangle);
#else
                BuildLegend();
#endif
            }
        }

#if ORIGINAL_CHART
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
#else
        public void ScaleAuto() => Model.ScaleAuto();
        public void ScaleYAuto() => Model.ScaleYAuto();
        public void YScalePlus() => Model.YScalePlus();
        public void YScaleMinus() => Model.YScaleMinus();
        public void XScalePlus() => Model.XScalePlus();
        public void XScaleMinus() => Model.XScaleMinus();
#endif

        /// <summary>
        /// The wheel zooms only the Y axis; the keyboard plus and minus keys zoom X.
        /// </summary>
        private void Window_MouseWheel(object sender, MouseWheelEventArgs e)
        {
#if !ORIGINAL_CHART
            if (!Model.WheelZoomEnabled)
            {
                return;
            }
#endif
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

#if ORIGINAL_CHART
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

#endif
        /// <summary>
#if ORIGINAL_CHART
        /// Focus is taken so key presses reach Window_KeyDown. Ctrl places the cursor, Alt starts a
        /// box zoom, Shift starts a selection, and a plain press pans.
#else
        /// Focus is taken so key presses reach Window_KeyDown. The held key picks the action in the
        /// model: a click-set cursor, Alt for a box zoom, Shift for a selection, else a pan.
#endif
        /// </summary>
        private void MainCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Focus();

            Point p = e.GetPosition(MainCanvas);
#if !ORIGINAL_CHART
            var key = ChartCursorModiferKey.None;
#endif
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
#if ORIGINAL_CHART
                SetCursor(p);
                return;
#else
                key = ChartCursorModiferKey.Ctrl;
#endif
            }
#if ORIGINAL_CHART
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
#else
            else if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
#endif
            {
#if ORIGINAL_CHART
                StartSquareZoom(p);
                return;
#else
                key = ChartCursorModiferKey.Alt;
#endif
            }
#if ORIGINAL_CHART
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
#else
            else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
#endif
            {
#if ORIGINAL_CHART
                StartSelection(p);
                return;
#else
                key = ChartCursorModiferKey.Shift;
#endif
            }
#if ORIGINAL_CHART
            StartMovingScales(p);
#else
            Model.PointerPressed(p.X, p.Y, key);
            Cursor = Model.MovingScales ? Cursors.Hand : Cursors.Arrow;
#endif
        }

        private void MainCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
#if ORIGINAL_CHART
            StopMovingScales();
            if (SquareZooming)
            {
                EndSquareZoom(true);
            }
            if (Selecting)
            {
                EndSelection();
            }
#else
            Model.PonterReleased();
            Cursor = Cursors.Arrow;
#endif
        }

        private void MainCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = e.GetPosition(MainCanvas);
#if ORIGINAL_CHART

            if (SquareZooming)
#else
            Model.PointerMove(p.X, p.Y, e.LeftButton == MouseButtonState.Pressed);
            if (!Model.MovingScales)
#endif
            {
#if ORIGINAL_CHART
                if (e.LeftButton != MouseButtonState.Pressed)
                {
                    EndSquareZoom(true);
                    return;
                }
                MoveSquareZoom(p);
#else
                Cursor = Cursors.Arrow;
#endif
            }
#if ORIGINAL_CHART

            if (Selecting)
#else
            ChartMouseMove?.Invoke(this, new ChartMouseMoveEventArgs()
#endif
            {
#if ORIGINAL_CHART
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
#else
                X = XScale.GetValue(MainCanvas.ActualWidth, p.X),
                Y = YScale.GetValue(MainCanvas.ActualHeight, p.Y)
            });
#endif
        }

        /// <summary>
        /// The zoom box is always dropped without applying when the mouse leaves the plot.
        /// </summary>
        private void MainCanvas_MouseLeave(object sender, MouseEventArgs e)
        {
#if ORIGINAL_CHART
            if (SquareZooming)
            {
                StopMovingScales();
            }
            EndSquareZoom(false);
#else
            Model.PonterLeave();
            ChartMouseLeave?.Invoke(this, EventArgs.Empty);
#endif
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
#if ORIGINAL_CHART
            Build();
#else
            Model.OnSizeChanged(MainCanvas.ActualWidth, MainCanvas.ActualHeight);
#endif
        }
    }
}
