/*
 * Holds the state of an interactive chart and turns pointer input into scale, zoom, selection and
 * cursor changes. It draws into two SkiaSharp bitmaps: one holds the visible curves, and a top
 * layer holds selections, cursors and the zoom rectangle. Pointer calls go PointerPressed, then
 * PointerMove, then PonterReleased or PonterLeave; the press picks one mode from the modifier key
 * and the enabled flags, and the move and release calls act on whichever mode flags are set.
 * Changes that touch only the top layer redraw it at once and raise TopLayesBitmapUpdated, while
 * changes to scales or selections raise NeedRebuild and leave the redraw to its handlers. Sizes
 * are kept in logical units and multiplied by the shared registration scale factor to get pixel
 * sizes.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using static Brideno.Registration.UnitConvert;

namespace Brideno.Chart
{
    /// <summary>
    /// <see cref="ChartViewModel"/> содержит логику интерактивной графики:
    /// перемещение масштабов, прямоугольную лупу, выделения и курсоры
    /// </summary>
    public class ChartViewModel : INotifyPropertyChanged
    {
        #region Get Set

        /// <summary>
        /// Display and interaction switches; each setter raises PropertyChanged under its own name
        /// through CallerMemberName. Of the switches declared here, only LegendVisible starts
        /// false.
        /// </summary>
        private bool _WheelZoomEnabled = true;
        public bool WheelZoomEnabled { get { return _WheelZoomEnabled; } set { _WheelZoomEnabled = value; OnPropertyChanged(); } }

        private bool _MovingScalesEnabled = true;
        public bool MovingScalesEnabled { get { return _MovingScalesEnabled; } set { _MovingScalesEnabled = value; OnPropertyChanged(); } }

        private bool _SquareZoomEnabled = true;
        public bool SquareZoomEnabled { get { return _SquareZoomEnabled; } set { _SquareZoomEnabled = value; OnPropertyChanged(); } }

        private bool _CanvasBorderVisible = true;
        public bool CanvasBorderVisible
        {
            get
            {
                return _CanvasBorderVisible;
            }
            set
            {
                _CanvasBorderVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _YMarksVisible = true;
        public bool YMarksVisible
        {
            get
            {
                return _YMarksVisible;
            }
            set
            {
                _YMarksVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _XMarksVisible = true;
        public bool XMarksVisible
        {
            get
            {
                return _XMarksVisible;
            }
            set
            {
                _XMarksVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _GridVisible = true;
        public bool GridVisible
        {
            get
            {
                return _GridVisible;
            }
            set
            {
                _GridVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _LegendVisible;
        public bool LegendVisible
        {
            get
            {
                return _LegendVisible;
            }
            set
            {
                _LegendVisible = value;
                OnPropertyChanged();
            }
        }

    #endregion

        #region Public

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The CallerMemberName attribute fills propertyName with the calling property's name, so
        /// setters call this with no argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Отрисовка завершилась, можно показывать картинку
        /// </summary>
        public event EventHandler<EventArgs> BitmapUpdated;

        /// <summary>
        /// Отрисовка завершилась, можно показывать картинку верхнего слоя 
        /// (курсоры, выделение, прямоугольная лупа)
        /// </summary>
        public event EventHandler<EventArgs> TopLayesBitmapUpdated;

        /// <summary>
        /// Change in the type of the selected viewer, you need to completely redraw the images
        /// </summary>
        public event EventHandler<EventArgs> NeedRebuild;
        /// <summary>
        /// Raised after any change to scales or selections. Nothing in this class redraws in
        /// response, so such a change shows only once a handler rebuilds the images.
        /// </summary>
        private void RaiseNeedRebuild()
        {
            NeedRebuild?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// На графике был установлен курсор
        /// </summary>
        public event EventHandler<ChartCursorPositionChangedEventArgs> CursorPositionChanged;
        /// <summary>
        /// Raised by SetCursorPosition whenever the new position is null, using the same event args
        /// type as CursorPositionChanged.
        /// </summary>
        public event EventHandler<ChartCursorPositionChangedEventArgs> CursorPositionRemoved;

        /// <summary>
        /// Размер области изменился нужно пересчитать картинку
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void OnSizeChanged(double width, double height)
        {
            // Both bitmaps are dropped because the build methods allocate only when their bitmap
            // is null; this forces new ones at the new pixel size.
            Bitmap = null;
            TopLayerBitmap = null;
            MainWidth = width;
            MainHeight = height;
            BuildBitmapObjects();
            BuildToplayerBitmapObjects();

            RaiseNeedRebuild();
        }
        #endregion
        #region size


        /// <summary>
        /// Pixel sizes are the logical size times the shared scale factor, truncated toward zero;
        /// for example, 300.7 wide at factor 1.5 gives 451 pixels.
        /// </summary>
        private double ScaleFactor { get { return Brideno.Registration.UnitConvert.ScaleFactor; } }
        private int MainWidthPix { get { return (int)(ScaleFactor * MainWidth); } }
        private int MainHeightPix { get { return (int)(ScaleFactor * MainHeight); } }


        /// <summary>
        /// WIdth properties
        /// </summary>
        private double MainWidth { get; set; }
        /// <summary>
        /// Height properties
        /// </summary>
        private double MainHeight { get; set; }
        #endregion

        #region Bitmaps
        /// <summary>
        /// Replaced by OnSizeChanged and filled by the two build methods, which raise BitmapUpdated
        /// and TopLayesBitmapUpdated when done.
        /// </summary>
        public SKBitmap Bitmap { get; set; }
        public SKBitmap TopLayerBitmap { get; set; }
        #endregion

        #region Curves
        /// <summary>
        /// Filters Curves into a new list on every access, so MinX, MaxX, MinY and MaxY filter
        /// twice each; drawing and auto scaling see only visible curves.
        /// </summary>
        private List<ChartCurveBase> VisibleCurves { get { return Curves.Where(c => { return c.IsVisible; }).ToList(); } }
        public void BuildBitmapObjects()
        {
            // A pixel size below 1, as before the first OnSizeChanged, skips all drawing, and
            // BitmapUpdated is not raised.
            if (MainWidthPix < 1 || MainHeightPix < 1) return;

            // Allocated once per size; OnSizeChanged sets Bitmap to null to force a new
            // allocation.
            if (Bitmap == null)
            {
                Bitmap = new SKBitmap(MainWidthPix, MainHeightPix, SKColorType.Bgra8888, SKAlphaType.Opaque);
            }

            using (var canvas = new SKCanvas(Bitmap))
            {
                canvas.Clear(SKColors.Transparent);                
            }

            // Curves are drawn in the order they appear in Curves, each given the scales and the
            // logical size rather than the pixel size.
            foreach (ChartCurveBase c in VisibleCurves)
            {
                c.DrawOnBitmap(Bitmap, XScale, YScale, MainWidth, MainHeight);
            }


            // Reached only after a bitmap exists and every visible curve has been drawn on it.
            BitmapUpdated?.Invoke(this, EventArgs.Empty);
        }

        public void BuildToplayerBitmapObjects()
        {
            // Uses the same size guard and lazy allocation as BuildBitmapObjects, applied to the
            // separate top-layer bitmap.
            if (MainWidthPix < 1 || MainHeightPix < 1) return;

            if (TopLayerBitmap == null)
            {
                TopLayerBitmap = new SKBitmap(MainWidthPix, MainHeightPix, SKColorType.Bgra8888, SKAlphaType.Opaque);
            }

            using (var canvas = new SKCanvas(TopLayerBitmap))
            {
                canvas.Clear(SKColors.Transparent);
            }

            // Layer order is selections first, then cursors, then the zoom rectangle, which
            // DragSquareZoom draws only while a drag is in progress.
            foreach (var sel in Selections)
            {
                sel.Draw(TopLayerBitmap, XScale, YScale, MainWidth, MainHeight);
            }

            foreach (var c in ChartCursors)
            {
                c.Draw(TopLayerBitmap, XScale, YScale, MainWidth, MainHeight);
            }

            SquareZoom.Draw(TopLayerBitmap, MainWidth, MainHeight);

            TopLayesBitmapUpdated?.Invoke(this, EventArgs.Empty);

        }
        #endregion

        #region Cursors

        /// <summary>
        /// Cursors on the chart
        /// </summary>
        public List<ChartCursor> ChartCursors { get; set; } = new List<ChartCursor>();


        /// <summary>
        /// Rebuild the cursor from the outside
        /// </summary>
        /// <param name="pos">Measure value</param>
        /// <param name="cursorName"></param>
        public void SetCursorPosition(double? pos, string cursorName)
        {
            // Cursors are matched by Name and the first match wins; an unknown name does nothing
            // and raises no event.
            var cursor = ChartCursors.FirstOrDefault(c => { return c.Name == cursorName; });
            if (cursor != null)
            {
                SetCursorPosition(pos, cursor);
            }
        }

        /// <summary>
        /// Cursor came from outside with coordinates
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="cur"></param>
        public void SetCursor(double x, double y, ChartCursor cur)
        {
            // The pointer coordinate becomes a scale value. A vertical cursor takes its position
            // from y through YScale; any other cursor takes it from x through XScale, both using
            // the logical size.
            var pos = cur.IsVertical ? YScale.GetValue(MainHeight, y) : XScale.GetValue(MainWidth, x);
            cur.Position = pos;

            BuildToplayerBitmapObjects();


            // SetByUser is set only here; the path through SetCursorPosition leaves it unset.
            CursorPositionChanged?.Invoke(this, new ChartCursorPositionChangedEventArgs() { Cursor = cur, SetByUser = true });

        }

        /// <summary>
        /// Somebody set cursor using code
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="cur"></param>
        public void SetCursorPosition(double? pos, ChartCursor cur)
        {
            // A null cursor is skipped, but the removal event below still fires for a null
            // position, and it then carries a null Cursor.
            if (cur != null)
            {
                cur.Position = pos;
                BuildToplayerBitmapObjects();
                CursorPositionChanged?.Invoke(this, new ChartCursorPositionChangedEventArgs() { Cursor = cur });
            }
            // A null position means the cursor was removed, so CursorPositionChanged (when cur is
            // set) and CursorPositionRemoved are both raised.
            if (pos == null)
            {
                CursorPositionRemoved?.Invoke(this, new ChartCursorPositionChangedEventArgs() { Cursor = cur });
            }
        }
        #endregion


        #region Pointing

        /// <summary>
        /// Pointer comes to the window
        /// </summary>
        public void PointerEnter(double x, double y)
        {
        }


        /// <summary>
        /// Pointer leaves the window
        /// </summary>
        public void PonterLeave()
        {
            // Leaving the window stops scale moving only if a square zoom was in progress, then
            // cancels the zoom without applying it. A running selection stays active until the
            // next move or release ends it.
            if (SquareZooming)
            {
                StopMovingScales();
            }

            // Called even when no zoom is active; each call hides the rectangle and redraws the
            // top layer.
            EndSquareZoom(false);
        }


        /// <summary>
        /// Pointer is moved
        /// </summary>
        public void PointerMove(double x, double y, bool leftButtonPressed)
        {
            // Each active mode checks the button first. If the button was released without
            // PonterReleased, the mode is finished (a square zoom is applied) and the method
            // returns without looking at later modes.
            if (SquareZooming)
            {
                if (!leftButtonPressed)
                {
                    EndSquareZoom(true);
                    return;
                }
                MoveSquareZoom(x, y);
                // draw rectangle
            }

            if (Selecting)
            {
                if (!leftButtonPressed)
                {
                    EndSelection();
                    return;
                }
                MoveSelection(x, y);
            }

            if (MovingScales)
            {
                if (!leftButtonPressed)
                {
                    StopMovingScales();
                    return;
                }
                MovingScalesMove(x, y);
            }
        }

        /// <summary>
        /// Left mouse button is pressed
        /// Determine current action
        /// </summary>
        public void PointerPressed(double x, double y, ChartCursorModiferKey modeKey)
        {
            // A click-set cursor whose modifier key matches takes priority over every other
            // action; only the first such cursor is set.
            var cursor = ChartCursors.FirstOrDefault(c => { return c.SetOnClick && modeKey == c.ClickModiferKey; });
            if (cursor != null)
            {
                SetCursor(x, y, cursor);
                return;
            }

            // Alt starts a square zoom. Shift starts a selection, or moves the scales when
            // selections are disabled. Any other key moves the scales. Each action also needs its
            // enabled flag.
            switch (modeKey)
            {
                case ChartCursorModiferKey.Alt:
                    // Square Zoom
                    if (SquareZoomEnabled)
                    {
                        StartSquareZoom(x, y);
                    }
                    break;

                case ChartCursorModiferKey.Shift:
                    // If selections are enabled but none has been added, StartSelection finds no
                    // current selection and nothing starts, not even scale moving.
                    if (SelectionsEnabled)
                    {
                        StartSelection(x);
                    }
                    else if (MovingScalesEnabled)
                    {
                        // Moving the scales
                        StartMovingScales(x, y);
                    }
                    break;

                default:
                    if (MovingScalesEnabled)
                    {
                        // Moving the scales
                        StartMovingScales(x, y);
                    }
                    break;
            }
        }

        /// <summary>
        /// Left mouse button is released Finalize current action
        /// </summary>
        public void PonterReleased()
        {

            // Release finishes every mode: scale moving stops unconditionally, a square zoom is
            // applied, and a selection is closed, which advances to the next selection.
            StopMovingScales();
            // Finilize sqare zoom
            if (SquareZooming)
            {
                EndSquareZoom(true);
            }
            if (Selecting)
            {
                EndSelection();
            }
        }
        #endregion

        #region Square Zoom
        /// <summary>
        /// We are in the process of squared zooming
        /// </summary>
        public bool SquareZooming { get; set; }

        /// <summary>
        /// Holds the rectangle's corners in logical coordinates; it is drawn from
        /// BuildToplayerBitmapObjects.
        /// </summary>
        public DragSquareZoom SquareZoom { get; } = new DragSquareZoom();

        public void StartSquareZoom(double x, double y)
        {
            SquareZooming = true;
            SquareZoom.Start(x, y);
        }

        public void MoveSquareZoom(double x, double y)
        {
            SquareZoom.Move(x, y);
            // Only the top layer is redrawn while dragging; the scales change in EndSquareZoom.
            BuildToplayerBitmapObjects();
        }

        public void EndSquareZoom(bool applyZoom)
        {
            // The flag is cleared and the rectangle hidden before the redraw, so the outline
            // disappears whether or not the zoom is applied.
            SquareZooming = false;
            SquareZoom.End();
            BuildToplayerBitmapObjects();

            // A box with no width or height is not applied: it would leave a scale with no range.
            if (applyZoom && SquareZoom.StartPointX != SquareZoom.EndPointX && SquareZoom.StartPointY != SquareZoom.EndPointY)
            {
                // Corners are converted with the scales before these are changed. Min and Max are
                // sorted because the drag can run in any direction; dragging right to left, for
                // example, gives x1 > x2.
                double x1 = XScale.GetValue(MainWidth, SquareZoom.StartPointX);
                double x2 = XScale.GetValue(MainWidth, SquareZoom.EndPointX);

                double y1 = YScale.GetValue(MainHeight, SquareZoom.StartPointY);
                double y2 = YScale.GetValue(MainHeight, SquareZoom.EndPointY);

                XScale.Max = Math.Max(x1, x2);
                XScale.Min = Math.Min(x1, x2);
                YScale.Max = Math.Max(y1, y2);
                YScale.Min = Math.Min(y1, y2);
                // Auto is switched off so later data changes do not refit the zoomed view.
                XScale.Auto = YScale.Auto = false;

                RaiseNeedRebuild();
            }
        }
        #endregion

        #region Selections
        /// <summary>
        /// Selections on charts
        /// </summary>
        public List<ChartSelection> Selections { get; set; } = new List<ChartSelection>();
        /// <summary>
        /// Read only for Shift presses in PointerPressed; when it is off, a Shift drag moves the
        /// scales instead.
        /// </summary>
        public bool SelectionsEnabled { get; set; } = true;

        public event EventHandler<EventArgs> SelectionChanged;


        /// <summary>
        /// Add a new selection to the selection collection
        /// </summary>
        public void AddSelection(string name, SKColor col)
        {
            // A new selection starts hidden, with Start and End at 0, until it is set in code or
            // dragged. The index returns to the first selection, so the next Shift drag edits that
            // one.
            Selections.Add(new ChartSelection { Visible = false, Name = name, Start = 0, End = 0, Color = col });
            SelectionIndex = 0;
            RaiseNeedRebuild();
        }


        public void RemoveSelection(string name)
        {
            // Only the first selection with the name is removed; NeedRebuild is raised even when
            // no name matched.
            var sel = Selections.FirstOrDefault(s => { return s.Name == name; });
            if (sel != null)
            {
                // SelectionIndex wraps to the first selection when it falls out of range.
                Selections.Remove(sel);
                if (SelectionIndex >= Selections.Count)
                {
                    SelectionIndex = 0;
                }
            }
            RaiseNeedRebuild();
        }



        /// <summary>
        /// Change selection values
        /// </summary>
        public void SetSelectionValues(string name, double start, double end)
        {
            var sel = Selections.FirstOrDefault(s => { return s.Name == name; });
            if (sel != null)
            {
                // Start and End are stored as given, without reordering, and the selection is made
                // visible.
                sel.Start = start;
                sel.End = end;
                sel.Visible = true;
                RaiseNeedRebuild();
            }
        }


        /// <summary>
        /// Flag of the current selection process
        /// </summary>
        public bool Selecting { get; set; }

        /// <summary>
        /// Selection that is about to change
        /// </summary>
        ChartSelection CurrentSelection
        {
            get
            {
                // Null while SelectionIndex is -1 (before any AddSelection) or past the end of the
                // list, which makes StartSelection and MoveSelection do nothing.
                if (SelectionIndex >= 0 && SelectionIndex < Selections.Count)
                {
                    return Selections[SelectionIndex];
                }
                return null;
            }
        }

        /// <summary>
        /// Current selection index to change
        /// </summary>
        int SelectionIndex = -1;


        /// <summary>
        /// Start selecting
        /// </summary>
        /// <param name="x"></param>
        public void StartSelection(double x)
        {
            if (CurrentSelection != null)
            {
                Selecting = true;
                // Start and End get the same value, giving a zero-width selection until the
                // pointer moves; any earlier range of this selection is overwritten.
                CurrentSelection.End = CurrentSelection.Start = XScale.GetValue(MainWidth, x);
                CurrentSelection.Visible = true;
            }
        }

        /// <summary>
        /// Selecting
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void MoveSelection(double x, double y)
        {
            if (Selecting && CurrentSelection != null)
            {
                // Only End follows the pointer, so End can end up below Start when dragging left.
                CurrentSelection.End = XScale.GetValue(MainWidth, x);
                BuildToplayerBitmapObjects();
            }
        }

        /// <summary>
        /// Finish the selection and move to the next one
        /// </summary>
        public void EndSelection()
        {
            Selecting = false;
            // The finished selection is passed as the event sender instead of this view model. The
            // index then moves on and wraps to 0 after the last one: with three selections, index
            // 2 becomes 3 and wraps to 0.
            SelectionChanged?.Invoke(CurrentSelection, EventArgs.Empty);
            SelectionIndex++;
            if (SelectionIndex + 1 > Selections.Count)
            {
                SelectionIndex = 0;
            }
        }

        #endregion

        #region Curve
        public void AddCurve(ChartCurveBase curve)
        {
            // Only curves added here are subscribed to DataChanged; curves put straight into
            // Curves are drawn when visible but do not trigger redraws when their data changes.
            Curves.Add(curve);
            curve.DataChanged += Curve_DataChanged;
        }

        private void Curve_DataChanged(object sender, EventArgs e)
        {
            ChartCurveBase c = (ChartCurveBase)sender;

            // With either scale on auto, a refit that changes a scale needs both layers rebuilt,
            // so NeedRebuild is raised instead of redrawing only the curves.
            if (YScale.Auto || XScale.Auto)
            {
                if (ProcessAutoSacale())
                {
                    RaiseNeedRebuild();
                    return;
                }

            }
            // When the scales are unchanged or fixed, only the curve bitmap is redrawn.
            BuildBitmapObjects();

        }


        public ObservableCollection<ChartCurveBase> Curves { get; set; } = new ObservableCollection<ChartCurveBase>();
        #endregion

        #region Scale Behavior

        public ChartAxisScale YScale { get; } = new ChartAxisScale(-10, 100) { IsY = true };
        public ChartAxisScale XScale { get; } = new ChartAxisScale(-10, 1000);

        #region Toptext
        /// <summary>
        /// File scale text converter
        /// </summary>
        public Func<double, string> XScaleValueToText { get; set; }
        /// <summary>
        /// File scale text converter
        /// </summary>
        public Func<double, string> YScaleValueToText { get; set; }

        public static string CalcScaleFormat(double range)
        {
            int precision = 0;
            // Decimal places are added until one unit of the last digit is at most a tenth of the
            // range, capped at 10. Range 1 gives 1 digit (0.1 <= 0.1), range 0.05 gives 3 (0.001
            // <= 0.005), and range 1000 gives 0.
            while (precision < 10 && 1 / Math.Pow(10, precision) > range / 10)
            {
                precision++;
            }

            // The result is a .NET custom numeric format with zero placeholders for exactly that
            // many decimal places.
            string res = "0.";
            for (int i = 0; i < precision; i++)
            {
                res += "0";
            }
            return res;
        }

        /// <summary>
        /// Convert X scale value to text
        /// </summary>
        /// <returns></returns>
        public string XScaleToText(double val)
        {
            // A custom converter, when set, replaces the range-based number format entirely.
            if (XScaleValueToText != null)
                return XScaleValueToText(val);
            else
                return val.ToString(CalcScaleFormat(XScale.Range));
        }

        /// <summary>
        /// Convert Y scale value to text
        /// </summary>
        public string YScaleToText(double val)
        {
            if (YScaleValueToText != null)
                return YScaleValueToText(val);
            else
                return val.ToString(CalcScaleFormat(YScale.Range));
        }

        /// <summary>
        /// Change y-axis to Logarithmic or Linear format
        /// </summary>
        /// <param name="logScale"></param>
        public void SetYScaleType(bool logScale)
        {
            // Rebuilds only when the scale type actually changes.
            if (YScale.IsLogScale != logScale)
            {
                YScale.IsLogScale = logScale;
                RaiseNeedRebuild();
            }
        }
        #endregion



        /// <summary>
        /// Change scale values according to the minimum and maximum of shown graphs values
        /// </summary>
        public bool ProcessAutoSacale(bool force = false)
        {
            // Auto Scaling Constans
            double defColMargin = 0.1;
            // The refit is triggered with a 5% margin test but applied with a 10% margin, leaving
            // slack before the next refit. For data 0..100 (d = 100), the scale is refit if Max <
            // 105, if Min > -5, or if Range exceeds 1.5 × d (150); it then becomes -10..110.
            double defRowMargin = defColMargin / 2;

            bool needUpdate = false;


            if (YScale.Auto)
            {
                double maxY = MaxY;
                double minY = MinY;
                // A flat data set has zero spread, so both ends are widened by 1: all values equal
                // to 5 give 4..6 and d = 2.
                if (maxY == minY)
                {
                    maxY++;
                    minY--;
                }
                // On a log scale, bounds and margins are computed from base-10 logarithms, so the
                // scale limits are stored in log units; data 1..1000 becomes 0..3 before margins.
                if (YScale.IsLogScale)
                {
                    maxY = Math.Log10(maxY);
                    minY = Math.Log10(minY);
                }


                //line sum with margin
                double d = Math.Abs(maxY - minY);
                // force, passed by ScaleAuto and ScaleYAuto, refits regardless of fit. The ratio
                // test also shrinks a scale that has grown much wider than the data.
                if (force || YScale.Max < maxY + d * defRowMargin ||
                    YScale.Min > minY - d * defRowMargin || YScale.Range / d > 1.5)
                {
                    YScale.Max = maxY + d * (defColMargin);
                    YScale.Min = minY - d * (defColMargin);
                    needUpdate = true;
                }
            }


            // X follows the same rules as Y, without a log option.
            if (XScale.Auto)
            {
                double maxX = MaxX;
                double minX = MinX;
                if (maxX == minX)
                {
                    maxX++;
                    minX--;
                }

                //line sum with margin
                double d = Math.Abs(maxX - minX);
                if (force || XScale.Max < maxX + d * defRowMargin || XScale.Min > minX - d * defRowMargin || XScale.Range / d > 1.5)
                {
                    XScale.Max = maxX + Math.Abs(maxX - minX) * (defColMargin);
                    XScale.Min = minX - Math.Abs(maxX - minX) * (defColMargin);
                    needUpdate = true;
                }
            }

            // True when either scale changed; Curve_DataChanged uses it to choose between
            // NeedRebuild and a curve-only redraw.
            return needUpdate;
        }

        /// <summary>
        /// With no visible curves, the bounds fall back to 0..1000 for X and 0..100 for Y.
        /// </summary>
        double MinX
        {
            get
            {
                if (VisibleCurves.Count > 0)
                {
                    return VisibleCurves.Min(c => { return c.MinX; });
                }
                return 0.0;
            }
        }
        double MaxX
        {
            get
            {
                if (VisibleCurves.Count > 0)
                {
                    return VisibleCurves.Max(c => { return c.MaxX; });
                }
                return 1000.0;
            }
        }
        double MinY
        {
            get
            {
                if (VisibleCurves.Count > 0)
                {
                    return VisibleCurves.Min(c => { return c.MinY; });
                }
                return 0.0;
            }
        }
        double MaxY
        {
            get
            {
                if (VisibleCurves.Count > 0)
                {
                    return VisibleCurves.Max(c => { return c.MaxY; });
                }
                return 100.0;
            }
        }


        /// <summary>
        /// Set automatic values for scales
        /// </summary>
        public void ScaleAuto()
        {
            // Auto is turned on and the refit forced, so both scales are refitted even if the data
            // already fits.
            XScale.Auto = YScale.Auto = true;
            ProcessAutoSacale(true);
            RaiseNeedRebuild();
        }

        /// <summary>
        /// Set automatic values for the vertical scale
        /// </summary>
        public void ScaleYAuto()
        {
            // Only Y is refitted; X keeps its limits and its Auto state.
            YScale.Auto = true;
            ProcessAutoSacale(true);
            RaiseNeedRebuild();
        }


        /// <summary>
        /// Scale up
        /// </summary>
        public void YScalePlus()
        {
            // Zooming in keeps the centre and removes a tenth of the range from each end, so
            // 0..100 becomes 10..90. Auto is turned off so data changes do not undo it.
            double d = YScale.Max - YScale.Min;
            YScale.Max -= d / 10;
            YScale.Min += d / 10;
            YScale.Auto = false;
            RaiseNeedRebuild();
        }
        /// <summary>
        /// Scale down
        /// </summary>
        public void YScaleMinus()
        {
            // Zooming out adds a tenth of the range to each end, so 0..100 becomes -10..110.
            double d = YScale.Max - YScale.Min;
            YScale.Max += d / 10;
            YScale.Min -= d / 10;
            YScale.Auto = false;
            RaiseNeedRebuild();
        }
        /// <summary>
        /// Scale up
        /// </summary>
        public void XScalePlus()
        {
            // X zooms by multiplying both limits, which scales them toward zero: 100..1000 becomes
            // 90..900.
            XScale.Max *= 0.9;
            XScale.Min *= 0.9;
            XScale.Auto = false;
            RaiseNeedRebuild();
        }
        /// <summary>
        /// Scale down
        /// </summary>
        public void XScaleMinus()
        {
            // Both limits grow by a tenth of their own value, so 100..1000 becomes 110..1100.
            XScale.Max *= 1.1;
            XScale.Min *= 1.1;
            XScale.Auto = false;
            RaiseNeedRebuild();
        }


        /// <summary>
        /// The flag of the current scale move
        /// </summary>
        public bool MovingScales { get; set; }

        public void StartMovingScales(double x, double y)
        {
            // Records the drag origin; MovingScalesMove then shifts by the distance from the last
            // recorded point.
            MovingScales = true;
            StartmovingPointX = x;
            StartmovingPointY = y;
        }

        public void StopMovingScales()
        {
            MovingScales = false;
        }

        /// <summary>
        /// NaN until the first StartMovingScales call, which keeps MovingScalesMove from shifting
        /// when there is no origin.
        /// </summary>
        double StartmovingPointX = double.NaN;
        double StartmovingPointY = double.NaN;
        public void MovingScalesMove(double x, double y)
        {
            if (!double.IsNaN(StartmovingPointX) && !double.IsNaN(StartmovingPointY))
            {
                // X uses start minus current while Y uses current minus start, so the same pointer
                // direction gives opposite signs on the two axes; screen y grows downward.
                double dx = StartmovingPointX - x;
                double dy = y - StartmovingPointY;

                XScale.ShiftValue(MainWidth, dx);
                YScale.ShiftValue(MainHeight, dy);

                // The origin moves to the current point so each call shifts only by the step since
                // the last move: a pointer at 0, then 10, then 15 shifts by 10 and then by 5.
                StartmovingPointX = x;
                StartmovingPointY = y;

                // Any drag fixes both scales and turns off auto fitting.
                XScale.Auto = YScale.Auto = false;

                RaiseNeedRebuild();
            }
        }
        #endregion

        #endregion
    }
}
