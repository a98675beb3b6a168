/*
 * Draws the main plot area and handles mouse editing on it. Render sizes the bitmap to the
 * planshet width and the given height, draws the road grids, and snapshots that grid-only picture
 * into Empty; depth marks and the cursor are drawn afterwards. ClearSection restores regions from
 * Empty, so Render must run before any redraw. DrawData redraws a depth range around a new record
 * at once or queues it for a 500 ms timer that merges the queue. Mouse handlers resize roads by
 * their right edge, drag curves, show value tooltips, and place an inverted-colour depth cursor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno.Registration
{
	public class MainGraphicsControl : GraphicsControl
	{
        private Font TimeMarkFont;
        private Font DepthMarkFont;

        /// <summary>
        /// Passed as the pixel height to the drawing context in RerawCapturedCurve.
        /// </summary>
        public int HeightPix { get { return Height; } }
        
		public MainGraphicsControl()
		{
			InitializeComponent();

            // The timer flushes DiapsToRedraw in OnRedrawTimer.
            ReDrawTimer.Interval = ReDrawTimerInterval;
            ReDrawTimer.Start();
            ReDrawTimer.Tick += OnRedrawTimer;

            // InitializeComponent also routes the pictureBox's MouseDown to this same handler.
            MouseDown += OnMouseDown;
        }

        private PlanshColorSettings _ColorSettings = new PlanshColorSettings();

        /// <summary>
        /// Defaults to high-quality smoothing in Render.
        /// </summary>
        private bool _HQ = true;

        /// <summary>
        /// While true, double-clicking a curve does not open its editor.
        /// </summary>
        private bool _Registring;
        /// <summary>
        /// Depth shown at the top row of the image; every depth-to-y conversion subtracts it.
        /// </summary>
        private int _DepthPosition;
        private RecSession _RecSession;
        private Planshet _Planshet;
        /// <summary>
        /// Set by Render and read by DrawRoadGrid to count horizontal grid lines.
        /// </summary>
        private decimal Heigth_CM;
        /// <summary>
        /// Image with grids only (no curves, marks or cursor), copied back by ClearSection to erase
        /// regions.
        /// </summary>
        private Bitmap Empty;

        #region public properties

        public PlanshColorSettings ColorSettings { get { return _ColorSettings; } set { _ColorSettings = value; } }

        public event EventHandler<EventArgs> SelectCurve;


        /// <summary> Установка курсора на расчетной глубине </summary>
        public event EventHandler<SetCursorEventArgs> CursorWasSet;

        public event EventHandler<EventArgs> RedrawTable;

        

        /// <summary>
        /// контрол глубин
        /// </summary>
        public DepthControl DepthControl { get; set; }

        public bool Registring
        {
            get { return _Registring; }
            set { _Registring = value; }
        }

        public int DepthPosition
        {
            get { return _DepthPosition; }
            set { _DepthPosition = value; }
        }

        /// <summary>
        /// Регистрируемый сеанс. 
        /// </summary>
        public RecSession RecSession
        {
            get { return _RecSession; }
            set
            { 
                _RecSession = value;
            }
        }

        public Planshet Planshet
        {
            get { return _Planshet; }
            set
            { 
                _Planshet = value;
            }
        }
        
        /// <summary>
        /// Высокое или низкое качество отрисовки
        /// </summary>
        public bool HQ
        {
            get { return _HQ; }
            set { _HQ = value; }
        }

        private int BorderOffset
        {
            get
            {
                // 4 pixels for a Fixed3D border, else 0. It is added to Width and Height so the
                // bitmap fits inside the border.
                int offset = (BorderStyle == BorderStyle.Fixed3D) ? 4 : 0;
                return offset;
            }
        }
        #endregion

        #region Новый механизм отмеркок
        /// <summary>
        /// Отобразить ММ линию для указанного диапазона
        /// на альбоме и на графике глубин
        /// </summary>
        /// <param name="diap"></param>
        public void DrawMMLine(DepthDiapason diap)
        {
            // Does nothing when no DepthControl is attached.
            if (DepthControl != null) DepthControl.DrawMMLine(diap, RecSession, DepthPosition);
        }
        #endregion


        /// <summary>
        /// Creates the fonts before the null check, so they are rebuilt even without a planshet.
        /// </summary>
        public void Render(decimal height)
		{
            var font_height = (float)(UnitConvert.Resolution / 4f);
            TimeMarkFont = new Font("Tahoma", font_height, FontStyle.Bold);
            DepthMarkFont = new Font("Tahoma", font_height * 1.5f, FontStyle.Bold);
            
            // Without a planshet the control keeps its old size and image.
            if(Planshet == null) return;
			Heigth_CM = height;
            
			// The width covers the planshet up to its MaxPosition in centimetres.
			int width = UnitConvert.CmToPoints(Planshet.MaxPosition);
			int heigth = UnitConvert.CmToPoints(Heigth_CM);
            if (width == 0) width = 1;

            Width = width + BorderOffset;
            Height = heigth + BorderOffset;

            // The bitmap is reused when its size is unchanged, so only a resize allocates.
            if ((Image == null) || Image.Size != new Size(width, heigth))
                Image = new Bitmap(width, heigth);

           
            if (HQ) Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
          
            Graphics.Clear(ColorSettings.BackColor);

            DrawRoads();

            // Disposes the previous snapshot before replacing it.
            if (Empty != null) Empty.Dispose();
            // The snapshot is taken after the grids and before the marks and cursor, so
            // ClearSection later restores a plain grid.
            Empty = (Bitmap)Image.Clone();

            DrawDepthRoadMarks();

            if (CursorPosition != null)
            {
                // DepthPosition may have moved, so y is recomputed from the stored depth. For
                // example, cursor depth 1500 with DepthPosition 1000 gives DepthToPoints(500).
                CursorPosition.YPosition = UnitConvert.DepthToPoints(CursorPosition.Depth - DepthPosition);
                DrawCursor();
            }
		}

        #region MMTimer

        private const int ReDrawTimerInterval = 500;  // ms
        private System.Windows.Forms.Timer ReDrawTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Ranges queued by DrawData with now = false, merged and drawn by OnRedrawTimer.
        /// </summary>
        private System.Collections.Generic.List<DepthDiapason> DiapsToRedraw = new System.Collections.Generic.List<DepthDiapason>();

        /// <summary>
        /// Очистить область перерисовки результатов
        /// </summary>
        /// <param name="r"></param>
        public void ClearSection(Rectangle r)
        {
            // Requires Empty to exist and to match the image size, which only Render ensures.
            UIUtils.CopyImage(Empty, (Bitmap)this.Image, r);
        }
        
        /// <summary>
        /// Нарисовать данные
        /// </summary> 
        public void DrawData(Brideno.OneStepRecord data)
        {
            DrawData(data, true);
        }
        /// <summary>
        /// Нарисовать данные (now = false) отложенная отрисовка
        /// </summary>
        /// <param name="data"></param>
        /// <param name="now"></param>
		public void DrawData(Brideno.OneStepRecord data, bool now)
		{
            // The redrawn range is DestIndex widened to include PrevSkDepth ± DepthBreakThreshold,
            // then by the record-point offsets and one step. For example, DestIndex 1000,
            // PrevSkDepth 990, threshold 5, MinRecordPointCm 20, MaxRecordPointCm 30 and Step 10
            // give start 990 − 5 − 20 − 10 = 955 and end 1000 + 5 + 30 + 10 = 1045.
            int CurveOffset = RecSession.Step;

            long start = data.DestIndex;
            long end = data.DestIndex;

            if (RecSession.PrevSkDepth != null)
            {
                start = Math.Min(start, RecSession.PrevSkDepth.Value) - Curve.DepthBreakThreshold;
                end = Math.Max(end, RecSession.PrevSkDepth.Value) + Curve.DepthBreakThreshold;
            }

          
                start = start - Planshet.MinRecordPointCm - CurveOffset;

                end = end + Planshet.MaxRecordPointCm + CurveOffset;

          


            DepthDiapason diap = new DepthDiapason(start, end);

            // An immediate draw erases the band, draws curves, restores depth marks and
            // invalidates; otherwise the range waits for the timer.
            if (now)
            {
                ClearSection(GetSectionRectangle(diap));
                DrawDiapason(diap);
                DrawDepthRoadMarks();

                InvalidateGrapthics();
            }
            else DiapsToRedraw.Add(diap);
        }

        private void OnRedrawTimer(object sender, EventArgs e)
		{
            // Stopping first keeps a slow redraw from overlapping the next tick; the finally block
            // restarts it even after an exception.
            ReDrawTimer.Stop();
            // This return sits before the try, so a disposed control's timer stays stopped.
            if (IsDisposed) { return; }
            
            try
            {
                if (DiapsToRedraw.Count > 0)
                {
                    long min = long.MaxValue;
                    long max = long.MinValue;

                    // Merges queued ranges into one span from the smallest Up to the largest Down.
                    // For example, (100, 200) and (150, 300) become (100, 300).
                    foreach (DepthDiapason diap in DiapsToRedraw)
                    {
                        if (diap.Up < min) min = diap.Up;
                        if (diap.Down > max) max = diap.Down;
                    }

                    DepthDiapason dd = new DepthDiapason(min, max);

                    ClearSection(GetSectionRectangle(dd));
                    // The queue is emptied before drawing, so ranges queued during the draw wait
                    // for the next tick.
                    DiapsToRedraw.Clear();
                    DrawDiapason(dd);
                    // Unlike the immediate path in DrawData, the timer path also refreshes the MM
                    // line.
                    DrawMMLine(dd);

                    InvalidateGrapthics();
                }
            }
            finally
            {
                ReDrawTimer.Start();
            }
       }


        public void DrawDiapason(DepthDiapason diap)
        {
            ClearSection(GetSectionRectangle(diap));
            // Curve drawing is delegated to PlanshetDraw.DrawCurves for the given depth span.
            PlanshetDraw.DrawCurves(Planshet, RecSession, this, diap);
        }
        
		private Rectangle GetSectionRectangle(DepthDiapason diap)
		{
			// Full-width band from CmToPoints(0) to the image's right edge, padded one pixel above
			// and below. For example, Up at y 50 and Down at y 80 give Y 49 and Height 80 − 49 + 2
			// = 33.
			Rectangle r = new Rectangle();
			r.X = UnitConvert.CmToPoints(0);
			r.Y = UnitConvert.DepthToPoints(diap.Up - DepthPosition)-1;
			r.Height = UnitConvert.DepthToPoints(diap.Down - DepthPosition) - r.Y+2;
			r.Width = Image.Width - r.X;

			return r;
		}

        #endregion

        #region Drawing GRID       
        /// <summary>
        /// Нарисовать все сетки любого трека
        /// </summary>
        private void DrawRoads()
        {
            foreach (Road r in Planshet.Roads)
            {
                // Only roads with Above false get a grid here.
                if (r.Above == false) DrawRoadGrid(r);
            }
        }
        
		private void DrawDepthRoadMarks()
        {
            if (DepthControl != null)
            {
                DepthControl.DrawMarks(RecSession, ColorSettings, DepthPosition);
            }
        }

        /// <summary>
        /// Нарисовать сетку одного трека
        /// </summary>
        private void DrawRoadGrid(Road r)
		{
            // Pen widths scale with the rounded display ScaleFactor.
            int  factor = (int)Math.Round(Registration.UnitConvert.ScaleFactor);


            // Hidden roads get neither grid nor border.
            if (!r.Visible) return;

			Pen borderPen = new Pen(ColorSettings.BorderColor, factor * 2);
			
			decimal Step = new decimal(0.5);


            UnitConvert.CmToPointsF(Step);

            // Counts both edges. For example, RoadWidth 4 cm with 0.5 cm steps gives 9 vertical
            // lines at 0, 0.5, … 4 cm.
            int RoadWidthCount = (int)(r.RoadWidth / Step) + 1;

			float Step_Points = UnitConvert.CmToPointsF(Step);

			Pen pen = new Pen(ColorSettings.GridColor, factor);

            Pen grid_pen_3 = new Pen(ColorSettings.GridColor, factor *2);

            int RoadStart_p = UnitConvert.CmToPoints(r.StartPosition);


            if (r.ScaleType == ScaleType.Linear)
			{

                // вертикальные сетки
                for (int i = 0; i < RoadWidthCount; i++)
				{

                    Pen p = pen;

                    // Every fourth line, that is every 2 cm, uses the double-width pen.
                    if (i % 4 == 0)
                    {
                        p = grid_pen_3;
                    }

                    

                    int x = (int)(Step_Points * i);

                    int H = RoadStart_p + x;


                    //линия
                    Graphics.DrawLine(p, H, 0, H, Image.Height);
                }
               
                
			}
			else if (r.ScaleType == ScaleType.Logarithmic)
			{
                // шаг декады логарифмической сетки фиксирован - 4 см
                decimal step = new decimal(4);
                int Step_Points2 = UnitConvert.CmToPoints(step);
                // There are 4 / 0.5 + 1 = 9 lines per 4 cm decade, at j = 1..9.
                int RoadWidthCount2 = (int)(step / Step) + 1;
                

                int EndRoadStart2 = UnitConvert.CmToPoints(r.EndPosition);
                

                var road_start = r.StartPosition;

                while (road_start < r.EndPosition)
				{
                    int roadStart_p = UnitConvert.CmToPoints(road_start);


                    // логарифмическая шкала сеток на оси глубин
                    for (int j = 1; j <= RoadWidthCount2; j++)
                    {
                        // Offset is log10(j) of the decade width: j = 1 lands on the decade start,
                        // and j = 2 lands about 0.301 of the way across.
                        var xPix = (int)(roadStart_p + Step_Points2 * Math.Log10(j));

						// Lines at or past the road's end are skipped, so a partial last decade is
						// clipped.
						if (xPix < EndRoadStart2)
						{
                            Graphics.DrawLine(pen, xPix, 0, xPix, Image.Height);
						}
                    }



                    int x = UnitConvert.CmToPoints(road_start);
                    // Thick line marks each decade start.
                    Graphics.DrawLine(grid_pen_3, x, 0, x, Image.Height);

					road_start = road_start + step;
				}


			}

            // горизонтальные линии 
            {

                // One horizontal line per 0.5 cm of the height set by Render, every fourth one
                // thick.
                int hsCount = (int)(Heigth_CM / Step);

                for (int i = 0; i < hsCount; i++)
				{
                    Pen p = pen;

                    if (i % 4 == 0)
                    {
                        p = grid_pen_3;
                    }

                    float gridH = (Step_Points * i);

					Graphics.DrawLine(p, RoadStart_p, gridH, UnitConvert.CmToPointsF(r.EndPosition), gridH);
				}
			}

            // Border height uses the control's Height, not the image height.
            Graphics.DrawRectangle(borderPen, UnitConvert.CmToPoints(r.StartPosition), 0, UnitConvert.CmToPoints(r.EndPosition - r.StartPosition), Height);
		}

        #endregion

        #region Curve capture

        private LineCurve capturedCurve;
        /// <summary>
        /// Values at mouse-down; moves apply the total offset from the press point to these, not
        /// cumulative deltas.
        /// </summary>
        private decimal OldCountStart;
        private decimal OldRecPoint;
        private int CurvecapturePosX;
        private int CurvecapturePosY;
        private int CurveCaptureLastXPos;
        private CurveCaptureMode CaptureMode;
        private Road CapruredRoad;
        private int RoadCapturePos;
        private bool _CurveCaptureEnabled = true;
        /// <summary>
        /// Road widths snap to multiples of this on release, and it is the minimum width.
        /// </summary>
        private decimal stepCM = 0.5m;
        private ToolTip CurveTip = new ToolTip();
        /// <summary>
        /// Tooltip contents are rebuilt only when the pointer moves off this point.
        /// </summary>
        private Point LastMousePoint = new Point(0, 0);

        public bool CurveCaptureEnabled
        {
            get { return _CurveCaptureEnabled; }
            set { _CurveCaptureEnabled = value; }
        }

        private void CurveCaptureMouseMove(MouseEventArgs e)
        {
            // Re-read on every move, so pressing or releasing Ctrl mid-drag switches the mode.
            CaptureMode = Control.ModifierKeys == Keys.Control ? CurveCaptureMode.Vertical : CurveCaptureMode.Horizontal;
            CurveCaptureLastXPos = e.X;

            if (capturedCurve != null)
            {
                if (CaptureMode == CurveCaptureMode.Horizontal)
                {
                    // The curve's Road is 1-based.
                    Road road = Planshet.Roads[capturedCurve.Road - 1];
                    // Value units per pixel. For example, RoadWidth 4 cm, ValueCost 10 and a road
                    // 160 points wide give 2 × 10 / 160 = 0.125. A 40-pixel drag right then lowers
                    // CountStart by 5.
                    decimal cost = road.RoadWidth / 2 * capturedCurve.ValueCost / (decimal)UnitConvert.CmToPointsF(road.RoadWidth);
                    capturedCurve.CountStart = OldCountStart - (e.X - CurvecapturePosX) * cost;
                    // Rounded to whole units when ValueCost exceeds 10, else to one decimal.
                    int decimals = capturedCurve.ValueCost > 10 ? 0 : 1;
                    capturedCurve.CountStart = Math.Round(capturedCurve.CountStart, decimals);
                }
                else if (CaptureMode == CurveCaptureMode.Vertical && capturedCurve is ImportedCurve)
                {
                    int dy = e.Y - CurvecapturePosY;
                    // Vertical drags apply only to ImportedCurve. The pixel offset becomes depth,
                    // divided by 100, and is added to the record point.
                    decimal shift = (decimal)UnitConvert.PointsToDepth(dy) / 100;
                    capturedCurve.RecordPoint = OldRecPoint + shift;
                }

                RerawCapturedCurve();
            }
        }

        private void RerawCapturedCurve()
        {
            // Erases the whole view to the grid and draws only the captured curve over the visible
            // depth span. Other curves come back when DoRender is raised on release.
            ClearSection(ClientRectangle);

            DepthDiapason diap = new DepthDiapason(DepthPosition, DepthPosition + UnitConvert.PointsToDepth(Height));
            PlanshetDrawingContext context = new PlanshetDrawingContext(Planshet, UnitConvert, RecSession, DepthPosition, HeightPix);

            DrawingTaskLines task = PlanshetDrawExtentions.DrawSession(capturedCurve, RecSession, context, diap) as DrawingTaskLines;
            if (task != null)
            {
                DrawingTaskExtentionsBitmap.Draw(task, (Bitmap)Image);
            }

            DrawDepthRoadMarks();
            InvalidateGrapthics();
        }

        private void CurveCaptureMouseDown(MouseEventArgs e)
        {
            // Picks the curve by pixel colour under the pointer; null means no drag starts.
            capturedCurve = GetCurve(e);
            if (capturedCurve != null)
            {
                OldCountStart = capturedCurve.CountStart;
                OldRecPoint = capturedCurve.RecordPoint;
                CurvecapturePosX = e.X;
                CurvecapturePosY = e.Y;
                CaptureMode = Control.ModifierKeys == Keys.Control ? CurveCaptureMode.Vertical : CurveCaptureMode.Horizontal;
            }
        }

        private void CurveCaptureMouseUp()
        {
            // CurveChanged is sent with the curve as sender. DoRender follows even when nothing
            // was captured.
            if (capturedCurve != null && CurveChanged != null)
            {
                CurveChanged(capturedCurve, EventArgs.Empty);
            }

            if (DoRender != null)
            {
                DoRender(this, EventArgs.Empty);
            }

            capturedCurve = null;
        }

        private void CurveCaptureMouseWheel(int delta)
        {
        }

        public event EventHandler<EventArgs> CurveChanged;

        public event EventHandler<EventArgs> TrackSizeChanged;

        public event EventHandler<EventArgs> PlanshetChanged;

        public event EventHandler<EventArgs> DoRender;

        #endregion

        #region Road capture

        private Road GetCapturedRoad(int X)
        {
            foreach (Road road in Planshet.Roads)
            {
                int end = UnitConvert.CmToPoints(road.EndPosition);
                // Matches a road whose right edge is within X−2 to X+1 pixels. The first road in
                // Roads order wins.
                if (end > X - 3 && end < X + 2)
                {
                    return road;
                }
            }
            return null;
        }

        private void RoadCaptureMouseUp(int X)
        {
            if (CapruredRoad != null)
            {
                decimal delta = UnitConvert.PointsToCM(X - RoadCapturePos);
                // Snaps to the nearest 0.5 cm using decimal rounding, which sends halves to the
                // even multiple. For example, 0.575 cm gives 1.15 steps, rounded to 1, so 0.5 cm.
                delta = Math.Round(delta / stepCM, 0) * stepCM;
                decimal newWidth = CapruredRoad.RoadWidth + delta;
                // A width of zero or less becomes one step.
                CapruredRoad.RoadWidth = newWidth > 0 ? newWidth : stepCM;
                // Roads are reordered after the width change, before listeners hear of it.
                Planshet.Roads.OrderRoads();

                if (TrackSizeChanged != null)
                {
                    TrackSizeChanged(this, EventArgs.Empty);
                }
            }
            CapruredRoad = null;
        }

        private void RoadCaptureMouseDown(int X)
        {
            CapruredRoad = GetCapturedRoad(X);
            if (CapruredRoad != null)
            {
                RoadCapturePos = X;
            }
        }

        private void RoadCaptureMouseMove(int X)
        {
            Pen pen = new Pen(Color.Gray, 2f);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

            if (CapruredRoad != null)
            {
                ClearSection(ClientRectangle);
                DrawDepthRoadMarks();
                // Dashed grey guide at the pointer over the grid-only image while an edge is
                // dragged.
                Graphics.DrawLine(pen, X, 0, X, Height);
                InvalidateGrapthics();
            }
        }

        #endregion

        #region Mouse

        private void CurveToolTipMouseMove(MouseEventArgs e)
        {
            if (RecSession == null) return;

            // Points outside the image produce no tooltip and leave LastMousePoint unchanged.
            if (e.X < 0 || e.Y < 0 || e.X > Image.Width - 1 || e.Y > Image.Height - 1) return;

            if (e.Location != LastMousePoint)
            {
                CurveTip.RemoveAll();

                LineCurve curve = GetCurve(e);
                if (curve != null)
                {
                    int depth = UnitConvert.PointsToDepth(e.Y) + DepthPosition;
                    // Samples the curve at the pointer depth less its record point.
                    double? value = curve.GetValue(RecSession, depth - curve.RecordPointCm);
                    if (value.HasValue)
                    {
                        // Depth divided by 100 and shown with two decimals, with the configured
                        // depth unit.
                        decimal depthM = (decimal)depth / 100;
                        CurveTip.ToolTipTitle = curve.GetMethodName() + " '" + curve.Name + "'";
                        string units = Reg3Config.Instance.DepthUnits.ToString().ToLower();
                        string text = string.Format("[{0} {2}] {1} " + curve.Unit, depthM.ToString("0.00"), curve.GetTableValueText(value.Value, false), units);

                        CurveTip.Show(text, this, e.X - 50, e.Y + 10, 10000);
                    }
                }
            }

            LastMousePoint = e.Location;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            if (CurveCaptureEnabled) CurveCaptureMouseWheel(e.Delta);

            // Wheel up moves the cursor by −Step; wheel down, or zero delta, moves it by +Step.
            CursorOnMouseWheel(e);
        }

        private async void pictureBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int depth = DepthPosition + UnitConvert.PointsToDepth(e.Y);

            Curve curve = GetCurve(e);
            Road road = GetCapturedRoad(e.X);

            // Priority runs curve editor, then road editor, then cursor. While registering, a
            // curve hit falls through to the road or cursor branch.
            if (curve != null && !Registring)
            {
                if (await Planshet.EditCurve(curve, null))
                {
                    // An edited ImportedCurve triggers DoRender; other curves raise
                    // PlanshetChanged.
                    if (curve is ImportedCurve && DoRender != null)
                    {
                        DoRender(this, EventArgs.Empty);
                    }
                    else if (PlanshetChanged != null)
                    {
                        PlanshetChanged(this, EventArgs.Empty);
                    }
                }
            }
            else if (road != null)
            {
                if (PlanshetExtentions.EditRoad(Planshet, road) && PlanshetChanged != null)
                {
                    PlanshetChanged(this, EventArgs.Empty);
                }
            }
            else
            {
                SetCursor(depth);
            }
        }

        public event EventHandler<MouseEventArgs> GraphMouseDown;

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Raised for every button; only the left button starts road or curve capture. Both
            // captures can start on the same press.
            GraphMouseDown?.Invoke(sender, e);

            if (e.Button == MouseButtons.Left)
            {
                RoadCaptureMouseDown(e.X);
                if (CurveCaptureEnabled) CurveCaptureMouseDown(e);
            }
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                RoadCaptureMouseUp(e.X);
                if (CurveCaptureEnabled) CurveCaptureMouseUp();
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            int x = e.X;
            RoadCaptureMouseMove(x);
            CurveToolTipMouseMove(e);

            if (CurveCaptureEnabled) CurveCaptureMouseMove(e);

            Curve curve = GetCurve(e);

            // Shows VSplit over a road edge or capturable curve. With Ctrl held, HSplit appears
            // only over an imported curve; otherwise the cursor shape is left as it was.
            if (GetCapturedRoad(e.X) != null || CurveCaptureEnabled && curve != null)
            {
                if (Control.ModifierKeys == Keys.Control)
                {
                    if (curve is ImportedCurve)
                    {
                        Cursor = UIUtils.GetScaledCursor(Cursors.HSplit);
                    }
                }
                else
                {
                    Cursor = UIUtils.GetScaledCursor(Cursors.VSplit);
                }
            }
            else
            {
                Cursor = Cursors.Arrow;
            }

            // Raised on every move, with null when nothing is under the pointer.
            DoSelectCurve(curve);
        }

        private void DoSelectCurve(Curve c)
        {
            SelectCurve?.Invoke(c, EventArgs.Empty);
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            CapruredRoad = null;
            CurveTip.RemoveAll();

            // Leaving the control ends any curve drag as a release would, but a road drag is
            // dropped without resizing.
            if (CurveCaptureEnabled) CurveCaptureMouseUp();
        }

        /// <summary>
        /// Кривая под указателем мыши (по цвету точки и соседних точек)
        /// </summary>
        private LineCurve GetCurve(MouseEventArgs e)
        {
            Bitmap bmp = Image as Bitmap;
            List<Color> colors = new List<Color>();

            // Outside the bitmap there is no hit.
            if (e.X < 0 || e.Y < 0 || e.X >= bmp.Width || e.Y >= bmp.Height) return null;

            colors.Add(bmp.GetPixel(e.X, e.Y));
            AddColorPoint(colors, bmp, e.X, e.Y);
            AddColorPoint(colors, bmp, e.X + 1, e.Y);
            AddColorPoint(colors, bmp, e.X - 1, e.Y);
            AddColorPoint(colors, bmp, e.X, e.Y + 1);
            AddColorPoint(colors, bmp, e.X, e.Y - 1);

            // The first colour that matches wins, checked in order: centre, right, left, below,
            // above.
            foreach (Color color in colors)
            {
                LineCurve curve = GetCurve(color, e.X, e.Y);
                if (curve != null) return curve;
            }

            return null;
        }

        private void AddColorPoint(List<Color> list, Bitmap bmp, int x, int y)
        {
            if (x >= 0 && y >= 0 && x < bmp.Width && y < bmp.Height)
            {
                list.Add(bmp.GetPixel(x, y));
            }
        }

        private LineCurve GetCurve(Color col, int x, int y)
        {
            foreach (LineCurve curve in Planshet.DrawingLineCurves)
            {
                int roadIndex = curve.Road - 1;
                if (roadIndex >= 0 && roadIndex < Planshet.Roads.Count)
                {
                    Road road = Planshet.Roads[roadIndex];
                    if (road.Visible)
                    {
                        int start = UnitConvert.CmToPoints(road.StartPosition);
                        int end = UnitConvert.CmToPoints(road.EndPosition);
                        bool inRoad = x >= start && x <= end;

                        Color lineColor = curve.LineColor;
                        // Compares RGB only, ignoring alpha, and requires the pointer inside the
                        // curve's visible road. The first curve in DrawingLineCurves order wins.
                        if (inRoad && col.R == lineColor.R && col.G == lineColor.G && col.B == lineColor.B)
                        {
                            return curve;
                        }
                    }
                }
            }
            return null;
        }

        #endregion

        #region Cursor

        private DepthCursor _CursorPosition;
        /// <summary>
        /// Only its width is used, to size the band RemoveCursor restores.
        /// </summary>
        private Pen cursorPen = new Pen(Color.FromArgb(0, 0, 254), 2f);

        public DepthCursor CursorPosition
        {
            get { return _CursorPosition; }
            set { _CursorPosition = value; }
        }

        private void CursorOnMouseWheel(MouseEventArgs e)
        {
            if (e.Delta > 0) IncCursor();
            else DecCursor();
        }

        private static Color InvertColor(Color c)
        {
            // XOR flips RGB and keeps alpha; a result of pure black is replaced by (2, 2, 2). For
            // example, white inverts to black and becomes (2, 2, 2).
            Color inverted = Color.FromArgb(c.ToArgb() ^ 0xFFFFFF);
            if (inverted.R == 0 && inverted.G == 0 && inverted.B == 0)
            {
                return Color.FromArgb(2, 2, 2);
            }
            return inverted;
        }

        public void DrawCursor()
        {
            if (CursorPosition != null)
            {
                Bitmap bmp = Image as Bitmap;
                int y = CursorPosition.YPosition;

                if (bmp != null && y >= 0 && y < bmp.Height)
                {
                    // Inverts every pixel in the cursor row across the full image width; a row
                    // outside the image draws nothing.
                    for (int x = 0; x < Image.Width; x++)
                    {
                        bmp.SetPixel(x, y, InvertColor(bmp.GetPixel(x, y)));
                    }
                    InvalidateGrapthics();
                }
            }
        }

        public void SetCursor(int depth)
        {
            // The old cursor is removed first so its inverted row is restored before the new one
            // is drawn.
            RemoveCursor();

            int y = UnitConvert.DepthToPoints(depth - DepthPosition);
            CursorPosition = new DepthCursor(y, depth);
            DrawCursor();

            if (CursorWasSet != null)
            {
                CursorWasSet(this, new SetCursorEventArgs(depth));
            }
        }

        public void RemoveCursor()
        {
            if (CursorPosition != null)
            {
                int y = CursorPosition.YPosition;
                int x = UnitConvert.CmToPoints(0);
                int penWidth = (int)cursorPen.Width;

                // Restores a band penWidth pixels above and below the cursor row from Empty, then
                // redraws curves over the matching depth span.
                Rectangle r = new Rectangle(x, y - penWidth, Image.Width - x, penWidth * 2);
                ClearSection(r);

                int dDepth = UnitConvert.PointsToDepth(penWidth);
                DepthDiapason diap = new DepthDiapason(CursorPosition.Depth - dDepth, CursorPosition.Depth + dDepth);
                DrawDiapason(diap);

                InvalidateGrapthics();
            }
            CursorPosition = null;
        }

        public void IncCursor()
        {
            // Moves to a smaller depth, one step up the view; does nothing without a cursor.
            if (CursorPosition != null) SetCursor(CursorPosition.Depth - RecSession.Step);
        }

        public void DecCursor()
        {
            // Moves to a larger depth, one step down the view.
            if (CursorPosition != null) SetCursor(CursorPosition.Depth + RecSession.Step);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private Label label1;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Size = new System.Drawing.Size(333, 263);
            this.pictureBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseDoubleClick);
            this.pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.pictureBox.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(121, 123);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Main Graphics";
            this.label1.Visible = false;
            // 
            // MainGraphicsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            this.Name = "MainGraphicsControl";
            this.Size = new System.Drawing.Size(333, 263);
            this.Controls.SetChildIndex(this.pictureBox, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Horizontal shifts CountStart; Vertical shifts an imported curve's RecordPoint.
        /// </summary>
        private enum CurveCaptureMode
        {
            Horizontal = 0,
            Vertical = 1,
        }
    }
}
