/*
 * Shows depth-indexed record data as curves on a Skia bitmap, with a depth scale strip, a table of
 * current values and a depth scroll bar. DrawData updates the table at once and then either
 * redraws immediately or queues a range, which a 200 ms DispatcherTimer turns into one full
 * redraw. Scroll moves set a flag that a 50 ms timer handles the same way. Render must run first,
 * since it sets HeightPix and allocates MainBitmap. Mouse handlers share capture fields to resize
 * roads and drag curves, previewing on MainBitmap until release, when Render restores the full
 * plot.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Windows.Threading;
using System.Xml.Serialization;


using SkiaSharp;

namespace BrineNor
{
    public partial class MainReg3PanelWPF : UserControl, IMainReg3Panel, INotifyPropertyChanged
    {
        /// <summary>
        /// Copies the handler to a local before the null check, so a handler removed on another
        /// thread between the check and the call cannot cause a call through null. CallerMemberName
        /// fills in the calling property's name.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Set by DepthScrollBar_ValueChanged when the view has moved and a bitmap exists.
        /// ScrollUpdateTimer_Tick clears it and redraws, so many scroll events within one 50 ms
        /// tick cost a single redraw.
        /// </summary>
        private bool ScrollUpdated;
        private bool _DepthTrackVisible = true;
        public bool DepthTrackVisible
        {
            get { return _DepthTrackVisible; }
            set { _DepthTrackVisible = value; OnPropertyChanged();  }
        }

        private bool _MainPanelVisible = true;
        public bool MainPanelVisible
        {
            get { return _MainPanelVisible ; }
            set { _MainPanelVisible = value; OnPropertyChanged();  }
        }

        private bool _DepthScrollVisible = true;
        public bool DepthScrollVisible
        {
            get { return _DepthScrollVisible; }
            set { _DepthScrollVisible = value; OnPropertyChanged(); }
        }

        private bool _ShowTable = true;
       
        public bool ShowTable
        {
            get { return _ShowTable; }
            set { _ShowTable = value;
            // Showing the table rebuilds the cells from the current layout. Hiding it clears both
            // the visual children and the name lookup, so DrawDataToTable and OnCursorSet find no
            // cells to update.
            if (value) RenderTablePane();
            else
            {
                TableCells.Clear();
                TableStackPanel.Children.Clear();
            }
                // NaN lets the WPF panel size itself to its content; zero collapses it.
                TableStackPanel.Height = value ?double.NaN : 0;
            OnPropertyChanged();
            }
        }

       
        public event PropertyChangedEventHandler PropertyChanged;

        
        /// <summary>
        /// Ranges queued by DrawDataToGraph for the redraw timer. The timer only checks whether the
        /// list is non-empty, then redraws the whole view and clears the list, so the ranges act
        /// only as a pending flag.
        /// </summary>
        List<DepthDiapason> DiapsToRedraw = new List<DepthDiapason>();

        /// <summary>
        /// Milliseconds between checks of DiapsToRedraw; records arriving faster than this are
        /// batched into one redraw.
        /// </summary>
        private const int ReDrawTimerInterval = 200;
        DispatcherTimer ReDrawTimer = new System.Windows.Threading.DispatcherTimer();
        DispatcherTimer ScrollUpdateTimer = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// Height of MainBitmap in device pixels, set by Render to a whole number of centimetres.
        /// The view range, the cursor row and the depth line are all derived from it.
        /// </summary>
        public int HeightPix { get; set; }

        private ImageSource _DepthImageSource;
        public ImageSource DepthImageSource
        {
            get { return _DepthImageSource; }
            set { _DepthImageSource = value; OnPropertyChanged(); }
        }

        public DepthDiapason ActualDiapason
        {
            get 
            {
                // Widens the visible range by reducing Up by MaxRecordPointCm and increasing Down
                // by MinRecordPointCm. Curve and depth-scale drawing receive this wider range
                // rather than the bare view.
                var dr = DepthDiapason;
                return new DepthDiapason(dr.Up - Planshet.MaxRecordPointCm, dr.Down + Planshet.MinRecordPointCm);
            }
        }

        



        int GraphHeigth_CM
        {
            get
            {
                // Truncates the view height to whole centimetres and never returns less than 1, so
                // sizes derived from it are never zero. For example, 16.9 cm gives 16 and 0.4 cm
                // gives 1.
                var res = (int)UnitConvert.PointsToCM(HeightPix);
                if (res <= 0) res = 1;
                return res;
            }
        }

        public UnitConvert UnitConvert { get; set; }

        public PlanshColorSettings ColorSettings { get; set; } = new PlanshColorSettings();

        /// <summary>
        /// While true, double-clicking a curve sets the cursor instead of opening the curve editor.
        /// </summary>
        private bool _Registring;
        public bool Registring
        {
            get { return _Registring; }
            set { _Registring = value; OnPropertyChanged(); }
        }


        /// <summary>
        /// Depth at the top edge of the view. The scroll bar writes it, and every drawing context
        /// is built from it.
        /// </summary>
        private int _DepthPosition;
        public int DepthPosition
        {
            get { return _DepthPosition; }
            set { _DepthPosition = value; OnPropertyChanged(); }
        }

        public RecSession RecordSession { get; set; }

        public Planshet Planshet { get; set; }
        public DepthDiapason DepthDiapason
        {
            get
            {
                // The window runs from DepthPosition down by the depth that HeightPix pixels
                // cover.
                var start = DepthPosition;
                var stop = DepthPosition + UnitConvert.PointsToDepth(HeightPix);
                return new DepthDiapason(start, stop);
            }
        }

        /// <summary>
        /// Percentage used by JumpToDepth to decide how far from the leading edge of the view a
        /// jumped-to depth lands.
        /// </summary>
        public int Scrollig { get; set; }

        public bool LockDepth { get; set; }
        /// <summary>
        /// While the scroll bar is disabled, DrawData makes the view follow the data and jumps to
        /// each new depth that leaves the view. While it is enabled, DrawData only widens the
        /// scroll range.
        /// </summary>
        public bool DepthScrollBarEnabled 
        { 
            get 
            {
                return DepthScrollBar.IsEnabled;
            } 
            set 
            { 
                DepthScrollBar.IsEnabled = value; 
            } 
        }

        private bool _TableVisible = true;
        public bool TableVisible
        {
            get { return _TableVisible; }
            set
            {
                // Skips the full Render and table rebuild when the value has not changed.
                if (value != _TableVisible)
                {
                    _TableVisible = value;
                    Render();
                    RenderTablePane();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Position of the depth cursor; null when no cursor is shown. DrawCursor, BrawsableDepth
        /// and RemoveCursor all test it.
        /// </summary>
        public DepthCursor CursorPosition { get; set; }

        public DepthDiapason BrawsableDepth
        {
            get
            {
                // Deepest reachable point: the last recorded index plus MaxRecordPointCm, backed
                // off by half the depth that twice the view height covers. If the cursor lies
                // further down, the cursor depth is used instead.
                long down = RecordSession.MaxIndex + Planshet.MaxRecordPointCm - UnitConvert.PointsToDepth(HeightPix * 2) / 2;
                if (CursorPosition != null)
                    down = Math.Max(down, CursorPosition.Depth);

                // Shallowest reachable point: the first index plus MinRecordPointCm, or the cursor
                // depth if the cursor lies above that.
                long up = RecordSession.MinIndex + Planshet.MinRecordPointCm;
                if (CursorPosition != null)
                    up = Math.Min(up, CursorPosition.Depth);

                return new DepthDiapason(up, down);
            }
        }





        public MainReg3PanelWPF()
        {
            InitializeComponent();
            
            // Both timers start at once. Their tick handlers simply rearm while the control is not
            // yet loaded, so nothing is drawn before the visual tree exists.
            ReDrawTimer.Interval = TimeSpan.FromMilliseconds(ReDrawTimerInterval);
            ReDrawTimer.Tick += ReDrawTimer_Tick;
            ReDrawTimer.Start();
           

            ScrollUpdateTimer.Interval = TimeSpan.FromMilliseconds(50);
            ScrollUpdateTimer.Tick += ScrollUpdateTimer_Tick;
            ScrollUpdateTimer.Start();

           // The tooltip is placed relative to BitmapCanvas and moved by CurveToolTipMouseMove.
           CurveTip = new ToolTip { Placement = PlacementMode.Relative, PlacementTarget = BitmapCanvas, IsOpen = false };

            // XAML bindings resolve against this control's own properties, which raise
            // PropertyChanged when they are set.
            DataContext = this;
        }

        

        public string TimeText { get { return "Time".Loc("Время", null); } }

        public string DepthText { get { return "Depth, ".Loc("Глубина, ", null) + Reg3Config.Instance.DepthUnits.GetEnumName().ToLower(); } }

        /// <summary>
        /// Draws the grid of every road whose Above flag is false onto MainBitmap; roads marked
        /// Above get no grid here. Returns before Render has allocated a bitmap.
        /// </summary>
        private void DrawRoads()
        {
            if (MainBitmap == null)
                return;
            using (var bmpCanvas = new SKCanvas(MainBitmap))
            foreach (var road in Planshet.Roads)
            {
                if (!road.Above)
                road.DrawRoadGrid(bmpCanvas, UnitConvert, HeightPix, ColorSettings);
            }
        }

        private void MainGrid_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            Render();
        }


        private void DepthScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The integer scroll value is multiplied by Scale and by 2, so 150 with Scale 10 gives
            // depth 3000. CalcDScrollBarMaxMin and JumpToDepth divide by the same factors to go
            // the other way.
            int newPos = (int)e.NewValue*UnitConvert.Scale *2 ;
            if (DepthPosition != newPos)
            {
                DepthPosition = newPos;
                // No redraw is requested until Render has created MainBitmap.
                if (MainBitmap!=null)
                ScrollUpdated = true;
            }
        }

        

        

        void ScrollUpdateTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer during the handler keeps a slow redraw from overlapping the next
            // tick. The finally block rearms it even when drawing throws.
            ScrollUpdateTimer.Stop();

            if (!this.IsLoaded)
            {
                ScrollUpdateTimer.Start();
                return;
            }
            
            try
            {
                if (ScrollUpdated)
                {
                    // Loops until the flag stays clear after a redraw, so a scroll that sets it
                    // again during the redraw is not lost.
                    while (ScrollUpdated)
                    {
                        ScrollUpdated = false;
                        RedrawAllData();
                        // The depth line's on-screen position depends on DepthPosition, so
                        // bindings are told to read it again.
                        OnPropertyChanged(nameof(DepthLinePosition));
                    }
                    
                }
            }
            finally
            {
                ScrollUpdateTimer.Start();
            }
            
        }

        private void RedrawAllData()
        {
            // Order matters here. The canvas is cleared and gridded before curves are drawn over
            // ActualDiapason. DrawCursor must come after the curves, because it inverts whatever
            // pixels are already there. UpdateMainBitmap then pushes the pixels to WPF, and the
            // depth scale is redrawn last.
            ClearMainCanvas();
            DrawRoads();
            DrawCurves(RecordSession, ActualDiapason);
            DrawCursor();
            UpdateMainBitmap();

            RenderDepthBitmap();

        }

        void ReDrawTimer_Tick(object sender, EventArgs e)
        {
            // Same stop-and-rearm pattern as ScrollUpdateTimer_Tick. Queued ranges are discarded
            // after one full redraw.
            ReDrawTimer.Stop();

            if (!this.IsLoaded)
            {
                ReDrawTimer.Start();
                return;
            }

            try
            {
                if (DiapsToRedraw.Count > 0)
                {
                    RedrawAllData();
                    OnPropertyChanged(nameof(DepthLinePosition));
                    DiapsToRedraw.Clear();
                }
            }
            finally
            {
                ReDrawTimer.Start();
            }
        }

        public void ClearMainCanvas()
        {
            // Without a bitmap only the road step below runs, and that step also returns early.
            if (MainBitmap != null)
            {
                using (var canvas = new SKCanvas(MainBitmap))
                {
                    canvas.Clear(ColorSettings.BackColor.ToSkColor());
                }
            }
            // Road grids are drawn again after clearing, so callers always start from a background
            // that has its road grids.
            DrawRoads();
        }
        /// <summary>
        /// Takes the queued path, leaving the graph redraw to the timer.
        /// </summary>
        public void DrawData(OneStepRecord data, RecSession s)
        {
            DrawData(data, s, false);
        }

        /// <summary>
        /// Depth of the latest record drawn; DepthLinePosition turns it into a vertical offset.
        /// </summary>
        long CurrentDepth { get; set; }

        public double? DepthLinePosition
        {
            get 
            {
                // Converts the distance from the view top to the current depth into pixels,
                // divides by ScaleFactor to get WPF device-independent units, then clamps the
                // result to the depth canvas. For example, 300 pixels at ScaleFactor 1.5 gives
                // 200.
                double? dlp = UnitConvert?.DepthToPointsF(CurrentDepth -DepthPosition) / UnitConvert.ScaleFactor;
                if (dlp < 0) dlp = 0;
                if (dlp > DepthCanvas.ActualHeight) dlp = DepthCanvas.ActualHeight;

                return dlp;
            }
        }

        void SetCurrentDepth(long d)
        {
            CurrentDepth = d;
            OnPropertyChanged(nameof(DepthLinePosition));
        }

        public void DrawData(OneStepRecord odr, RecSession session, bool now)
        {
            this.RecordSession = session;

            // A positive speed counts as Down; zero or negative counts as Up.
            RecDirection dir = odr.Speed>0 ? RecDirection.Down : RecDirection.Up;   
            var depth = odr.DestIndex;
           
            int minVisDepthPoint = Planshet.MinVisibleRecordPointCm;
            
          
            var stepPoints = UnitConvert.DepthToPoints(session.Step * 4);
            var stepDepthPoints = session.Step;

            // Both the shallowest visible record point and the deepest record point of the new
            // record must fall inside the view. If either falls outside, the view follows the data
            // when the scroll bar is disabled; otherwise only the scroll range is widened so the
            // user can reach it.
            var drinpoint = DepthDiapason.DepthInDiapason(depth + minVisDepthPoint);
            var drindepth = DepthDiapason.DepthInDiapason(depth + Planshet.MaxRecordPointCm);
            if (!drinpoint || !drindepth)
            {
                if (!DepthScrollBarEnabled)

                JumpToDepth(depth, dir);
                else
                    CalcDScrollBarMaxMin();
            }

            SetCurrentDepth(depth);

            // The table is updated for every record, while the graph may wait for the timer.
            DrawDataToGraph(odr, now);

            DrawDataToTable(odr);

        }


      
        void DrawDataToGraph(OneStepRecord data, bool now)
        {
            int step = RecordSession.Step;
                        
            long startD = data.DestIndex;
            long stopD = data.DestIndex;            

            // Without a previous depth, the range is just the new index. Otherwise it spans from
            // the previous index to the new one, padded by DepthBreakThreshold on both sides.
            if (RecordSession.PrevSkDepth != null)
            {
                startD = Math.Min(data.DestIndex, RecordSession.PrevSkDepth.Value) - Curve.DepthBreakThreshold;
                stopD = Math.Max(data.DestIndex, RecordSession.PrevSkDepth.Value) + Curve.DepthBreakThreshold; ;
            }
            
            // The range is then widened by the record-point offsets and one step. For example,
            // previous 1000, new 1010, threshold 5, step 2, MinRecordPointCm 0 and
            // MaxRecordPointCm 300 give 993 to 1317.
            startD -= Planshet.MinRecordPointCm + step;
            stopD += Planshet.MaxRecordPointCm + step;
            
            var diap = new DepthDiapason(startD, stopD);

            // When now is true, the whole view is redrawn at once; otherwise the range waits for
            // the redraw timer.
            if (now) RedrawAllData();
            else
            DiapsToRedraw.Add(diap);

            

        }

        async Task DrawCurvesAsync(RecSession s, DepthDiapason diap)
        {
            await System.Threading.Tasks.Task.Run(() => DrawCurves(s, diap));
        }
      
        void DrawCurves(RecSession s, DepthDiapason diap)
        {
            // Nothing is drawn before Render has allocated MainBitmap.
            if (MainBitmap == null)
                return;
            var pl = this.Planshet;
            PlanshetDrawingContext context = new PlanshetDrawingContext(pl, UnitConvert, RecordSession, DepthPosition, HeightPix);
            // Planshet builds the drawing tasks for the session and range. They paint onto
            // MainBitmap in the order returned, so later tasks cover earlier ones.
            var tasks = pl.GetDrawingTasks(context, s, diap);

            foreach (var t in tasks)
                t.Draw(MainBitmap);

            // Line tasks from this draw are kept for hit testing in GetCurve, so mouse hits match
            // what was last painted.
            DrawingLineTasks = tasks.OfType<DrawingTaskLines>().ToList();
        }

        private SKBitmap DepthBitmap { get; set; }

       public void UpdateDepthBitmap()
        {
            double scale = UnitConvert.ScaleFactor;
            if (DepthBitmap != null)
            {
                var bytes = DepthBitmap.Bytes;
                // BitmapSource.Create copies the pixels into a new WPF image. A DPI of 96 times
                // ScaleFactor maps one bitmap pixel to one device pixel, so at scale 1.5 a bitmap
                // 150 pixels high is laid out as 100 units.
                var img = BitmapSource.Create(DepthBitmap.Width, DepthBitmap.Height, 96*scale, 96 * scale, PixelFormats.Bgra32, null, bytes, DepthBitmap.RowBytes);
                DepthImageSource = img;
            }
        }

        void InitDepthBitmap()
        {
            // The depth strip is 2 cm wide and as tall as the whole-centimetre graph height. The
            // canvas gets these sizes in device-independent units and the bitmap gets them in
            // pixels. The bitmap is reallocated only when its pixel size changes.
            DepthCanvas.Width = UnitConvert.CmToPoints(2) / (double)UnitConvert.ScaleFactor;
            var depthWidth = UnitConvert.CmToPoints(2);
            var depthHeight = UnitConvert.CmToPoints(GraphHeigth_CM);
            DepthCanvas.Height = depthHeight/(double)UnitConvert.ScaleFactor;
            if (DepthBitmap == null || (DepthBitmap.Width != depthWidth) || (DepthBitmap.Height != depthHeight))
            DepthBitmap = new SKBitmap(depthWidth, depthHeight, false);
        }


        async Task RenderDepthBitmapAsync()
        {
            InitDepthBitmap();
            PlanshetDrawingContext context = new PlanshetDrawingContext(Planshet, UnitConvert, RecordSession, DepthPosition, HeightPix);
            await Task.Run(() => DepthBitmap.DrawDepthBitmap(GraphHeigth_CM, 2, context, ActualDiapason));
            UpdateDepthBitmap();
        }

        void RenderDepthBitmap()
        {
            // Builds its context from the same values as curve drawing, so the scale lines up with
            // MainBitmap. The 2 is the strip width in centimetres, matching InitDepthBitmap.
            InitDepthBitmap();
            PlanshetDrawingContext context = new PlanshetDrawingContext(Planshet, UnitConvert, RecordSession, DepthPosition, HeightPix);
            DepthBitmap.DrawDepthBitmap(GraphHeigth_CM, 2, context, ActualDiapason);
            UpdateDepthBitmap();
        }




        public void CalcDScrollBarMaxMin()
        {
            if (RecordSession == null)
                return;
            
            var ddR = this.BrawsableDepth;
            
            // Converts depth to scroll units by dividing by Scale and by 2, the inverse of
            // DepthScrollBar_ValueChanged. A negative maximum is clamped to zero.
            int Max = (int)(ddR.Down / UnitConvert.Scale / 2);
            if (Max < 0)
                Max = 0;

            // The maximum is padded by half the view height in centimetres plus one LargeChange.
            // For example, Down 60000, Scale 10, a 20 cm view and LargeChange 10 give 3000 + 10 +
            // 10 = 3020.
            if (DepthScrollBar.Maximum != Max)
            {
                DepthScrollBar.Maximum = Max + (int)UnitConvert.PointsToCM(HeightPix) / 2 + DepthScrollBar.LargeChange;
            }

            // The minimum is lowered by the same half view height and is not clamped.
            int Min = (int)(ddR.Up / UnitConvert.Scale) / 2;
            DepthScrollBar.Minimum = Min - (int)UnitConvert.PointsToCM(HeightPix) / 2;
        }

        public void SetDepthScrollBarEnabled(bool enabled)
        {
            DepthScrollBar.IsEnabled = enabled;
        }

        public void JumpToDepth(long depth)
        {
            JumpToDepth(depth, RecDirection.Down);
        }

        public void JumpToDepth(long depth, RecDirection dir)
        {
            CalcDScrollBarMaxMin();

            // offs is the fraction of the view height that lies above the target depth once the
            // jump is done.
            decimal offs = (decimal)0.25;
            // Going down, the target is the deepest record point and sits (100 - Scrollig)% down
            // the view, leaving Scrollig% of the view ahead of the data. Going up, the target is
            // the shallowest visible record point and sits Scrollig% down.
            if (dir==RecDirection.Down)
            {
                depth = depth + Planshet.MaxRecordPointCm;
                offs = (decimal)(100 - Scrollig) / 100;
            }
            else
            {
                depth = depth + Planshet.MinVisibleRecordPointCm;
                offs = (decimal)Scrollig / 100;
            }

           

            DepthDiapason dd = DepthDiapason;

            

            decimal halfHeigthCM = UnitConvert.PointsToCM(HeightPix) * offs ;

            // For example, a target of 500 cm in a 20 cm view with offs 0.8 gives (500 - 16) / 2 =
            // 242 scroll units. The bounds are widened to admit pos, and setting Value raises
            // ValueChanged, which moves DepthPosition and flags the redraw.
            int pos = (int)Math.Round((UnitConvert.DepthToCM(depth) - halfHeigthCM) / 2, 0);
            if (pos < this.DepthScrollBar.Minimum)
                DepthScrollBar.Minimum = pos;
            if (pos > this.DepthScrollBar.Maximum)
                DepthScrollBar.Maximum = pos;
            if (pos>=DepthScrollBar.Minimum && pos <= DepthScrollBar.Maximum)
                DepthScrollBar.Value = pos;
        }


        /// <summary>
        /// Resolution changes the mapping from depth to pixels, so everything is rendered again.
        /// </summary>
        public void SetResolution(int res)
        {
            UnitConvert.Resolution = res;
            Render();
        }

        /// <summary>
        /// Pixel store for the curve area in Bgra8888, opaque. Render disposes and replaces it when
        /// its size changes.
        /// </summary>
        SKBitmap MainBitmap { get; set; }


        void UpdateMainBitmap()
        {
            // Hands the pixels to the splitter, which shows them in BitmapPartsPanel. Drawing on
            // MainBitmap is not shown until this runs.
            SkBitmapSplitter.SetSKBitmap(MainBitmap, BitmapPartsPanel);
        }


        SkBitmapSplitter SkBitmapSplitter = new SkBitmapSplitter();
        
        public void Render()
        {
            
            // Needs both a session and a layout, and does nothing until both are set.
            if (RecordSession == null || Planshet == null)
                return;
            
            double scale = UnitConvert.ScaleFactor;
            // Width comes from the layout's rightmost position in centimetres, capped at
            // MaxImageWidthPix.
            var maxWidthP = UnitConvert.CmToPoints(Planshet.MaxPosition);

            if (maxWidthP > MaxImageWidthPix)
                maxWidthP = MaxImageWidthPix;

            BitmapCanvas.Width = maxWidthP / scale;


            // Height is the grid's height in device pixels, truncated to whole centimetres and
            // converted back. For example, 500 units at scale 1.25 give 625 pixels; if that is
            // 16.5 cm, HeightPix becomes the pixel count of 16 cm.
            var actualHeightPix = (int)(MainGrid.ActualHeight * scale);
            var MaxHeightCM = (int)UnitConvert.PointsToCM(actualHeightPix );
            HeightPix = UnitConvert.CmToPoints(MaxHeightCM);

            BitmapCanvas.Height = UnitConvert.CmToPoints(GraphHeigth_CM) / scale;
          

            if (maxWidthP == 0 || HeightPix ==0)
                return;

            // The bitmap is reallocated only when its size changes, and the old one is disposed
            // first.
            if ((MainBitmap == null) || ((MainBitmap.Height != HeightPix) || (MainBitmap.Width != maxWidthP)))
            {
                MainBitmap?.Dispose();
                MainBitmap = new SKBitmap(maxWidthP, HeightPix, SKColorType.Bgra8888, SKAlphaType.Opaque);
            }

            // Depth scale, then curves, then scroll range, all using the new HeightPix.
            RenderDepthBitmap();
            RedrawAllData();
            CalcDScrollBarMaxMin();
         
        }


        public void DrawDataToTable(OneStepRecord data)
        {
            // Only curves that already have a cell get a value. NaN text, in English or in its
            // Russian form, is skipped, so the cell keeps its last real value.
            foreach (var k in data.CurvesData.Keys)
            {
                if (TableCells.ContainsKey(k))
                {
                    ICurveTableCellBase cell = TableCells[k];

                    string txt = cell.Curve.GetTableValueText(data);
                    if (txt.ToLower() != "nan" && txt.ToLower() != "не\u00A0число")
                    cell.Value =  txt;
                }
            }

            // Cells whose key matches an acoustic data name receive the whole record through
            // SetData.
            foreach (var k in data.AcData.Keys)
            {
                if (TableCells.ContainsKey(k))
                    TableCells[k].SetData(data);
            }
        }

        public void RenderTablePane()
        {
            RenderTablePane(true);
        }
        /// <summary>
        /// Copies alpha and the three colour channels unchanged, so System.Drawing colours can be
        /// used for WPF brushes.
        /// </summary>
        public static Color ToMediaColor(System.Drawing.Color c)
        {
            return Color.FromArgb(c.A, c.R, c.G, c.B);
        }

        public void RenderTablePane(bool rebuild)
        {
            if (Planshet == null || ShowTable ==false)
                return;
            TableStackPanel.Background = new SolidColorBrush(ToMediaColor(ColorSettings.BackColor)) ;
            double scale = UnitConvert.ScaleFactor;
            // The table is rebuilt from scratch on each call. Cells are stored in TableCells by
            // curve name, so a name used twice keeps only the last cell.
            TableStackPanel.Children.Clear();
            var aboveRoadsPane = new StackPanel { Orientation = Orientation.Horizontal };

            var underRoadsPane = new StackPanel { HorizontalAlignment = System.Windows.HorizontalAlignment.Left };


            var headersCount = Planshet.Roads.Count(r => !r.Above && r.Visible==true);


            for (int trNum = 0; trNum < Planshet.Roads.Count; trNum++)
            {
                var road = Planshet.Roads[trNum];
                if (!road.Visible)
                    continue;
                var w = UnitConvert.CmToPoints(road.RoadWidth);
                // Curve road numbers are 1-based, so road index trNum matches curves whose Road
                // equals trNum + 1.
                var curves = Planshet.DrawingCurves.Where(c => c.Road == (trNum + 1)).ToArray();
                // Curves on roads marked Above each get a full-width row in underRoadsPane, and
                // only while the full table is shown. Curves on other roads go into a column as
                // wide as the road: a bottom-aligned stack, or a WrapPanel in compact mode. These
                // columns sit side by side in aboveRoadsPane.
                if (road.Above)
                {
                    if (TableVisible)
                    for (int curveNum = curves.Length-1; curveNum>=0 ; curveNum-- )
                        {
                        var c = curves[curveNum];

                        var cell = CreateTableCell(c, TableVisible, UnitConvert);
                        if (cell == null)
                            continue;
                        cell.Width = w / scale;
                        cell.Visibility = road.Visible ? Visibility.Visible : Visibility.Collapsed;

                        cell.MouseDoubleClick += Cell_MouseDoubleClick;
                        TableCells[c.Name] = cell as ICurveTableCellBase;
                        underRoadsPane.Children.Add(cell);
                    }
                }
                else
                {
                    Panel rp = new StackPanel { VerticalAlignment = System.Windows.VerticalAlignment.Bottom };
                    if(!TableVisible)
                        rp = new WrapPanel() ;

                    rp.Width = w / scale;
                    // Cells are added from the last curve of the road to the first.
                    for (int curveNum = curves.Length-1; curveNum >= 0; curveNum--)
                    {
                        var c = curves[curveNum];
                        var cell = CreateTableCell(c, TableVisible, UnitConvert);
                        if (cell != null)
                        {
                            cell.Visibility = road.Visible ? Visibility.Visible : Visibility.Collapsed;
                            cell.MouseDoubleClick += Cell_MouseDoubleClick;
                            TableCells[c.Name] = cell as ICurveTableCellBase;
                            rp.Children.Add(cell);
                        }
                    }
                    aboveRoadsPane.Children.Add(rp);
                }

            }

            // The road columns come first, then the rows from roads marked Above.
            TableStackPanel.Children.Add(aboveRoadsPane);
            TableStackPanel.Children.Add(underRoadsPane);
        }

        private async void Cell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only cells that implement ICurveTableCellBase open the editor. After a confirmed
            // edit, both the table and the plot are rebuilt.
            var cell = sender as ICurveTableCellBase;

            if (cell!=null)
              if (await Planshet.EditCurve(cell.Curve, null))
              {
                    RenderTablePane();

                    this.Render();
              }
                

        }

        /// <summary>
        /// Picks the header cell by curve type. Line curves get a full or small cell depending on
        /// fullTable, acoustic curves pass the flag through, and scan views ignore it. Any other
        /// type returns null, which callers skip.
        /// </summary>
        public static System.Windows.Controls.Control CreateTableCell(Curve curve, bool fullTable, UnitConvert uc)
        {

            var ldt = curve as LineCurve;
            if (ldt != null)
            {
                if (fullTable)
                    return new LineCurveHeaderCellControlWpf(ldt, uc);
                else
                    return new LineCurveHeaderCellControlSmallWpf(ldt, uc);
            }

            var ac = curve as Acoustic;
            if (ac != null)
                return new AcousticHeaderCellControlWpf(ac, uc, fullTable);

            var sv = curve as ScanView;
            if (sv != null)
            {
                return new ScanViewHeaderCellControlWpf(sv, uc);
            }

            return null;

        }


        public void ResetTablePane()
        {

        }

        unsafe void DrawCursor()
        {
            // Inverts the blue, green and red bytes of three pixel rows centred on the cursor
            // depth and leaves alpha as is, so (10, 200, 255) becomes (245, 55, 0). Nothing
            // happens unless the centre row is inside the bitmap, and only rows whose index is
            // above 0 and below the height are touched.
            if (CursorPosition != null)
            {
                SKBitmap btm = MainBitmap;
                int p = UnitConvert.DepthToPoints(CursorPosition.Depth - DepthPosition);
                if (btm != null && p >= 0 && p < btm.Height)
                {
                    var ptr = btm.GetPixels();
                    int w = btm.Width;
                    int h = btm.Height;
                    int bpp = btm.RowBytes;

                    for (int i = p - 1; i <= p + 1; i++)
                    {
                        if (i > 0 && i < h)
                        {
                            // RowBytes is the row stride, so row i starts i * RowBytes bytes into
                            // the pixel buffer; each Bgra8888 pixel is 4 bytes.
                            byte* curpos = (byte*)ptr + i * bpp;
                            for (int x = 0; x < w; x++)
                            {
                                var baseP = curpos + x * 4;
                                byte b = baseP[0];
                                byte g = baseP[1];
                                byte r = baseP[2];
                                *baseP = (byte)(255 - b);
                                baseP[1] = (byte)(255 - g);
                                baseP[2] = (byte)(255 - r);
                            }
                        }
                    }
                }
            }
        }

        public void SetCursor(int depth)
        {
            // Removing the old cursor first re-renders the plot without its rows. Otherwise
            // inverting at a new depth would leave the old inverted rows in place.
            RemoveCursor();

            int depPoints = UnitConvert.DepthToPoints(depth - DepthPosition);
           

            // The point offset is computed against the current DepthPosition; drawing uses the
            // stored depth.
            CursorPosition = new DepthCursor(depPoints, depth);
            DrawCursor();
            UpdateMainBitmap();
            // Listeners hear of the new cursor before the table is updated and before any jump
            // brings it into view.
            if (CursorWasSet != null)
                CursorWasSet(this, new SetCursorEventArgs(depth));

            OnCursorSet(depth);
        }

        void OnCursorSet(int depth)
        {
           

            // Scrolls to the cursor when it lies outside the view.
            if (!DepthDiapason.DepthInDiapason(depth))
                JumpToDepth(depth);

            foreach (LineCurve c in Planshet.DrawingLineCurves)
            {
                // Each curve is read at the cursor depth minus its record point, rounded to the
                // session step. A missing or NaN value blanks the cell.
                var dip = RecordSession.RoundToStep(depth - c.RecordPointCm);
                var val = c.GetValue(RecordSession, dip);
                string valtxt = "";
                if (val != null && !double.IsNaN(val.Value))
                {
                    valtxt = c.GetTableValueText(val.Value, false);
                }
                if (TableCells.ContainsKey(c.Name))
                    TableCells[c.Name].Value = valtxt;
                
            }

            foreach (var ac in Planshet.Acoustics)
            {
                var dip = RecordSession.RoundToStep(depth - ac.RecordPointCm);
                var data = RecordSession.GetData(dip);
                var cell = TableCells.Values.OfType<AcousticHeaderCellControlWpf>().FirstOrDefault(c => c.Curve.Name == ac.Name);
                // Acoustic cells get the stored channel data, or a zeroed array of
                // WaveLengthChannel entries when the record has none, so earlier data does not
                // stay on show.
                if(cell != null)
                if (data!=null && data.AcData.ContainsKey(ac.Name))
                    cell.SetAcData(data.AcData[ac.Name]);
                else
                        cell.SetAcData(new ushort[ac.WaveLengthChannel]);
            }
                
        }

        public void RemoveCursor()
        {
            // Render redraws without the cursor, and CursorRemoved fires only when a cursor
            // existed.
            if (CursorPosition != null)
            {
                CursorPosition = null;
                Render();
                CursorRemoved?.Invoke(this, EventArgs.Empty);
            }
            
        }

        public event EventHandler<SetCursorEventArgs> CursorWasSet;
            
        public event EventHandler<EventArgs> CursorRemoved;

        public event EventHandler<EventArgs> CurveChanged;
        public event EventHandler<EventArgs> TrackSizeChanged;

        public event EventHandler<EventArgs> PlanshetChanged;

        /// <summary>
        /// Upper limit on the main bitmap's width in pixels, applied in Render.
        /// </summary>
        private const int MaxImageWidthPix = 16384;

        /// <summary>
        /// The road whose right edge is being dragged, and the X pixel where the drag began.
        /// </summary>
        private Road CapturedRoad = null;
        private int RoadCapturePos;

        Road GetCapturedRoad(int X)
        {
            foreach (Road r in Planshet.Roads)
            {
                // A road is hit when its right edge lies from two pixels left to one pixel right
                // of X. The first such road in list order wins.
                var rp = UnitConvert.CmToPoints(r.EndPosition);
                if (rp > (X - 3) && rp < (X + 2))
                    return r;
            }

            return null;
        }

        /// <summary>
        /// Road widths snap to this step in centimetres.
        /// </summary>
        decimal stepCM = 0.5M;
        

        void RoadCaptureMouseUp(int X)
        {
         
            if (CapturedRoad != null)
            {
                // The drag distance in centimetres is rounded to the nearest 0.5 cm. Decimal
                // Math.Round sends halves to even, so 1.25 cm becomes 1.0 and 1.3 cm becomes 1.5.
                // A resulting width of zero or less leaves the road at 0.5 cm.
                decimal delta = UnitConvert.PointsToCM(X - RoadCapturePos);
                delta = Math.Round(delta / stepCM, 0) * stepCM;

                var w = CapturedRoad.RoadWidth + delta;
                CapturedRoad.RoadWidth = w>0?w:stepCM;
                // Roads are reordered after the width change; then listeners are told, and the
                // plot and table are rebuilt.
                Planshet.Roads.OrderRoads();
                PlanshetChanged?.Invoke(this, EventArgs.Empty);
                TrackSizeChanged?.Invoke(this, EventArgs.Empty);
                this.Render();
                RenderTablePane();
            }
            // Cleared in every case, so a release that follows a missed press does nothing.
            CapturedRoad = null;
            
        }

        void RoadCaptureMouseDown(int X)
        {
            CapturedRoad = GetCapturedRoad(X);
            if (CapturedRoad != null)
            {
                RoadCapturePos = X;
            }
        }
       
            


        void RoadCaptureMouseMove(int X)
        {
            // While dragging, no curves are drawn. Only the background, the road grids and a
            // dashed line at the mouse X are shown, 2 device-independent units thick, until
            // release.
            if (CapturedRoad != null)
            {
                ClearMainCanvas();
                DrawRoads();
                using (var bmpCanvas = new SKCanvas(MainBitmap))
                    using(var paint = new SKPaint())
                    {
                        paint.IsStroke = true;
                        paint.Color = SKColors.Black;
                        paint.StrokeWidth = (float)(2.0 * UnitConvert.ScaleFactor);
                        paint.PathEffect = SKPathEffect.CreateDash(new float[] { 10, 10 }, 0);
                        bmpCanvas.DrawLine(X, 0, X, MainBitmap.Height, paint);
                    }
                    
                UpdateMainBitmap();
            }

        }


        enum CurveCaptureMode { Horizontal, Vertical }

        void CurveCaptureMouseMove(MouseEventArgs e)
        {

            var point = e.GetPosition(BitmapCanvas);
            var X = (int)(point.X * UnitConvert.ScaleFactor);
            var Y = (int)(point.Y * UnitConvert.ScaleFactor);

            CaptureMode = Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) ? CurveCaptureMode.Vertical : CurveCaptureMode.Horizontal;

            if (CapturedCurve != null)
            {
                if (CaptureMode == CurveCaptureMode.Horizontal)
                {
                    // A horizontal drag shifts the scale start. The value per pixel is half the
                    // road width times ValueCost, divided by the road width in pixels. For
                    // example, a 4 cm road of 160 pixels with ValueCost 10 gives 0.125, so
                    // dragging 40 pixels right lowers CountStart by 5.
                    var capRoad = Planshet.Roads[CapturedCurve.Road - 1];
                    var deltaStartS = capRoad.RoadWidth / 2 * CapturedCurve.ValueCost / (decimal)UnitConvert.CmToPointsF(capRoad.RoadWidth);

                    // Works from the values saved at mouse-down rather than the current ones, so
                    // rounding does not build up across moves.
                    CapturedCurve.CountStart = OldCountStart - (X - CurvecapturePosX) * deltaStartS;
                    // The result is a whole number when ValueCost exceeds 10, otherwise it keeps
                    // one decimal place.
                    var rd = CapturedCurve.ValueCost > 10 ? 0 : 1;

                    CapturedCurve.CountStart = Math.Round(CapturedCurve.CountStart, rd);
                }
                else if (CaptureMode == CurveCaptureMode.Vertical && CapturedCurve is ImportedCurve)
                {
                    // With left Ctrl held, an imported curve moves its record point by the dragged
                    // depth divided by 100.
                    int dY = (Y - CurvecapturePosY);
                    decimal d = UnitConvert.PointsToDepth(dY) / 100.0M;
                    CapturedCurve.RecordPoint = OldRecPoint + d;
                }

                RerawCapturedCurve();
                
            }

        }

        /// <summary>
        /// Drag preview: only the captured curve is drawn, with the road grids over it.
        /// </summary>
        private void RerawCapturedCurve()
        {
            ClearMainCanvas();


            PlanshetDrawingContext context = new PlanshetDrawingContext(Planshet, UnitConvert, RecordSession, DepthPosition, HeightPix);
            var drawTask = CapturedCurve.DrawSession(RecordSession, context, ActualDiapason);

            if (drawTask !=null)
             drawTask.Draw(MainBitmap);

            DrawRoads();
            UpdateMainBitmap();
        }

        void CurveCaptureMouseDown(MouseEventArgs e)
        {
            var point = e.GetPosition(BitmapCanvas);
            var X = (int)(point.X * UnitConvert.ScaleFactor);
            var Y = (int)(point.Y * UnitConvert.ScaleFactor);

            // Saves the hit curve's scale start and record point along with the start pixel. The
            // capture mode is checked again on each move.
            CapturedCurve = GetCurve(e);
            
            if (CapturedCurve != null)
            {
                OldCountStart = CapturedCurve.CountStart;
                OldRecPoint = CapturedCurve.RecordPoint;
                CurvecapturePosX = X;
                CurvecapturePosY = Y;
                CaptureMode = Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) ? CurveCaptureMode.Vertical : CurveCaptureMode.Horizontal;
            }
                
            
        }



        void CurveCaptureMouseUp()
        {
            // The curve is passed as the event sender. A full render and table rebuild then
            // replace the drag preview.
            if (CapturedCurve != null)
            {
                
               
                CurveChanged?.Invoke(CapturedCurve,EventArgs.Empty);
                this.Render();
                RenderTablePane();
            }

            CapturedCurve = null;
        }


        void CurveCaptureMouseWheel(int delta)
        {

        }

        void CurveToolTipMouseMove(MouseEventArgs e)
        {
            if (RecordSession == null || CurveTip == null)
                return;

            var point = e.GetPosition(BitmapCanvas);
            var Y = (int)(point.Y * UnitConvert.ScaleFactor);

            var ShowTip = false;
            var curve = GetCurve(e);
            if (curve != null)
            {
                // Depth under the mouse is the view top plus the depth of Y pixels. The curve
                // value is read at that depth minus the curve's record point.
                var yp = UnitConvert.PointsToDepth(Y) + DepthPosition;
                var v = curve.GetValue(RecordSession, yp - curve.RecordPointCm);

                if (v != null)
                {
                    // Depth is shown divided by 100 with two decimals, so 123456 shows as 1234.56.
                    var m = (decimal)yp / 100;
                    var un = Reg3Config.Instance.DepthUnits.ToString().ToLower();
                    var val = curve.GetTableValueText(v.Value, false);

                    CurveTip.Content = new HeadedToolTipControl(curve.GetMethodName() + " '" + curve.Name + "'", String.Format("{0:0.00} {1} {2} {3}", m, un, val, curve.Unit));

                    CurveTip.PlacementRectangle = new System.Windows.Rect(point.X, point.Y, 0, 0);
                    ShowTip = true;
                }
            }
            // The tooltip closes whenever no curve value lies under the mouse.
            CurveTip.IsOpen = ShowTip;
        }

        async private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only double-clicks on the plot image count. A hit curve opens the editor unless
            // recording is under way; anything else places the cursor at the clicked depth.
            if (!(e.OriginalSource is Image)) return;
            var point = e.GetPosition(BitmapCanvas);
            var X = (int)(point.X * UnitConvert.ScaleFactor);
            var Y = (int)(point.Y * UnitConvert.ScaleFactor);
            var depth = DepthPosition + UnitConvert.PointsToDepth(Y);

            var curve = GetCurve(e);
            var road = GetCapturedRoad(X);
            if (curve != null && !Registring)
            {
               var edited = await Planshet.EditCurve(curve, null);
                if (edited)
                {
                    this.Render();
                    RenderTablePane();
                }
            }
            else
                SetCursor(depth);

        }

        private void BitmapCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var point = e.GetPosition(BitmapCanvas);
            var X = (int)(point.X * UnitConvert.ScaleFactor);

            // A road edge takes priority: curve capture starts only when no road edge was hit and
            // capture is enabled.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                RoadCaptureMouseDown(X);
                if (CurveCaptureEnabled && CapturedRoad == null)
                    CurveCaptureMouseDown(e);
            }
        }

        private void BitmapCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var point = e.GetPosition(BitmapCanvas);
            var X = (int)(point.X * UnitConvert.ScaleFactor);
            var Y = (int)(point.Y * UnitConvert.ScaleFactor);

            RoadCaptureMouseUp(X);
            if (CurveCaptureEnabled)
                CurveCaptureMouseUp();
        }

        private void BitmapCanvas_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the canvas cancels any drag without applying it, and Render replaces the
            // preview with the full plot.
            if (CapturedCurve != null || CapturedRoad != null)
            {
                CapturedCurve = null;
                CapturedRoad = null;
                this.Render();
            }
            CurveTip.IsOpen = false;
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        void DoSelectCurve(Curve c)
        {
        }

        private void BitmapCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            var point = e.GetPosition(BitmapCanvas);
            var X = (int)(point.X * UnitConvert.ScaleFactor);
            var Y = (int)(point.Y * UnitConvert.ScaleFactor);

            // The road and curve previews do nothing unless a drag is under way; the tooltip is
            // refreshed on every move.
            RoadCaptureMouseMove(X);

            CurveToolTipMouseMove(e);

            if (CurveCaptureEnabled)
                CurveCaptureMouseMove(e);


            var curve = GetCurve(e);

            // Over a road edge or a capturable curve, the pointer shows which drag is possible:
            // left-right normally, and up-down with left Ctrl only for imported curves. With Ctrl
            // held over anything else, the pointer is left as it was.
            if (GetCapturedRoad(X) != null || (CurveCaptureEnabled && curve != null))
            {
                if (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl))
                {
                    if(curve is ImportedCurve)
                    this.Cursor = System.Windows.Input.Cursors.SizeNS;
                }
                else
                    this.Cursor = System.Windows.Input.Cursors.SizeWE;
            }
            else
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }

            DoSelectCurve(curve);
        }

        LineCurve GetCurve(MouseEventArgs e)
        {
            var point = e.GetPosition(BitmapCanvas);
            var X = (int)(point.X * UnitConvert.ScaleFactor);
            var Y = (int)(point.Y * UnitConvert.ScaleFactor);

            // Hit test within 2 pixels against the line tasks from the last DrawCurves. With
            // AsParallel and no ordering, any matching line may be returned when several are
            // close. The curve is then looked up by name.
            var line = this.DrawingLineTasks.AsParallel().Where(t => t.IsPointNearLine(X, Y, 2)).FirstOrDefault();

            if (line != null)
                return this.Planshet.DrawingCurves.OfType<LineCurve>().FirstOrDefault(lc => lc.Name == line.CurveName);

            return null;
        }

        /// <summary>
        /// Line drawing tasks kept from the last DrawCurves for hit testing.
        /// </summary>
        List<DrawingTaskLines> DrawingLineTasks = new List<DrawingTaskLines>();

        /// <summary>
        /// State of a curve drag: the captured curve, its scale start and record point at
        /// mouse-down, the start pixel and the current mode.
        /// </summary>
        LineCurve CapturedCurve = null;
        decimal OldCountStart;
        decimal OldRecPoint = 0;
        int CurvecapturePosX;
        int CurvecapturePosY;
        CurveCaptureMode CaptureMode = CurveCaptureMode.Horizontal;

       /// <summary>
       /// Table cells keyed by curve name, filled by RenderTablePane and read when data arrives or
       /// the cursor moves.
       /// </summary>
       Dictionary<String, ICurveTableCellBase> TableCells = new Dictionary<string, ICurveTableCellBase>();

        ToolTip CurveTip;

        /// <summary>
        /// When false, curves cannot be dragged and the pointer does not change over them.
        /// </summary>
        public bool CurveCaptureEnabled { get; set; } = true;
    }


}
