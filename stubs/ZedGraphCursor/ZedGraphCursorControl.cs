// Stands in for the cursor API of the extended ZedGraph control that the code was written against
// (CurrentCursor, SetNewCursor, CursorEnabled, CursorModiferKeys, CursorRemoveOnDBClick, CursorWasSet,
// CursorRemoved, UpdateCurves), its named curves (Curves, AddCurve, DrawCurve) and selections
// (SelectionBox, Selections, AddSelection, SelectionBoxChanged); the ZedGraph
// 5.2.1 package's ZedGraphControl lacks them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZedGraph
{
    /// <summary>A cursor set on the graph: a vertical line at Location.X.</summary>
    public class ZedGraphCursor
    {
        public ZedGraphCursor(PointPair location) { Location = location; }
        public PointPair Location { get; set; }
    }

    public class ZedGraphCursorSetEventArgs : EventArgs
    {
        public ZedGraphCursorSetEventArgs(ZedGraphCursor cursor) { Cursor = cursor; }
        public ZedGraphCursor Cursor { get; }
    }

    /// <summary>A selected x span X1..X2 (either way round) drawn as a band in Color.</summary>
    public class SelectionBox
    {
        public SelectionBox(double x1, double x2, Color color) { X1 = x1; X2 = x2; Color = color; }
        public double X1 { get; set; }
        public double X2 { get; set; }
        public Color Color { get; set; }
        /// <summary>Where the band lies in y (Y1 its top, Height its extent).</summary>
        public SelectionLocation Location { get; } = new SelectionLocation();
        /// <summary>What the user of the box keeps with it.</summary>
        public object Tag2 { get; set; }
    }

    public class SelectionLocation
    {
        public double Y1 { get; set; }
        public double Height { get; set; }
    }

    /// <summary>
    /// ZedGraphControl with a user cursor: a click (with CursorModiferKeys held) sets it, a double
    /// click removes it when CursorRemoveOnDBClick.
    /// </summary>
    public class ZedGraphCursorControl : ZedGraphControl
    {
        public ZedGraphCursor CurrentCursor { get; set; }
        public bool CursorEnabled { get; set; }
        public Keys CursorModiferKeys { get; set; } = Keys.None;
        public bool CursorRemoveOnDBClick { get; set; }

        /// <summary>Wheel zoom along X / Y (the package zooms with the wheel when either is on).</summary>
        public bool IsEnableHWhellZoom
        {
            get { return IsEnableWheelZoom && IsEnableHZoom; }
            set { IsEnableHZoom = value; IsEnableWheelZoom = value || IsEnableVZoom; }
        }
        public bool IsEnableVWhellZoom
        {
            get { return IsEnableWheelZoom && IsEnableVZoom; }
            set { IsEnableVZoom = value; IsEnableWheelZoom = value || IsEnableHZoom; }
        }
        // Selections: each is drawn as a band; a drag across the graph sets the current one
        // (SelectionIndex) and raises SelectionBoxChanged.
        public bool SelectionsEnabled { get; set; }
        public int SelectionIndex { get; set; } = -1;
        public bool NextSelectionEveryTime { get; set; }
        public bool IsEnableSelection { get => SelectionsEnabled; set => SelectionsEnabled = value; }
        public int SelectedPointIndex { get; set; } = -1;
        // Whether the cursor's values are shown beside it; this stand-in draws no cursor labels.
        public bool CursorValuesVisible { get; set; }
        public bool ShowToolTips { get; set; }
        readonly List<SelectionBox> selections = new List<SelectionBox>();
        public SelectionBox[] Selections => selections.ToArray();
        public event EventHandler<EventArgs> SelectionBoxChanged;
        Point dragStart;

        public void AddSelection(SelectionBox box)
        {
            selections.Add(box);
            Invalidate();
        }

        public event EventHandler<ZedGraphCursorSetEventArgs> CursorWasSet;
        public event EventHandler<EventArgs> CursorRemoved;

        /// <summary>Curves added by name with AddCurve.</summary>
        public Dictionary<string, LineItem> Curves { get; } = new Dictionary<string, LineItem>();

        /// <summary>Adds a line of length points (x = 0..length-1, y = 0) to the pane under a name.</summary>
        public LineItem AddCurve(string name, int length, Color color)
        {
            PointPairList points = new PointPairList();
            for (int i = 0; i < length; i++)
                points.Add(i, 0);
            LineItem line = GraphPane.AddCurve(name, points, color, SymbolType.None);
            Curves[name] = line;
            return line;
        }

        /// <summary>Puts values into the named curve's points (y of point i = values[i]).</summary>
        public void DrawCurve(string name, float[] values)
        {
            if (!Curves.TryGetValue(name, out LineItem line))
                return;
            PointPairList points = new PointPairList();
            for (int i = 0; i < values.Length; i++)
                points.Add(i, values[i]);
            line.Points = points;
        }

        /// <summary>A point of the control in the coordinates of the graph pane under it (else the main pane).</summary>
        public PointD CalcCursorPoint(Point p)
        {
            GraphPane pane = MasterPane.FindChartRect(p) ?? GraphPane;
            pane.ReverseTransform(p, out double x, out double y);
            return new PointD(x, y);
        }

        /// <summary>Recomputes the axes from the curves and redraws.</summary>
        public void UpdateCurves()
        {
            AxisChange();
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragStart = e.Location;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left || Math.Abs(e.X - dragStart.X) < 4 || SelectionIndex < 0 || SelectionIndex >= selections.Count)
                return;
            GraphPane pane = MasterPane.FindChartRect(dragStart) ?? GraphPane;
            pane.ReverseTransform(dragStart, out double x1, out double y1);
            pane.ReverseTransform(e.Location, out double x2, out double y2);
            selections[SelectionIndex].X1 = x1;
            selections[SelectionIndex].X2 = x2;
            Invalidate();
            SelectionBoxChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (!CursorEnabled || e.Button != MouseButtons.Left || ModifierKeys != CursorModiferKeys)
                return;
            GraphPane pane = MasterPane.FindChartRect(e.Location);
            if (pane == null)
                return;
            pane.ReverseTransform(e.Location, out double x, out double y);
            CurrentCursor = new ZedGraphCursor(new PointPair(x, y));
            Invalidate();
            CursorWasSet?.Invoke(this, new ZedGraphCursorSetEventArgs(CurrentCursor));
        }

        /// <summary>Sets the cursor at x from code, as a click there would.</summary>
        public void SetNewCursor(double x)
        {
            CurrentCursor = new ZedGraphCursor(new PointPair(x, 0));
            Invalidate();
            CursorWasSet?.Invoke(this, new ZedGraphCursorSetEventArgs(CurrentCursor));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (!CursorRemoveOnDBClick || CurrentCursor == null)
                return;
            CurrentCursor = null;
            Invalidate();
            CursorRemoved?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (SelectionBox box in selections)
            {
                RectangleF r = GraphPane.Chart.Rect;
                float a = GraphPane.XAxis.Scale.Transform(Math.Min(box.X1, box.X2));
                float b = GraphPane.XAxis.Scale.Transform(Math.Max(box.X1, box.X2));
                a = Math.Max(a, r.Left);
                b = Math.Min(b, r.Right);
                if (b > a)
                    using (var brush = new SolidBrush(Color.FromArgb(48, box.Color)))
                        e.Graphics.FillRectangle(brush, a, r.Top, b - a, r.Height);
            }
            if (CurrentCursor == null)
                return;
            foreach (GraphPane pane in MasterPane.PaneList)
            {
                float x = pane.XAxis.Scale.Transform(CurrentCursor.Location.X);
                RectangleF r = pane.Chart.Rect;
                if (x >= r.Left && x <= r.Right)
                    e.Graphics.DrawLine(Pens.Red, x, r.Top, x, r.Bottom);
            }
        }
    }
}
