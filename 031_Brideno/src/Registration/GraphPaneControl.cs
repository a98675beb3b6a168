/*
 * Lays out a depth-based plotting pane and keeps its parts in step: a depth ruler, the main graph,
 * a table header above it, an optional horizontal ruler, two scroll bars and an optional side
 * panel. Settings go in through properties that push the same objects to the child controls.
 * Events from the graph and table pane come back here to update the table, redraw, or be raised
 * again with this control as sender. Render is the central redraw path and does nothing until both
 * RecordSession and Planshet are set. The depth scroll bar value maps to depth as Value * Scale *
 * 2, and JumpToDepth and CalcDScrollBarMaxMin convert depths back into that unit.
 */
using Brideno.Controls.Registration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Brideno.Registration;

namespace Brideno.Registration
{
    /// <summary>
    /// Raises PropertyChanged for ShowTable and TableVisible only; the other properties change
    /// without notification.
    /// </summary>
    public class GraphPaneControl : UserControl, IMainReg3Panel, INotifyPropertyChanged
    {
        /// <summary>
        /// One converter object that the UnitConvert setter hands to every child control that takes
        /// one.
        /// </summary>
        private UnitConvert _UnitConvert;
        private bool _Registring;
        private int _DepthPosition;
        private bool _ShowTable = true;
        private bool _TableVisible = true;
        private bool _HRulerVisible;
        private bool _VRulerVisible = true;
        private PlanshColorSettings _ColorSettings = new PlanshColorSettings();
        private RecSession _RecordSession;
        private Planshet _Planshet;
        private bool SelectCurveOnGraph;
        public const int MMLineWidth = 8;
        /// <summary>
        /// Percentage (0 to 100) JumpToDepth uses to place the target depth within the visible
        /// height; the default 50 puts it mid-screen.
        /// </summary>
        private int _Scrollig = 50;
        /// <summary>
        /// Replaced as a whole by SetSidePanel and cleared by RemoveSidePanel;
        /// Enable/DisableAllSidePanels toggle the visibility of its values.
        /// </summary>
        public Dictionary<string, Control> SideElements = new Dictionary<string, Control>();

        private IContainer components;
        private MainGraphicsControl mainGraph;
        private HorRulerControl HRuler;
        private TablePaneControl2 tablePane;
        private VScrollBar depthScrollBar;
        private HScrollBar HorScrollBar;
        private TableLayoutPanel Panes_tableLayoutPanel;
        private TableLayoutPanel LeftRight_tableLayoutPanel;
        private Panel TablePane_panel;
        private Panel main_garph_panel;
        private Panel Side_panel;
        private Panel HorRuler_panel;
        /// <summary>
        /// Created in InitializeComponent and handed to MainGraph in the constructor, which needs
        /// it to draw its cursor.
        /// </summary>
        public DepthControl DepthControl;

