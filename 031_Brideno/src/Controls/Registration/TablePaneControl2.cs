/*
 * Shows the header cells for a Planshet's curves, laid out by road. Each road not marked Above
 * becomes an absolute-width column of Tracks_tableLayoutPanel with its own nested table. Every
 * Above road puts its cells one per row in the shared Above_tableLayoutPanel. Render builds this
 * layout and refills Cells, the name-to-cell map through which the data methods, SelectedCurve and
 * UpdateCurve reach single cells. Setting Planshet renders, changing TableSize rebuilds, and
 * double-clicking a cell edits its curve, rebinds and redraws the cell and raises PlanshetChanged
 * and DoRender for the owner.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Brideno.Controls.Registration
{
    public partial class TablePaneControl2 : UserControl
    {
        public Brideno.Registration.UnitConvert UnitConvert { get; set; }
        /// <summary>
        /// Maps curve name to the cell showing it; cleared and refilled by every Render, keeping
        /// only the first cell when two curves share a name.
        /// </summary>
        private Dictionary<string, CurveTableCellBase> Cells = new Dictionary<string, CurveTableCellBase>();
        /// <summary>
        /// Nested per-column tables of Tracks_tableLayoutPanel, in column order; index n belongs to
        /// the n-th road that is not Above.
        /// </summary>
        private List<TableLayoutPanel> TrackTables = new List<TableLayoutPanel>();
        private Brideno.Registration.Planshet _Planshet;
        private Brideno.Registration.PlanshColorSettings _ColorSettings = new Brideno.Registration.PlanshColorSettings();
        private Brideno.Registration.TableSize _TableSize = Brideno.Registration.TableSize.Large;
        private Brideno.Registration.Curve _SelectedCurve;
        public TablePaneControl2()
        {
            InitializeComponent();
            UnitConvert = new Brideno.Registration.UnitConvert();
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        /// <summary>
        /// Changes the resolution UnitConvert uses to turn centimetres into points; nothing is
        /// redrawn here, so widths change only on the next Render.
        /// </summary>
        public void SetResolution(int res)
        {
            UnitConvert.Resolution = res;
        }

        public event EventHandler<EventArgs> PlanshetChanged;

        public event EventHandler<EventArgs> DoRender;

        public Brideno.Registration.Planshet Planshet
        {
            get => _Planshet;
            set
            {
                // Every assignment renders without rebuilding, even when the same planshet is set
                // again, so existing track cells may be reused.
                _Planshet = value;
                Render();
            }
        }

        public Brideno.Registration.PlanshColorSettings ColorSettings
        {
            get => _ColorSettings;
            set => _ColorSettings = value;
        }

        public Brideno.Registration.TableSize TableSize
        {
            get => _TableSize;
            set
            {
                Brideno.Registration.TableSize old = _TableSize;
                _TableSize = value;
                // Only a real change rebuilds, because reused cells keep the SmallMode they were
                // created with; disposing the track controls forces new cells that take the new
                // size.
                if (value != old)
                {
                    Render(true);
                }
            }
        }

        public Brideno.Registration.Curve SelectedCurve
        {
            get => _SelectedCurve;
            set
            {
                // Acts only on change; all highlights are cleared first so at most one cell, the
                // one whose name matches, stays selected, and a curve without a cell leaves
                // nothing selected.
                if (value != _SelectedCurve)
                {
                    _SelectedCurve = value;
                    foreach (var c in Cells.Values)
                    {
                        c.Selected = false;
                    }
                    if (SelectedCurve != null && Cells.ContainsKey(SelectedCurve.Name))
                        Cells[SelectedCurve.Name].Selected = true;
                }
            }
        }
        public void UpdateCurve(Brideno.Registration.Curve c)
        {
            // Curves without a cell are ignored.
            if (Cells.ContainsKey(c.Name))
                Cells[c.Name].Render();
        }
        public void DrawCurveData(Brideno.Registration.Curve c, string val)
        {
            // Values that read, ignoring case, as "nan" or the Russian "not a number" text with a
            // non-breaking space are dropped, leaving the previous value shown; curves without a
            // cell are ignored too.
            if (Cells.ContainsKey(c.Name) && val.ToLower() != "nan" && val.ToLower() != "не\u00A0число")
            {
                Cells[c.Name].Value = val;
            }
        }

        public void DrawAcCurveData(Brideno.Registration.Curve c, ushort[] val)
        {
            // Only acoustic cells take the raw sample array; another cell type under the same name
            // is left untouched.
            if (Cells.ContainsKey(c.Name) && Cells[c.Name] is AcousticHeaderCellControl)
            {
                (Cells[c.Name] as AcousticHeaderCellControl).SetAcData(val);
            }
        }

        /// <summary>
        /// Blanks and redraws every cell; layout and curve bindings stay as they are.
        /// </summary>
        public void ResetData()
        {
            foreach (var cell in Cells.Values)
            {
                cell.Value = "";
                cell.Render();
            }
        }

        /// <summary>
        /// Line values go through DrawCurveData, so the same not-a-number filter applies, with the
        /// text formatted by each cell's own curve. Acoustic entries get the whole record via
        /// SetData, which does nothing unless the cell type overrides it.
        /// </summary>
        public void DrawDataToTable(Brideno.OneStepRecord data)
        {
            foreach (var key in data.CurvesData.Keys)
            {
                if (Cells.ContainsKey(key))
                {
                    DrawCurveData(Cells[key].Curve, Cells[key].Curve.GetTableValueText(data));
                }
            }
            foreach (var key in data.AcData.Keys)
            {
                if (Cells.ContainsKey(key))
                {
                    Cells[key].SetData(data);
                }
            }
        }

        /// <summary>
        /// Обработка двойного нажатия на заголовок колнки ДСК
        /// </summary>
        private async void OnCellDoubleClick(object sender, EventArgs e)
        {
            // Only cell controls are handled; GetCell wires this handler to each one.
            CurveTableCellBase cell = sender as CurveTableCellBase;
            if (cell != null)
            {
                // Road and list position are taken before editing: the road shows afterwards
                // whether the cell must move to another column, and the position finds the curve
                // again.
                int oldTrack = cell.Curve.Road;
                int index = Planshet.Curves.IndexOf(cell.Curve);
                
                bool res = await Brideno.Registration.PlanshetExtentions.EditCurve(Planshet, cell.Curve, this);
                // A false result means nothing is rebound or redrawn.
                if (res)
                {
                    // тестовое решение для зачислнных кривых
                    
                    Brideno.Registration.Curve c = cell.Curve;  
                    // Imported curves are rebound to the entry of the same name in the static
                    // Imported_Curves list and, unlike other curves, do not raise PlanshetChanged.
                    if (c is Brideno.ImportedCurve)
                    {
                        var imported = c as Brideno.ImportedCurve;

                        int indc = Brideno.Registration.Planshet.Imported_Curves.IndexOf(Brideno.Registration.Planshet.Imported_Curves.FirstOrDefault(cc => cc.Name == imported.Name));
                        cell.Curve = Brideno.Registration.Planshet.Imported_Curves[indc];
                    }
                    else
                    {
                        PlanshetChanged?.Invoke(this, EventArgs.Empty);

                    }                 
                    // Raised after every successful edit, before the cell is rebound below.
                    DoRender?.Invoke(this, EventArgs.Empty);

                    // The cell is pointed at whatever object now sits at the saved position, or,
                    // for a curve not found in Curves, at the common curve with the same name, so
                    // it shows the list's current object rather than the one it held before the
                    // edit.
                    if (index >= 0)
                    {
                        
                        Brideno.Registration.Curve cc = Planshet.Curves[index];
                        if (cc != null) cell.Curve = cc;
                           
                    }
                    else
                    {
                        Brideno.Registration.LineCurve cc = Planshet.CommonCurves.FirstOrDefault(ccc => ccc.Name == cell.Curve.Name);

                        if (cc != null)
                        {
                            Brideno.Registration.LineCurve c1 = cc;
                            cell.Curve = c1;
                        }
                        
                    }

                    // A road change needs a full Render to move the cell into another column;
                    // otherwise redrawing this one cell is enough.
                    if (cell.Curve.Road != oldTrack)
                        this.Render();
                    else
                        cell.Render();

                }                
            }
        }

        /// <summary>
        /// Relayouts with the current planshet, reusing existing cells, so changed road widths and
        /// visibility take effect.
        /// </summary>
        public void UpdateTrackSize()
        {
            Render(false);
        }

        /// <summary>
        /// Reuses the cell already at (col, row) when its concrete type matches what GetCell picks
        /// for the curve, only rebinding and redrawing it. Otherwise a new cell is added there with
        /// SmallMode from TableSize; an old control left at that spot is removed later by
        /// RemoveOldControls, since it is not in the kept list.
        /// </summary>
        private CurveTableCellBase SetControlToTableCell(TableLayoutPanel table, Brideno.Registration.Curve cur, int col, int row)
        {
            CurveTableCellBase old = table.Controls.Cast<Control>().FirstOrDefault(c => table.GetColumn(c) == col && table.GetRow(c) == row) as CurveTableCellBase;
            CurveTableCellBase cell;
            if (old != null && old.GetType() == GetCell(cur).GetType())
            {
                old.Curve = cur;
                old.Render();
                return old;
            }
            cell = GetCell(cur);
            cell.SmallMode = TableSize == Brideno.Registration.TableSize.Small;
            table.Controls.Add(cell, col, row);
            cell.Render();
            return cell;
        }


        public void Render()
        {
            Render(false);
        }
        /// <summary>
        /// reBuild disposes all track cells so each one is created fresh; without it, cells in
        /// matching positions and of matching type are reused.
        /// </summary>
        public void Render(bool reBuild)
        {
            if (ColorSettings != null)
            {
                // The background follows the colour settings even when the early return below
                // skips the layout.
                BackColor = ColorSettings.BackColor;
            }

            if (IsDisposed || Planshet == null || UnitConvert == null) return;
            

            Tracks_tableLayoutPanel.SuspendLayout();
            Above_tableLayoutPanel.SuspendLayout();
            // Above cells are always disposed and recreated, so SetControlToTableCell never finds
            // one to reuse there; track cells survive unless reBuild is set.
            var oldAboveControls = Above_tableLayoutPanel.Controls.Cast<Control>().ToList();
            Above_tableLayoutPanel.Controls.Clear();
            foreach (var oldControl in oldAboveControls)
                oldControl.Dispose();
            if (reBuild)
            {                
                
                var oldTrackControls = Tracks_tableLayoutPanel.Controls.Cast<Control>().ToList();
                Tracks_tableLayoutPanel.Controls.Clear();               
                foreach (var oldControl in oldTrackControls)
                    oldControl.Dispose();
            }

            bool smallMode = TableSize == Brideno.Registration.TableSize.Small;

            try
            {
                // Cells is refilled from the cells placed in this pass, so curves no longer drawn
                // drop out of it.
                Cells.Clear();

                // One column per road not marked Above; their widths are added in road order
                // inside the loop below.
                Tracks_tableLayoutPanel.ColumnCount = Planshet.Roads.Where(r => !r.Above).Count();
                Tracks_tableLayoutPanel.RowCount = 1;

                Tracks_tableLayoutPanel.ColumnStyles.Clear();
                Tracks_tableLayoutPanel.SetRowStyles(SizeType.AutoSize);
                TrackTables.Clear();
                // Nested tables are reused by column, and RemoveOldControls then takes out,
                // without disposing, any column control not in TrackTables, such as those past a
                // smaller new count.
                for (int j = 0; j < Tracks_tableLayoutPanel.ColumnCount; j++)
                {
                    TableLayoutPanel t = Tracks_tableLayoutPanel.GetTableControl(j, 0) as TableLayoutPanel;
                    if (t == null)
                    {
                        t = new TableLayoutPanel() { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Dock = DockStyle.Bottom, Margin = new Padding(0) };
                        t.SetColumnStyles(SizeType.AutoSize);
                        Tracks_tableLayoutPanel.Controls.Add(t, j, 0);
                    }
                    TrackTables.Add(t);
                }
                //удаление старых
                Tracks_tableLayoutPanel.RemoveOldControls(TrackTables.Cast<Control>().ToList());

                // All Above roads share this panel, one row per above curve, filled in order
                // through aboveCurvesInd.
                Above_tableLayoutPanel.RowCount = Planshet.AboveCurvesCount;
                var aboveCurvesInd = 0;
                var downTableIndex = -1;
                for (int trNum = 0; trNum < Planshet.Roads.Count; trNum++)
                {
                    var controls = new List<CurveTableCellBase>();

                    var road = Planshet.Roads[trNum];
                    // Counts only non-Above roads, so it indexes TrackTables.
                    if (!road.Above) downTableIndex++;
                    var width = UnitConvert.CmToPoints(road.RoadWidth);
                    // Hidden roads keep their column at zero width, and their cells are hidden
                    // below.
                    if (!road.Visible) width = 0;

                    if (!road.Above)
                        Tracks_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, width));

                    // Road numbers on curves start at 1 while trNum starts at 0.
                    Brideno.Registration.Curve[] cs = Planshet.DrawingCurves.Where(c => c.Road == trNum + 1).ToArray();
                    // In large mode every column gets the same row count, the most curves any road
                    // holds, so cells line up across roads.
                    int rows = Planshet.MaxCurvesInRoad;
                    int cols = 1;
                    TableLayoutPanel tt = null;
                    if (road.Above)
                        tt = Above_tableLayoutPanel;
                    else
                        tt = TrackTables[downTableIndex];
                    tt.SuspendLayout();
                    // Small mode lays curves out in a grid with one column per 2 cm of road width,
                    // at least one and no more than the curves present. For a 5 cm road with 3
                    // curves: 5 / 2 gives 2 columns and 3 / 2 + 1 gives 2 rows; a road with no
                    // curves gets 0 columns and 0 rows.
                    if (smallMode)
                    {
                        decimal defaultCellWidth = 2; //ГОСТ 60 п. 3.2.8 - при малом формате ширина одной ячкйки не менее ширины строки основных данных
                        int calcCols = (int)(road.RoadWidth / defaultCellWidth); if (calcCols == 0) calcCols = 1;
                        if (calcCols > cs.Length) calcCols = cs.Length;
                        cols = calcCols;

                        if (calcCols == 0) rows = 0; //Предотвращение ошибки, когда нет ни одной кривой сканирования. Типа просто будет пустая ДСК
                        else
                            rows = (cs.Length / calcCols) + 1;
                    }

                    if (road.Above)
                    {
                        cols = 1;
                        rows = Above_tableLayoutPanel.RowCount;
                    }
                    tt.RowCount = rows;
                    tt.ColumnCount = cols;
                    // Columns share the width equally, for example two columns at 50 percent each.
                    tt.SetColumnStyles(SizeType.Percent, (float)100 / tt.ColumnCount);

                    int PreviousRowCount = 0;
                    for (int tableNum = 0; tableNum < cs.Length; tableNum++)
                    {
                        // Large mode fills from the bottom row up: with 4 rows the first curve
                        // goes to row 3 and the second to row 2.
                        int curRow = rows - PreviousRowCount - 1;
                        int curCol = 0;
                        if (road.Above)
                        {
                            curRow = aboveCurvesInd++;
                        }
                        else if (smallMode)
                        {
                            // Small mode fills each row left to right, rows from the bottom up:
                            // with 2 columns and 2 rows, curves 0, 1 and 2 land at (0,1), (1,1)
                            // and (0,0).
                            curCol = tableNum % cols;
                            curRow = rows - (tableNum / cols) - 1;
                        }
                        CurveTableCellBase c = SetControlToTableCell(tt, cs[tableNum], curCol, curRow);
                        c.Visible = road.Visible;
                        controls.Add(c);



                        if (road.Above)
                        {
                            // Above cells sit in their shared row at a left margin equal to the
                            // road's start and are sized to the road width, always in full mode.
                            c.SmallMode = false;
                            c.Dock = DockStyle.None;
                            c.Margin = new Padding(UnitConvert.CmToPoints(road.StartPosition), 0, 0, 0);
                            c.Width = UnitConvert.CmToPoints(road.RoadWidth);
                        }
                        else
                        {
                            PreviousRowCount++;
                        }
                        // A second cell for a name already in Cells is still placed but cannot be
                        // reached through the map.
                        if (!Cells.ContainsKey(c.Curve.Name))
                            Cells.Add(c.Curve.Name, c);

                    }
                    //удаление оставшихся контроллов в ячейках
                    tt.RemoveOldControls(controls.Cast<Control>().ToList());

                    tt.ResumeLayout();
                }
            }
            finally
            {

                // Runs even if building throws, so both panels always leave the suspended state.
                Tracks_tableLayoutPanel.ResumeLayout();
                Above_tableLayoutPanel.ResumeLayout();
                //Render-ить в панельку не надо. Этим занимается уже контрол огибающий его.
            }
        }

        /// <summary>
        /// Picks the cell type by curve type, with ScanView checked last so it wins over Acoustic;
        /// only the line cell gets UnitConvert. Each new cell is wired to OnCellDoubleClick and
        /// docked to the top with no spacing.
        /// </summary>
        private CurveTableCellBase GetCell(Brideno.Registration.Curve c)
        {
            CurveTableCellBase res = new LineCurveHeaderCellControl() { UnitConvert = this.UnitConvert };
            if
                (c is Brideno.Registration.Acoustic) res = new AcousticHeaderCellControl();
            if
                (c is Brideno.Registration.ScanView) res = new ScanViewHeaderCellControl();
            res.DoubleClick += OnCellDoubleClick;
            res.Value = "";
            res.Curve = c;
            res.Dock = DockStyle.Top;

            res.Margin = new Padding(0);
            res.Padding = new Padding(0);
            return res;
        }
    }

    /// <summary>
    /// Base for header cells; every member is a virtual no-op or plain property that concrete cells
    /// override.
    /// </summary>
    public class CurveTableCellBase : UserControl
    {
        public virtual void SetData(Brideno.OneStepRecord data)
        {

        }
        public virtual bool SmallMode { get; set; }
        public virtual bool Selected { get; set; }
        public virtual Brideno.Registration.Curve Curve { get; set; }
        public virtual string Value { get; set; }
        public virtual void Render() { }
    }

    public static class TablePaneExtantions
    {
        /// <summary>
        /// Returns the first control assigned to that column and row, or null.
        /// </summary>
        public static Control GetTableControl(this TableLayoutPanel t, int col, int row)
        {
            return t.Controls.Cast<Control>().FirstOrDefault(c => t.GetColumn(c) == col && t.GetRow(c) == row);
        }

        /// <summary>
        /// Removes, without disposing, each control not in the keep list.
        /// </summary>
        public static void RemoveOldControls(this TableLayoutPanel t, List<Control> list)
        {
            var removeControls = t.Controls.Cast<Control>().Where(c => !list.Contains(c)).ToList();
            foreach (var c in removeControls)
                t.Controls.Remove(c);
        }

        /// <summary>
        /// Adds one style per current ColumnCount, so ColumnCount must be set first.
        /// </summary>
        public static void SetColumnStyles(this TableLayoutPanel t, SizeType st)
        {
            t.ColumnStyles.Clear();
            for (int i = 0; i < t.ColumnCount; i++)
                t.ColumnStyles.Add(new ColumnStyle(st));
        }
        public static void SetColumnStyles(this TableLayoutPanel t, SizeType st, float h)
        {
            t.ColumnStyles.Clear();
            for (int i = 0; i < t.ColumnCount; i++)
                t.ColumnStyles.Add(new ColumnStyle(st, h));
        }

        /// <summary>
        /// Adds one style per current RowCount, so RowCount must be set first; Render sets it to 1
        /// before calling.
        /// </summary>
        public static void SetRowStyles(this TableLayoutPanel t, SizeType st)
        {
            t.RowStyles.Clear();
            for (int i = 0; i < t.RowCount; i++)
                t.RowStyles.Add(new RowStyle(st));
        }


    }

}
