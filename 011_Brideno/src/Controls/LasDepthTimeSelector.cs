/*
 * Lets an operator load a depth-time table through the shared helper, plot depth against time and
 * mark time intervals on that plot. The Open file button awaits the helper's loader. On success it
 * redraws the curve with the whole time range shown and rebuilds the interval list. Apply to file
 * takes the time span on the X axis, snaps both ends to the nearest loaded times, passes them to
 * the helper and adds a new interval to TimeIntervals. Deleting, by checkbox or context menu,
 * removes the rows' intervals from that same list and rebuilds the rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace Brideno.Controls
{
  public class LasDepthTimeSelector : UserControl
  {
    #region [ Fields ]
    //Dependencies private fields
    private System.ComponentModel.IContainer components;
    private GroupBox gbGraph;
    private Button btnLeftScroll;
    private GroupBox gbIntervals;
    private Label lblBoundingIntervals;
    private Button btnIntervalsDelete;
    private GroupBox gbIntervalsList;
    private Label label3;
    private Button btnIntervalsApply;
    private ListView lvIntervals;
    private ColumnHeader chLmin;
    private ColumnHeader chLmax;
    private ColumnHeader chID;
    private GroupBox gbFileOpen;
    private Label lblOpenFileName;
    private ZedGraphControl zgcTimeDepth;
    private Button btnRightScroll;
    private Button btnOpenFile;
    private Dictionary<double, double> m_times = null;
    private double zoomMinDepth;
    private double zoomMaxDepth;
    private double zoomLogScale;
    //Others private fields
    public List<LasDepthTimeInterval> TimeIntervals = null;
    public Dictionary<double, Dictionary<string, double>> OtherCurves = null;
    private DateTime dTimeMin;
    private DateTime dTimeMax;
    private ContextMenuStrip cmIntervalsContextMenu;
    private ToolStripMenuItem removeIntervalToolStripMenuItem;
    /// <summary>
    /// The depth-time table, its intervals and its loading, shared with BrineNor's LasDepthTimeSelectorWPF.
    /// </summary>
    public LasDepthTimeSelectorHelper Helper { get; } = new LasDepthTimeSelectorHelper();
    #endregion

    #region [ Constructor ]
    /// <summary>
    /// LAS Time/Depth data selector operator control 
    /// </summary>
    public LasDepthTimeSelector()
    {
      this.InitializeComponent();
      // These are read once, after InitializeComponent. The fields keep the objects the helper
      // returns at this moment.
      TimeIntervals = Helper.TimeIntervals;
      OtherCurves = Helper.OtherCurves;
      // X values are OLE Automation dates, so the handler below turns every tick value into a
      // clock time.
      zgcTimeDepth.GraphPane.XAxis.ScaleFormatEvent += XScaleFormatEvent;
    }
    #endregion

    #region [ Properties ]
    /// <summary>
    /// Returns true if las file with timedepth data has been opened 
    /// </summary>
    public bool FileOpened
    {
      get { return Helper.FileOpened; }
    }

    /// <summary>
    /// returns true if time - depth intervals has been selected 
    /// </summary>
    public bool IntervalsSelected
    {
      get { return Helper.IntervalsSelected; }
    }

    /// <summary>
    /// Returns the time - depth data
    /// </summary>
    public Dictionary<double, double> Times
    {
      get { return Helper.Times; }
      set { Helper.Times = value; }
    }

    private double zoomMaxLogScale
    {
      get
      {
        return 0;
      }

      set
      {
      }
    }

    private double zoomMinLogScale
    {
      get
      {
        return 0;
      }

      set
      {
      }
    }

    private double zoomMaxTime
    {
      get
      {
        return 0;
      }

      set
      {
      }
    }

    #endregion

    #region [ ZedGraph Routines ]
    /// <summary>
    /// The date part is dropped and only the time of day in the current culture's long format is
    /// shown. For example, 0.25 is 6:00:00 AM in en-US, so ticks on different days with the same
    /// clock time look alike.
    /// </summary>
    public string XScaleFormatEvent(GraphPane pane, Axis axis, double val, int index)
    {
      return DateTime.FromOADate(val).ToLongTimeString();
    }
    #endregion [ ZedGraph Routines ]


    private async void tsFileOpen_Click(object sender, EventArgs e)
    {
      // The graph and list are redrawn only when the helper reports a successful load. On false,
      // the previous plot and rows stay as they were.
      if (await Helper.OpenDepthTimeFile(LasDepthTimeSelectorHelper.DepthLasType.Standard)) {
        ResetZoomObject();
        InvalidateLabels(Times);
      }
    }

    private string GetXLogMarkLabel(double depthMin, double depthMax)
    {
      return null;
    }

    #region [ datatable copyng routines ]
    /// <summary>
    /// Minimal avaliable time
    /// </summary>
    public DateTime MinTime
    {
      // The value is stored as given, with no check that MinTime does not exceed MaxTime. The
      // helper keeps only the file's rows between MinTime and MaxTime.
      get { return Helper.MinTime; }
      set { Helper.MinTime = value; }
    }

    /// <summary>
    /// Maximum avaliable time
    /// </summary>
    public DateTime MaxTime
    {
      get { return Helper.MaxTime; }
      set { Helper.MaxTime = value; }
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing) {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.gbGraph = new System.Windows.Forms.GroupBox();
      this.btnLeftScroll = new System.Windows.Forms.Button();
      this.gbIntervals = new System.Windows.Forms.GroupBox();
      this.lblBoundingIntervals = new System.Windows.Forms.Label();
      this.btnIntervalsDelete = new System.Windows.Forms.Button();
      this.gbIntervalsList = new System.Windows.Forms.GroupBox();
      this.label3 = new System.Windows.Forms.Label();
      this.btnIntervalsApply = new System.Windows.Forms.Button();
      this.lvIntervals = new System.Windows.Forms.ListView();
      this.chLmin = new System.Windows.Forms.ColumnHeader();
      this.chLmax = new System.Windows.Forms.ColumnHeader();
      this.chID = new System.Windows.Forms.ColumnHeader();
      this.gbFileOpen = new System.Windows.Forms.GroupBox();
      this.lblOpenFileName = new System.Windows.Forms.Label();
      this.zgcTimeDepth = new ZedGraph.ZedGraphControl();
      this.btnRightScroll = new System.Windows.Forms.Button();
      this.btnOpenFile = new System.Windows.Forms.Button();
      this.cmIntervalsContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.removeIntervalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.gbGraph.SuspendLayout();
      this.gbIntervals.SuspendLayout();
      this.gbIntervalsList.SuspendLayout();
      this.gbFileOpen.SuspendLayout();
      this.cmIntervalsContextMenu.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbGraph
      // 
      this.gbGraph.Controls.Add(this.btnLeftScroll);
      this.gbGraph.Controls.Add(this.gbFileOpen);
      this.gbGraph.Controls.Add(this.zgcTimeDepth);
      this.gbGraph.Controls.Add(this.btnRightScroll);
      this.gbGraph.Controls.Add(this.gbIntervals);
      this.gbGraph.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gbGraph.Location = new System.Drawing.Point(0, 0);
      this.gbGraph.Name = "gbGraph";
      this.gbGraph.Size = new System.Drawing.Size(915, 404);
      this.gbGraph.TabIndex = 0;
      this.gbGraph.TabStop = false;
      this.gbGraph.Text = "Graph / Time intervals";
      // 
      // btnLeftScroll
      // 
      this.btnLeftScroll.Location = new System.Drawing.Point(3, 374);
      this.btnLeftScroll.Name = "btnLeftScroll";
      this.btnLeftScroll.Size = new System.Drawing.Size(19, 27);
      this.btnLeftScroll.TabIndex = 18;
      this.btnLeftScroll.TabStop = false;
      this.btnLeftScroll.Text = "<";
      this.btnLeftScroll.UseVisualStyleBackColor = true;
      this.btnLeftScroll.Click += new System.EventHandler(this.btnScrollLeft_Click);
      // 
      // gbIntervals
      // 
      this.gbIntervals.Controls.Add(this.lblBoundingIntervals);
      this.gbIntervals.Controls.Add(this.btnIntervalsDelete);
      this.gbIntervals.Controls.Add(this.gbIntervalsList);
      this.gbIntervals.Controls.Add(this.btnIntervalsApply);
      this.gbIntervals.Dock = System.Windows.Forms.DockStyle.Right;
      this.gbIntervals.Location = new System.Drawing.Point(656, 16);
      this.gbIntervals.Name = "gbIntervals";
      this.gbIntervals.Size = new System.Drawing.Size(256, 385);
      this.gbIntervals.TabIndex = 17;
      this.gbIntervals.TabStop = false;
      this.gbIntervals.Text = "Time markers parameters";
      // 
      // lblBoundingIntervals
      // 
      this.lblBoundingIntervals.Location = new System.Drawing.Point(3, 88);
      this.lblBoundingIntervals.Name = "lblBoundingIntervals";
      this.lblBoundingIntervals.Size = new System.Drawing.Size(248, 78);
      this.lblBoundingIntervals.TabIndex = 13;
      // 
      // btnIntervalsDelete
      // 
      this.btnIntervalsDelete.Location = new System.Drawing.Point(84, 14);
      this.btnIntervalsDelete.Name = "btnIntervalsDelete";
      this.btnIntervalsDelete.Size = new System.Drawing.Size(56, 40);
      this.btnIntervalsDelete.TabIndex = 13;
      this.btnIntervalsDelete.Text = "Delete selected";
      this.btnIntervalsDelete.Click += new System.EventHandler(this.btnIntervalsDelete_Click);
      // 
      // gbIntervalsList
      // 
      this.gbIntervalsList.Controls.Add(this.lvIntervals);
      this.gbIntervalsList.Controls.Add(this.label3);
      this.gbIntervalsList.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.gbIntervalsList.Location = new System.Drawing.Point(3, 168);
      this.gbIntervalsList.Name = "gbIntervalsList";
      this.gbIntervalsList.Size = new System.Drawing.Size(250, 214);
      this.gbIntervalsList.TabIndex = 12;
      this.gbIntervalsList.TabStop = false;
      this.gbIntervalsList.Text = "Intervals limits (m)";
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(3, 88);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(240, 76);
      this.label3.TabIndex = 11;
      // 
      // btnIntervalsApply
      // 
      this.btnIntervalsApply.Location = new System.Drawing.Point(12, 14);
      this.btnIntervalsApply.Name = "btnIntervalsApply";
      this.btnIntervalsApply.Size = new System.Drawing.Size(64, 40);
      this.btnIntervalsApply.TabIndex = 12;
      this.btnIntervalsApply.Text = "Apply to file";
      this.btnIntervalsApply.Click += new System.EventHandler(this.btnIntervalsApply_Click);
      // 
      // lvIntervals
      // 
      this.lvIntervals.Activation = System.Windows.Forms.ItemActivation.OneClick;
      this.lvIntervals.AllowColumnReorder = true;
      this.lvIntervals.CheckBoxes = true;
      this.lvIntervals.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chLmin,
            this.chLmax,
            this.chID});
      this.lvIntervals.ContextMenuStrip = this.cmIntervalsContextMenu;
      this.lvIntervals.Dock = System.Windows.Forms.DockStyle.Top;
      this.lvIntervals.FullRowSelect = true;
      this.lvIntervals.HideSelection = false;
      this.lvIntervals.Location = new System.Drawing.Point(7, 20);
      this.lvIntervals.Name = "lvIntervals";
      this.lvIntervals.Size = new System.Drawing.Size(242, 149);
      this.lvIntervals.TabIndex = 1;
      this.lvIntervals.UseCompatibleStateImageBehavior = false;
      this.lvIntervals.View = System.Windows.Forms.View.Details;
      // 
      // chLmin
      // 
      this.chLmin.Text = "min";
      this.chLmin.Width = 99;
      // 
      // chLmax
      // 
      this.chLmax.Text = "max";
      this.chLmax.Width = 101;
      // 
      // chID
      // 
      this.chID.Text = "ID";
      this.chID.Width = 0;
      // 
      // gbFileOpen
      // 
      this.gbFileOpen.Controls.Add(this.lblOpenFileName);
      this.gbFileOpen.Dock = System.Windows.Forms.DockStyle.Top;
      this.gbFileOpen.Location = new System.Drawing.Point(16, 16);
      this.gbFileOpen.Name = "gbFileOpen";
      this.gbFileOpen.Size = new System.Drawing.Size(896, 56);
      this.gbFileOpen.TabIndex = 15;
      this.gbFileOpen.TabStop = false;
      this.gbFileOpen.Text = "Open file";
      // 
      // lblOpenFileName
      // 
      this.lblOpenFileName.Location = new System.Drawing.Point(200, 16);
      this.lblOpenFileName.Name = "lblOpenFileName";
      this.lblOpenFileName.Size = new System.Drawing.Size(328, 40);
      this.lblOpenFileName.TabIndex = 3;
      this.lblOpenFileName.Text = "You Must Select file to change ths data!";
      // 
      // zgcTimeDepth
      // 
      this.zgcTimeDepth.Dock = System.Windows.Forms.DockStyle.Top;
      this.zgcTimeDepth.Location = new System.Drawing.Point(22, 77);
      this.zgcTimeDepth.Name = "zgcTimeDepth";
      this.zgcTimeDepth.ScrollGrace = 0;
      this.zgcTimeDepth.ScrollMaxX = 0;
      this.zgcTimeDepth.ScrollMaxY = 0;
      this.zgcTimeDepth.ScrollMaxY2 = 0;
      this.zgcTimeDepth.ScrollMinX = 0;
      this.zgcTimeDepth.ScrollMinY = 0;
      this.zgcTimeDepth.ScrollMinY2 = 0;
      this.zgcTimeDepth.Size = new System.Drawing.Size(624, 294);
      this.zgcTimeDepth.TabIndex = 4;
      // 
      // btnRightScroll
      // 
      this.btnRightScroll.Location = new System.Drawing.Point(885, 374);
      this.btnRightScroll.Name = "btnRightScroll";
      this.btnRightScroll.Size = new System.Drawing.Size(19, 27);
      this.btnRightScroll.TabIndex = 16;
      this.btnRightScroll.TabStop = false;
      this.btnRightScroll.Text = ">";
      this.btnRightScroll.UseVisualStyleBackColor = true;
      this.btnRightScroll.Click += new System.EventHandler(this.btnScrollRight_Click);
      // 
      // btnOpenFile
      // 
      this.btnOpenFile.Dock = System.Windows.Forms.DockStyle.Top;
      this.btnOpenFile.Location = new System.Drawing.Point(0, 0);
      this.btnOpenFile.Name = "btnOpenFile";
      this.btnOpenFile.Size = new System.Drawing.Size(915, 56);
      this.btnOpenFile.TabIndex = 16;
      this.btnOpenFile.TabStop = false;
      this.btnOpenFile.Text = "Open file";
      this.btnOpenFile.UseVisualStyleBackColor = true;
      this.btnOpenFile.Click += new System.EventHandler(this.tsFileOpen_Click);
      // 
      // cmIntervalsContextMenu
      // 
      this.cmIntervalsContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeIntervalToolStripMenuItem});
      this.cmIntervalsContextMenu.Name = "cmIntervalsContextMenu";
      this.cmIntervalsContextMenu.Size = new System.Drawing.Size(151, 26);
      // 
      // removeIntervalToolStripMenuItem
      // 
      this.removeIntervalToolStripMenuItem.Name = "removeIntervalToolStripMenuItem";
      this.removeIntervalToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
      this.removeIntervalToolStripMenuItem.Text = "Remove interval";
      this.removeIntervalToolStripMenuItem.ToolTipText = "keyboard shortcut <Del>";
      this.removeIntervalToolStripMenuItem.Click += new System.EventHandler(this.removeIntervalToolStripMenuItem_Click);
      // 
      // LasDepthTimeSelector
      // 
      this.Controls.Add(this.gbGraph);
      this.Controls.Add(this.btnOpenFile);
      this.Name = "LasDepthTimeSelector";
      this.Size = new System.Drawing.Size(915, 404);
      this.gbGraph.ResumeLayout(false);
      this.gbIntervals.ResumeLayout(false);
      this.gbIntervalsList.ResumeLayout(false);
      this.gbFileOpen.ResumeLayout(false);
      this.cmIntervalsContextMenu.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    private void btnScrollRight_Click(object sender, EventArgs e)
    {
    }

    private void UpdateZoomScale()
    {
    }

    private void btnScrollLeft_Click(object sender, EventArgs e)
    {
    }
    private void ResetZoomObject()
    {
      // Draws the depth over time and shows all of it.
      GraphPane pane = zgcTimeDepth.GraphPane;
      pane.CurveList.Clear();
      // Times keys (OA dates) go on X and depths on Y. Keys and Values of one Dictionary enumerate
      // in matching order, so each time stays paired with its depth.
      pane.AddCurve("Depth", Times.Keys.ToArray(), Times.Values.ToArray(), Color.Blue, SymbolType.None);
      // Turning auto scaling back on drops any earlier X range, so AxisChange fits the axis to the
      // new points and the first Apply covers the whole file.
      pane.XAxis.Scale.MinAuto = pane.XAxis.Scale.MaxAuto = true;
      zgcTimeDepth.AxisChange();
      zgcTimeDepth.Invalidate();
    }

    #endregion

    #region Intervals manipulating routines

    private void CreateIntervalsMarkes(string label)
    {
    }

    private void InvalidateLabels(Dictionary<double, double> times)
    {
      // One row per interval: begin and end depth, then its place in TimeIntervals.
      lvIntervals.Items.Clear();
      // The third, zero-width column gets Items.Count before the Add, which gives 0, 1, 2 in list
      // order. Tag holds the interval itself, so the delete handlers remove that exact object.
      foreach (LasDepthTimeInterval interval in TimeIntervals)
        lvIntervals.Items.Add(new ListViewItem(new[] { interval.BeginDepth.ToString("0.00"), interval.EndDepth.ToString("0.00"), lvIntervals.Items.Count.ToString() }) { Tag = interval });
    }
    private void btnIntervalsApply_Click(object sender, EventArgs e)
    {
      // The interval is the time span on view (all of it until the operator zooms), its ends
      // snapped to the nearest loaded times as the WPF selector's cursor is.
      if (Times == null || Times.Count == 0)
        return;
      Scale scale = zgcTimeDepth.GraphPane.XAxis.Scale;
      // This picks the key nearest the visible minimum. With keys 1.0, 1.5 and 2.0 and a minimum
      // of 1.2, the distances are 0.2, 0.3 and 0.8, so 1.0 is chosen. OrderBy is stable, so on a
      // tie the key that comes first in dictionary order wins.
      Helper.CursorTime = Times.Keys.OrderBy(k => Math.Abs(scale.Min - k)).First();
      Helper.SetBegin();
      // CursorTime is reassigned only after SetBegin, so the begin and the end are each taken from
      // their own cursor position.
      Helper.CursorTime = Times.Keys.OrderBy(k => Math.Abs(scale.Max - k)).First();
      Helper.SetEnd();
      TimeIntervals.Add(new LasDepthTimeInterval(Helper.BeginTime, Helper.EndTime, Times));
      // The label shows the helper's texts for the latest interval only, not for the whole list.
      lblBoundingIntervals.Text = Helper.BeginText + "\r\n" + Helper.EndText;
      InvalidateLabels(Times);
    }

    private void btnIntervalsDelete_Click(object sender, EventArgs e)
    {
      // CheckedItems are the rows whose checkboxes are ticked. The context menu below uses the
      // highlighted rows instead. The rows themselves are only rebuilt after the loop, so the
      // enumeration stays valid.
      foreach (ListViewItem item in lvIntervals.CheckedItems)
        TimeIntervals.Remove((LasDepthTimeInterval)item.Tag);
      InvalidateLabels(Times);
    }
    #endregion

    private void removeIntervalToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // SelectedItems are the highlighted rows, which FullRowSelect lets the operator pick by
      // clicking anywhere on a row.
      foreach (ListViewItem item in lvIntervals.SelectedItems)
        TimeIntervals.Remove((LasDepthTimeInterval)item.Tag);
      InvalidateLabels(Times);
    }

    private void lvIntervals_SelectedIndexChanged(object sender, EventArgs e)
    {
      
    }
  }
}