        public bool ShowTable
        {
            get
            {
                return _ShowTable;
            }
            set
            {
                _ShowTable = value;
                OnPropertyChanged();
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters call this with no
        /// argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] String propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public DepthCursor CursorPosition
        {
            get
            {
                return MainGraph.CursorPosition;
            }
        }

        public void RemoveCursor()
        {
            MainGraph.RemoveCursor();
        }
        public GraphPaneControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent because the setter writes into the child controls
            // created there; its Render call returns at once since RecordSession and Planshet are
            // still null.
            this.UnitConvert = new UnitConvert();
            MainGraph.CursorWasSet += new EventHandler<SetCursorEventArgs>(OnCursorSet);
            MainGraph.PlanshetChanged += new EventHandler<EventArgs>(OnPlanshetChanged);
            MainGraph.RedrawTable += new EventHandler<EventArgs>(OnRedrawTable);
            MainGraph.SelectCurve += new EventHandler<EventArgs>(OnSelectCurve);
            MainGraph.DoRender += new EventHandler<EventArgs>(OnDoRender);
            MainGraph.TrackSizeChanged += new EventHandler<EventArgs>(OnMainGraphTrackSizeChanged);
            MainGraph.CurveChanged += new EventHandler<EventArgs>(OnMainGraphCurveChanged);
            MainGraph.GraphMouseDown += new EventHandler<MouseEventArgs>(MainGraph_MouseDown);
            // InitializeComponent leaves MainGraph.DepthControl null, so the link is made here
            // once both controls exist.
            MainGraph.DepthControl = this.DepthControl;


            TablePane.PlanshetChanged += new EventHandler<EventArgs>(OnPlanshetChanged);
            TablePane.DoRender += new EventHandler<EventArgs>(OnDoRender);

            // Thickens the scroll bars by the converter's scale factor, e.g. a 16 px bar at factor
            // 2 becomes 32 px.
            DepthScrollBar.Width = (int)(DepthScrollBar.Width * UnitConvert.ScaleFactor);
            HorScrollBar.Height = (int)(HorScrollBar.Height * UnitConvert.ScaleFactor);

        }

        private void MainGraph_MouseDown(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Assigning a new converter reaches the ruler, graph, table and depth ruler, then redraws.
        /// </summary>
        public UnitConvert UnitConvert
        {
            get
            {
                return _UnitConvert;
            }
            set
            {
                _UnitConvert = value;
                HRuler.UnitConvert = value;
                MainGraph.UnitConvert = value;
                TablePane.UnitConvert = value;                
                HRuler.UnitConvert = value;
                DepthControl.UnitConvert = value;

                Render();
            }
        }
        public bool Registring
        {
            get
            {
                return _Registring;
            }
            set
            {
                _Registring = value;
                MainGraph.Registring = value;
            }
        }
        /// <summary>
        /// Depth at the top of the visible window; the depth scroll handler writes it from the bar
        /// value.
        /// </summary>
        public int DepthPosition
        {
            get
            {
                return _DepthPosition;
            }
            set
            {
                _DepthPosition = value;
                MainGraph.DepthPosition = value;
            }
        }
        /// <summary>
        /// Acts only on a real change, mapping true to TableSize.Middle and false to
        /// TableSize.Hidden before redrawing.
        /// </summary>
        public bool TableVisible
        {
            get
            {
                return _TableVisible;
            }
            set
            {
                if (value != _TableVisible)
                {
                    _TableVisible = value;
                    TablePane.Visible = value;
                    TablePane.TableSize = (value ? TableSize.Middle : TableSize.Hidden);
                    Render();
                    OnPropertyChanged();
                }
            }
        }
        public bool HRulerVisible
        {
            get
            {
                return _HRulerVisible;
            }
            set
            {
                if (value != _HRulerVisible)
                {
                    _HRulerVisible = value;
                    HRuler.Visible = value;
                    Render();
                }
            }
        }
        public bool VRulerVisible
        {
            get
            {
                return _VRulerVisible;
            }
            set
            {
                if (value != _VRulerVisible)
                {
                    _VRulerVisible = value;
                    Render();
                }
            }
        }
        /// <summary>
        /// The ruler takes single colours from the settings, while the graph and table take the
        /// whole object; DepthControl receives it on each Render.
        /// </summary>
        public PlanshColorSettings ColorSettings
        {
            get
            {
                return _ColorSettings;
            }
            set
            {
                _ColorSettings = value;
                HRuler.BackColor = value.BackColor;
                HRuler.LinesColor = value.BorderColor;
                HRuler.TextColor = value.TextColor;
                MainGraph.ColorSettings = value;
                TablePane.ColorSettings = value;
            }
        }
        public RecSession RecordSession
        {
            get
            {
                return _RecordSession;
            }
            // Sets the session without redrawing; callers call Render or DrawData afterwards.
            set
            {
                _RecordSession = value;
                MainGraph.RecSession = value;
            }
        }
        public Planshet Planshet
        {
            get
            {
                return _Planshet;
            }
            // Like RecordSession, this does not redraw, and Render stays a no-op until both are
            // set.
            set
            {
                _Planshet = value;
                MainGraph.Planshet = value;
                TablePane.Planshet = value;
            }
        }
        public bool DepthScrollBarEnabled
        {
            get
            {
                return DepthScrollBar.Enabled;
            }
            set
            {
                DepthScrollBar.Enabled = value;
            }
        }
        public VScrollBar DepthScrollBar
        {
            get
            {
                return depthScrollBar;
            }
        }
        public MainGraphicsControl MainGraph
        {
            get
            {
                return mainGraph;
            }
        }
        public TablePaneControl2 TablePane
        {
            get
            {
                return tablePane;
            }
        }
        /// <summary>
        /// The graph raises this with the changed Curve as sender, not itself, so other senders are
        /// ignored.
        /// </summary>
        private void OnMainGraphCurveChanged(object sender, EventArgs e)
        {
            if (sender is Curve)
            {
                TablePane.UpdateCurve(sender as Curve);
            }
        }

        private void OnMainGraphTrackSizeChanged(object sender, EventArgs e)
        {
            TablePane.UpdateTrackSize();
        }
        private void OnDoRender(object sender, EventArgs e)
        {
            Render();
        }
        /// <summary>
        /// Sender is the picked Curve; a null sender clears the table's selection.
        /// </summary>
        private void OnSelectCurve(object sender, EventArgs e)
        {
            Curve c = sender as Curve;
            TablePane.SelectedCurve = c;

            // Makes the pick the only selected curve and redraws only if selection actually
            // changed: with A selected and B picked, clearing A sets redraw, then B is marked.
            if (SelectCurveOnGraph)
            {

                bool redraw = false;
                foreach (var curve in Planshet.Curves)
                {
                    if (curve.IsSelected && curve != c) redraw = true;
                    curve.IsSelected = false;
                }
                if (c != null && !c.IsSelected)
                {
                    c.IsSelected = true;
                    redraw = true;
                }

                if (redraw)
                {
                    DrawAllData(RecordSession);
                    MainGraph.InvalidateGrapthics();
                }
            }
        }
        public event EventHandler<EventArgs> PlanshetChanged;
        public event EventHandler<SetCursorEventArgs> CursorWasSet;
        public event EventHandler<EventArgs> CursorRemoved;
        /// <summary>
        /// Scrolls first if the cursor depth is off-screen, then fills the table with each curve's
        /// value at that depth before raising CursorWasSet to outside listeners.
        /// </summary>
        private void OnCursorSet(object sender, SetCursorEventArgs e)
        {
            if (!DepthDiapason.DepthInDiapason(e.Depth))
            {
                JumpToDepth(e.Depth);
            }
            foreach (var c in this.Planshet.DrawingLineCurves )
            {
                // Each curve is sampled at the cursor depth minus its own record point offset,
                // rounded to the session's step index.
                long index = RecordSession.RoundToStep(e.Depth - c.RecordPointCm);
                double? v = c.GetValue(RecordSession, index);
                string s = "";
                // A missing or NaN value shows as empty text instead of a number.
                if (v.HasValue && !double.IsNaN(v.Value))
                {
                    s = c.GetTableValueText(v.Value, false);
                }
                TablePane.DrawCurveData(c, s);
            }

            foreach (var c in this.Planshet.Acoustics )
            {
                long index = RecordSession.RoundToStep(e.Depth - c.RecordPointCm);
                OneStepRecord osr = RecordSession.GetData(index);
                // With no record at that index or no data under the curve's name, a zero-filled
                // array of WaveLengthChannel samples is drawn instead.
                if (osr != null && osr.AcData.ContainsKey(c.Name)) TablePane.DrawAcCurveData(c, osr.AcData[c.Name]);
                else TablePane.DrawAcCurveData(c, new ushort[c.WaveLengthChannel]);
            }

            if (CursorWasSet != null) CursorWasSet(this, e);

        }
        private void OnRedrawTable(object sender, EventArgs e)
        {
            TablePane.Render();
        }
        /// <summary>
        /// Re-raises with this control as sender, then flags the planshet as modified.
        /// </summary>
        private void OnPlanshetChanged(object sender, EventArgs e)
        {
            if (PlanshetChanged != null) PlanshetChanged(this, EventArgs.Empty);
            Planshet.Changed = true;
        }
        /// <summary>
        /// Resets the horizontal offset to 0 after a resize so panes start aligned at their left
        /// edge.
        /// </summary>
        private void CalcHorScrollBar()
        {
            HorScrollBar.Width = Width - DepthScrollBar.Width;
            HorScrollBar.Value = 0;
        }
        private void GraphPaneControl_SizeChanged(object sender, EventArgs e)
        {
            CalcHorScrollBar();
            Render();
        }
        /// <summary>
        /// Each scroll unit is 2 * Scale depth units: Value 100 at Scale 5 gives DepthPosition
        /// 1000.
        /// </summary>
        private void depthScrollBar_ValueChanged(object sender, EventArgs e)
        {
            DepthPosition =  DepthScrollBar.Value * UnitConvert.Scale  * 2;
            Render();
        }
        private void HorScrollBar_ValueChanged(object sender, EventArgs e)
        {
            ApplyHSCrollBar();

        }
        /// <summary>
        /// Top comes from the scroll value; the other bound adds the bar's height in cm. Value 100,
        /// Scale 5, height 20 cm gives 1000 and (200 + 20) * 5 = 1100.
        /// </summary>
        public DepthDiapason DepthDiapason
        {
            get
            {
                int down  = DepthScrollBar.Value * UnitConvert.Scale *2;
                long up = (DepthScrollBar.Value  * 2 + (int)UnitConvert.PointsToCM(DepthScrollBar.Height))* UnitConvert.Scale;
                return new DepthDiapason(down, up);
            }
        }
        public decimal MaxDepthPosition
        {
            get
            {
                return DepthScrollBar.Maximum * UnitConvert.Scale * 2;
            }
        }
        /// <summary>
        /// Adds the depth span of the graph image's height to the deepest scroll position.
        /// </summary>
        public decimal MaxDepthBrowsabe
        {
            get
            {
                return MaxDepthPosition + UnitConvert.PointsToDepth(MainGraph.Image.Height);
            }
        }
        /// <summary>
        /// Range passed to DrawDiapason, built from the visible range with its bounds offset by the
        /// planshet's largest and smallest record point offsets.
        /// </summary>
        public DepthDiapason ActualDiapason
        {
            get
            {
                var rd = DepthDiapason;
                return new DepthDiapason(rd.Up - Planshet.MaxRecordPointCm, rd.Down + Planshet.MinRecordPointCm);
            }
        }
        /// <summary>
        /// Changes resolution on the shared converter and the table; no redraw happens here.
        /// </summary>
        public void SetResolution(int res)
        {
            UnitConvert.Resolution = res;
            TablePane.SetResolution(res);
        }
        /// <summary>
        /// Returning true marks Up, Down and Escape as handled so they never reach the focused
        /// child control; Escape also raises CursorRemoved.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            switch (keyData)
            {
                case Keys.Up:
                    MainGraph.IncCursor();
                    return true;
                case Keys.Down:
                    MainGraph.DecCursor();
                    return true;
                case Keys.Escape:
                    MainGraph.RemoveCursor();
                    if (CursorRemoved != null) CursorRemoved(this, EventArgs.Empty);
                    return true;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }
        public void DrawData(OneStepRecord odr, RecSession session)
        {
            DrawData(odr, session, false);
        }
        /// <summary>
        /// Positive speed means Down; zero or negative means Up. Both ends of the record's span,
        /// destIndex plus the nearest visible and the largest record point offsets, must be
        /// on-screen.
        /// </summary>
        public void DrawData(OneStepRecord odr, RecSession session, bool now)
        {
            this.RecordSession = session;
            var dir = odr.Speed > 0 ? RecDirection.Down : RecDirection.Up;
            var destIndex = odr.DestIndex;
            var maxOfsset = Planshet.MinVisibleRecordPointCm;
            var indexMax = (DepthDiapason.DepthInDiapason(destIndex + maxOfsset));
            maxOfsset = Planshet.MaxRecordPointCm;
            var indexMin = (DepthDiapason.DepthInDiapason(destIndex + maxOfsset));


            if (!indexMax || !indexMin)
            {
                // Auto-scrolls only while the user cannot scroll, so manual browsing is not
                // interrupted.
                if (!DepthScrollBarEnabled)
                {
                    JumpToDepth(destIndex, dir);
                }
            }

            // The depth ruler's cursor is placed relative to the top of the window, converted to
            // cm.
            DepthControl.DrawCursor(UnitConvert.DepthToCM(destIndex - MainGraph.DepthPosition));
            
            mainGraph.DrawData(odr, now);
            TablePane.DrawDataToTable(odr);

            MainGraph.DrawMMLine(DepthDiapason);
        }
        /// <summary>
        /// Redraws the offset visible range and the MM line without touching the table.
        /// </summary>
        public void DrawAllData(RecSession session)
        {
            MainGraph.DrawDiapason(ActualDiapason);
            MainGraph.DrawMMLine(DepthDiapason);
        }
        public void SetDepthScrollBarEnabled(bool enabled)
        {
            DepthScrollBar.Enabled = enabled;
        }
        public void ResetTablePane()
        {
            TablePane.ResetData();
        }
        public void DrawDataToTable(OneStepRecord osr)
        {
            TablePane.DrawDataToTable(osr);
        }
        public void RenderTablePane()
        {
            TablePane.Render();
        }
        public void RenderTablePane(bool rebuild)
        {
            TablePane.Render(rebuild);
        }
        /// <summary>
        /// Moves table, graph and ruler left together by the scroll value; a hidden ruler is left
        /// where it is.
        /// </summary>
        private void ApplyHSCrollBar()
        {
            TablePane.Location = new Point(-HorScrollBar.Value, 0);
            MainGraph.Location = new Point(-HorScrollBar.Value, 0);
            if (HRuler.Visible)
            {
                HRuler.Location = new Point(-HorScrollBar.Value, 0);
            }

        }
        /// <summary>
        /// Order matters: visibility and table size first, then the ruler and horizontal offset,
        /// then the depth ruler and graph sized to the panel height, then the scroll ranges that
        /// depend on the new sizes, and data and cursor last.
        /// </summary>
        public void Render()
        {
            if (RecordSession == null || Planshet == null) return;
            HRuler.Visible = HRulerVisible;
            TablePane.TableSize = (TableVisible ? TableSize.Middle : TableSize.Hidden);
            HRuler.StartCM = 0;
            if (HRulerVisible)
            {
                HRuler.Render(Planshet.MaxPosition + 2 );
            }
            ApplyHSCrollBar();

            // One grid cell equals the graph panel's height in cm, forced to at least 1 so a
            // collapsed panel cannot pass 0.
            int gridCellSizeCm = (int)UnitConvert.PointsToCM(main_garph_panel.Height);
            if (gridCellSizeCm <= 0) gridCellSizeCm = 1;
            DepthControl.Render(gridCellSizeCm, ColorSettings);            
            MainGraph.Render(gridCellSizeCm);
            Panes_tableLayoutPanel.MaximumSize = new Size(DepthControl.Width + UnitConvert.CmToPoints(Planshet.MaxPosition) + DepthScrollBar.Width,0);
            if (mainGraph.Width <= main_garph_panel.Width)
            {
                HorScrollBar.Value = 0;
                HorScrollBar.Visible = false;
            }
            else
            {
                HorScrollBar.Visible = true;
                // Maximum includes LargeChange so the largest settable value equals the overflow:
                // graph 1200, panel 925, LargeChange 100 gives Maximum 375 and clamps Value to
                // 275.
                HorScrollBar.Maximum = (mainGraph.Width - main_garph_panel.Width) + HorScrollBar.LargeChange;
                if (HorScrollBar.Value > HorScrollBar.Maximum - HorScrollBar.LargeChange)
                {
                    HorScrollBar.Value = HorScrollBar.Maximum - HorScrollBar.LargeChange;
                }
            }
            CalcDScrollBarMaxMin();
            DrawAllData(RecordSession);
            MainGraph.DrawCursor();
            Refresh();
        }
        /// <summary>
        /// Range the depth scroll bar may cover: recorded indices widened by the planshet's record
        /// point offsets, less one screen height at the top bound, and pushed out to include the
        /// cursor depth when one is set.
        /// </summary>
        public DepthDiapason BrawsableDepth
        {
            get
            {
                long up = RecordSession.MaxIndex + Planshet.MaxRecordPointCm - UnitConvert.PointsToDepth(DepthScrollBar.Height * 2) / 2;
                if (MainGraph.CursorPosition != null) up = Math.Max(up, MainGraph.CursorPosition.Depth);
                long down = RecordSession.MinIndex + Planshet.MinRecordPointCm;
                if (MainGraph.CursorPosition != null) down = Math.Min(down, MainGraph.CursorPosition.Depth);
                return new DepthDiapason(down, up);

            }
        }
        /// <summary>
        /// Converts BrawsableDepth into scroll units (depth / Scale / 2), padding the bounds by
        /// half the bar's height in cm; Maximum is rewritten only when it differs from the bare
        /// computed value.
        /// </summary>
        public void CalcDScrollBarMaxMin()
        {
            if (RecordSession == null) return;
            var bd = BrawsableDepth;
            int newMax = (int)(bd.Down / UnitConvert.Scale / 2);
            if (newMax < 0) newMax = 0;
            if (DepthScrollBar.Maximum != newMax)
                DepthScrollBar.Maximum = newMax + (int)UnitConvert.PointsToCM(DepthScrollBar.Height) / 2 + DepthScrollBar.LargeChange;
            DepthScrollBar.Minimum = (int)(bd.Up / UnitConvert.Scale) / 2 - (int)UnitConvert.PointsToCM(DepthScrollBar.Height) / 2;

        }
        public void JumpToDepth(long depth)
        {
            JumpToDepth(depth, RecDirection.Down);
        }
        /// <summary>
        /// Down puts the target (Planshet.MaxRecordPointCm added) at (100 - Scrollig)% of the
        /// height from the top; Up uses MinVisibleRecordPointCm and Scrollig%. Scrollig 50, height
        /// 20 cm, depth 1000 cm down gives offset 10 and position round(990 / 2) = 495.
        /// </summary>
        public void JumpToDepth(long depth, RecDirection dir)
        {

            CalcDScrollBarMaxMin();
            decimal mul = 0.25m;
            if (dir == RecDirection.Down)
            {
                depth += Planshet.MaxRecordPointCm;
                mul = (decimal)(100 - Scrollig) / 100;
            }
            else
            {
                depth += Planshet.MinVisibleRecordPointCm;
                mul = (decimal)Scrollig / 100;
            }
            var offset = UnitConvert.PointsToCM(DepthScrollBar.Height) * mul;
            int newPos = (int)Math.Round((UnitConvert.DepthToCM(depth) - offset) / 2, 0);


            // The bounds are widened first because assigning a ScrollBar Value outside
            // Minimum..Maximum throws ArgumentOutOfRangeException.
            if (newPos < DepthScrollBar.Minimum) DepthScrollBar.Minimum = newPos;

            if (newPos > DepthScrollBar.Maximum) DepthScrollBar.Maximum = newPos;
            // Setting Value fires ValueChanged, which updates DepthPosition and redraws.
            if ((newPos >= DepthScrollBar.Minimum)
                && (newPos <= depthScrollBar.Maximum))
                this.DepthScrollBar.Value = newPos;
        }
        public int Scrollig
        {
            get
            {
                return _Scrollig;
            }
            set
            {
                _Scrollig = value;
            }
        }
        /// <summary>
        /// Adds the control docked to fill, without removing any earlier one, and keeps the
        /// caller's dictionary by reference.
        /// </summary>
        public void SetSidePanel(Control sideCtrl, Dictionary<string, Control> se)
        {
            Side_panel.Controls.Add(sideCtrl);
            sideCtrl.Dock = DockStyle.Fill;
            SideElements = se;

        }
        public void EnableAllSidePanels()
        {
            foreach (Control c in SideElements.Values)
            {
                c.Visible = true;
            }
        }
        public void DisableAllSidePanels()
        {
            foreach (Control c in SideElements.Values)
            {
                c.Visible = false;
            }
        }
        /// <summary>
        /// Controls.Clear detaches the side controls without disposing them, and clearing
        /// SideElements empties the dictionary the caller passed in.
        /// </summary>
        public void RemoveSidePanel()
        {
            Side_panel.Controls.Clear();
            SideElements.Clear();
        }
        public void SetCursor(int depth)
        {
            MainGraph.SetCursor(depth);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Outer two-column grid: side panel left, pane grid right. Pane grid rows: table header,
        /// horizontal ruler, then depth ruler, graph and depth scroll bar in the row that fills,
        /// and the horizontal scroll bar last. Children's UnitConvert and Planshet start null and
        /// are filled in later.
        /// </summary>
        private void InitializeComponent()
        {
            PlanshColorSettings tableColorSettings = new PlanshColorSettings();
            PlanshColorSettings graphColorSettings = new PlanshColorSettings();
            this.depthScrollBar = new VScrollBar();
            this.HorScrollBar = new HScrollBar();
            this.Panes_tableLayoutPanel = new TableLayoutPanel();
            this.TablePane_panel = new Panel();
            this.tablePane = new TablePaneControl2();
            this.main_garph_panel = new Panel();
            this.mainGraph = new MainGraphicsControl();
            this.DepthControl = new DepthControl();
            this.HorRuler_panel = new Panel();
            this.HRuler = new HorRulerControl();
            this.LeftRight_tableLayoutPanel = new TableLayoutPanel();
            this.Side_panel = new Panel();
            this.Panes_tableLayoutPanel.SuspendLayout();
            this.TablePane_panel.SuspendLayout();
            this.main_garph_panel.SuspendLayout();
            this.HorRuler_panel.SuspendLayout();
            this.LeftRight_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // depthScrollBar
            // 
            this.depthScrollBar.Dock = DockStyle.Fill;
            this.depthScrollBar.Location = new Point(995, 70);
            this.depthScrollBar.Maximum = 10;
            this.depthScrollBar.Name = "depthScrollBar";
            this.depthScrollBar.Size = new Size(16, 549);
            this.depthScrollBar.TabIndex = 4;
            this.depthScrollBar.ValueChanged += new EventHandler(this.depthScrollBar_ValueChanged);
            // 
            // HorScrollBar
            // 
            this.HorScrollBar.Dock = DockStyle.Fill;
            this.HorScrollBar.LargeChange = 100;
            this.HorScrollBar.Location = new Point(70, 619);
            this.HorScrollBar.Name = "HorScrollBar";
            this.HorScrollBar.Size = new Size(925, 16);
            this.HorScrollBar.TabIndex = 5;
            this.HorScrollBar.ValueChanged += new EventHandler(this.HorScrollBar_ValueChanged);
            // 
            // Panes_tableLayoutPanel
            // 
            this.Panes_tableLayoutPanel.ColumnCount = 3;
            this.Panes_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.Panes_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.Panes_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.Panes_tableLayoutPanel.Controls.Add(this.TablePane_panel, 1, 0);
            this.Panes_tableLayoutPanel.Controls.Add(this.HorScrollBar, 1, 3);
            this.Panes_tableLayoutPanel.Controls.Add(this.main_garph_panel, 1, 2);
            this.Panes_tableLayoutPanel.Controls.Add(this.depthScrollBar, 2, 2);
            this.Panes_tableLayoutPanel.Controls.Add(this.DepthControl, 0, 2);
            this.Panes_tableLayoutPanel.Controls.Add(this.HorRuler_panel, 1, 1);
            this.Panes_tableLayoutPanel.Dock = DockStyle.Fill;
            this.Panes_tableLayoutPanel.Location = new Point(6, 0);
            this.Panes_tableLayoutPanel.Margin = new Padding(0);
            this.Panes_tableLayoutPanel.Name = "Panes_tableLayoutPanel";
            this.Panes_tableLayoutPanel.RowCount = 4;
            this.Panes_tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.Panes_tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.Panes_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.Panes_tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.Panes_tableLayoutPanel.Size = new Size(1011, 635);
            this.Panes_tableLayoutPanel.TabIndex = 8;
            // 
            // TablePane_panel
            // 
            this.TablePane_panel.AutoSize = true;
            this.TablePane_panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.TablePane_panel.Controls.Add(this.tablePane);
            this.TablePane_panel.Dock = DockStyle.Fill;
            this.TablePane_panel.Location = new Point(70, 0);
            this.TablePane_panel.Margin = new Padding(0);
            this.TablePane_panel.Name = "TablePane_panel";
            this.TablePane_panel.Size = new Size(925, 34);
            this.TablePane_panel.TabIndex = 7;
            // 
            // tablePane
            // 
            this.tablePane.AutoSize = true;
            this.tablePane.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tablePane.BackColor = Color.FromArgb(255, 255, 255);
            this.tablePane.BorderStyle = BorderStyle.FixedSingle;
            tableColorSettings.BackColor = Color.FromArgb(255, 255, 255);
            tableColorSettings.BackColorArgb = -1;
            tableColorSettings.BorderColor = Color.FromArgb(1, 1, 1);
            tableColorSettings.BorderColorArgb = -16711423;
            tableColorSettings.GridColor = Color.FromArgb(129, 127, 129);
            tableColorSettings.GridColorArgb = -8290431;
            tableColorSettings.TextColor = Color.FromArgb(1, 1, 1);
            tableColorSettings.TextColorArgb = -16711423;
            this.tablePane.ColorSettings = tableColorSettings;
            this.tablePane.Location = new Point(0, 0);
            this.tablePane.Margin = new Padding(0);
            this.tablePane.MinimumSize = new Size(43, 32);
            this.tablePane.Name = "tablePane";
            this.tablePane.Planshet = null;
            this.tablePane.SelectedCurve = null;
            this.tablePane.Size = new Size(66, 34);
            this.tablePane.TabIndex = 3;
            this.tablePane.TableSize = TableSize.Middle;
            this.tablePane.UnitConvert = null;
            // 
            // main_garph_panel
            // 
            this.main_garph_panel.AutoSize = true;
            this.main_garph_panel.Controls.Add(this.mainGraph);
            this.main_garph_panel.Dock = DockStyle.Fill;
            this.main_garph_panel.Location = new Point(70, 70);
            this.main_garph_panel.Margin = new Padding(0);
            this.main_garph_panel.Name = "main_garph_panel";
            this.main_garph_panel.Size = new Size(925, 549);
            this.main_garph_panel.TabIndex = 8;
            // 
            // mainGraph
            // 
            this.mainGraph.BackColor = Color.White;
            graphColorSettings.BackColor = Color.FromArgb(255, 255, 255);
            graphColorSettings.BackColorArgb = -1;
            graphColorSettings.BorderColor = Color.FromArgb(1, 1, 1);
            graphColorSettings.BorderColorArgb = -16711423;
            graphColorSettings.GridColor = Color.FromArgb(129, 127, 129);
            graphColorSettings.GridColorArgb = -8290431;
            graphColorSettings.TextColor = Color.FromArgb(1, 1, 1);
            graphColorSettings.TextColorArgb = -16711423;
            this.mainGraph.ColorSettings = graphColorSettings;
            this.mainGraph.CursorPosition = null;
            this.mainGraph.CurveCaptureEnabled = true;
            this.mainGraph.DepthControl = null;
            this.mainGraph.DepthPosition = 0;
            this.mainGraph.Graphics = null;
            this.mainGraph.HQ = false;
            this.mainGraph.Image = null;
            this.mainGraph.Location = new Point(0, 0);
            this.mainGraph.Margin = new Padding(0);
            this.mainGraph.Name = "mainGraph";
            this.mainGraph.Planshet = null;
            this.mainGraph.RecSession = null;
            this.mainGraph.Registring = false;
            this.mainGraph.Size = new Size(59, 55);
            this.mainGraph.TabIndex = 0;
            this.mainGraph.UnitConvert = null;
            // 
            // DepthControl
            // 
            this.DepthControl.BackColor = Color.White;
            this.DepthControl.DigitFont = new Font("Tahoma", 10F);
            this.DepthControl.Graphics = null;
            this.DepthControl.Image = null;
            this.DepthControl.LinesColor = Color.Black;
            this.DepthControl.Location = new Point(0, 70);
            this.DepthControl.Margin = new Padding(0);
            this.DepthControl.Name = "DepthControl";
            this.DepthControl.Size = new Size(70, 233);
            this.DepthControl.TabIndex = 6;
            this.DepthControl.TextColor = Color.Black;
            this.DepthControl.UnitConvert = null;
            // 
            // HorRuler_panel
            // 
            this.HorRuler_panel.AutoSize = true;
            this.HorRuler_panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.HorRuler_panel.Controls.Add(this.HRuler);
            this.HorRuler_panel.Dock = DockStyle.Fill;
            this.HorRuler_panel.Location = new Point(70, 34);
            this.HorRuler_panel.Margin = new Padding(0);
            this.HorRuler_panel.Name = "HorRuler_panel";
            this.HorRuler_panel.Size = new Size(925, 36);
            this.HorRuler_panel.TabIndex = 9;
            // 
            // HRuler
            // 
            this.HRuler.BackColor = Color.White;
            this.HRuler.DigitFont = new Font("Tahoma", 10F);
            this.HRuler.Graphics = null;
            this.HRuler.Image = null;
            this.HRuler.LinesColor = Color.Black;
            this.HRuler.Location = new Point(0, 0);
            this.HRuler.Margin = new Padding(0);
            this.HRuler.Name = "HRuler";
            this.HRuler.Size = new Size(225, 36);
            this.HRuler.StartCM = 0m;
            this.HRuler.TabIndex = 2;
            this.HRuler.TextColor = Color.Black;
            this.HRuler.UnitConvert = null;
            // 
            // LeftRight_tableLayoutPanel
            // 
            this.LeftRight_tableLayoutPanel.ColumnCount = 2;
            this.LeftRight_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.LeftRight_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.LeftRight_tableLayoutPanel.Controls.Add(this.Panes_tableLayoutPanel, 1, 0);
            this.LeftRight_tableLayoutPanel.Controls.Add(this.Side_panel, 0, 0);
            this.LeftRight_tableLayoutPanel.Dock = DockStyle.Fill;
            this.LeftRight_tableLayoutPanel.Location = new Point(0, 0);
            this.LeftRight_tableLayoutPanel.Name = "LeftRight_tableLayoutPanel";
            this.LeftRight_tableLayoutPanel.RowCount = 1;
            this.LeftRight_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.LeftRight_tableLayoutPanel.Size = new Size(1017, 635);
            this.LeftRight_tableLayoutPanel.TabIndex = 9;
            // 
            // Side_panel
            // 
            this.Side_panel.AutoScroll = true;
            this.Side_panel.AutoSize = true;
            this.Side_panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Side_panel.Dock = DockStyle.Fill;
            this.Side_panel.Location = new Point(3, 3);
            this.Side_panel.Name = "Side_panel";
            this.Side_panel.Size = new Size(1, 629);
            this.Side_panel.TabIndex = 1;
            // 
            // GraphPaneControl
            // 
            this.AutoScaleDimensions = new SizeF(192F, 192F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.LeftRight_tableLayoutPanel);
            this.Name = "GraphPaneControl";
            this.Size = new Size(1017, 635);
            this.SizeChanged += new EventHandler(this.GraphPaneControl_SizeChanged);
            this.Panes_tableLayoutPanel.ResumeLayout(false);
            this.Panes_tableLayoutPanel.PerformLayout();
            this.TablePane_panel.ResumeLayout(false);
            this.TablePane_panel.PerformLayout();
            this.main_garph_panel.ResumeLayout(false);
            this.HorRuler_panel.ResumeLayout(false);
            this.LeftRight_tableLayoutPanel.ResumeLayout(false);
            this.LeftRight_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
