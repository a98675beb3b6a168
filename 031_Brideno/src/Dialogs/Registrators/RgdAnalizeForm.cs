/*
 * Loads recorded intervals from files into a checked, grouped list, averages a chosen curve and
 * the speed over a depth range for each, and fits a line of count against speed for each of two
 * sets. Add picks files, GetRgdCurveName fixes the curve name, and AddInterval builds one item
 * whose Tag holds the per-index data and averages. UpdatePoints then rebuilds the set's plotted
 * points, fitted line and status text from the checked items. A change to a depth range, a
 * diameter or a check mark reruns the averages or the fit.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using System.Linq;
using Brideno.Registration;
using Brideno.Dialogs.Registration;
using Brideno.Controls;

namespace Brideno.Dialogs.Registrators
{
	public class RgdAnalizeForm : Form
	{
		/// <summary>
		/// While true, UpdatePoints(set) returns at once. AddIntervals sets it around its loop so
		/// the fit and plot are rebuilt once after all files, not for each added item.
		/// </summary>
		private bool Suspend = false;
		private IContainer components;
		private ListView listView1;
		private ColumnHeader Date_columnHeader;
		private ColumnHeader Time_columnHeader;
		private ColumnHeader Tool_columnHeader;
		private ColumnHeader Comm_columnHeader;
		private ColumnHeader Speed_columnHeader;
		private ColumnHeader Rgd_columnHeader;
		private Button Add_button;
		private ColumnHeader Dir_columnHeader;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem очиститьToolStripMenuItem;
		private ZedGraph.ZedGraphCursorControl zedGraphControl;
		private Label Status_label;
		private RgdSet MainSet = new RgdSet("Выше перфорации");
		private RgdSet ZumpfSet = new RgdSet("Зумпф");
		private ZedGraph.PointPairList SelectedIntervalPoints = new ZedGraph.PointPairList();

		/// <summary>
		/// Stored in each list item's Tag. Data and SpeedData are keyed by the session index, which
		/// CalcAvg checks against the set's depth range.
		/// </summary>
		private class ItemTagInfo
		{
			public string File { get; set; }
			public RgdSet Set { get; set; }
			public Dictionary<long, double> Data { get; set; }
			public Dictionary<long, double> SpeedData { get; set; }

			public double AvgRgd { get; set; }
			public double AvgSpeed { get; set; }

			public ZedGraph.PointPair GetPoint()
			{
				return new ZedGraph.PointPair(AvgSpeed, AvgRgd);
			}


			/// <summary>
			/// Averages only samples whose key lies in Set.Diapason. GetDataSet fills both
			/// dictionaries with the same keys, so with no sample in range both averages are 0 and
			/// a checked item plots at (0, 0).
			/// </summary>
			public void CalcAvg()
			{
				var stat = new Stat();
				var stat2 = new Stat();
				foreach (var v in Data.Keys)
					if (Set.Diapason.DepthInDiapason(v))
						stat.Add(Data[v]);
				foreach (var v in SpeedData.Keys)
					if (Set.Diapason.DepthInDiapason(v))
						stat2.Add(SpeedData[v]);

				if (stat.Count > 0)
					AvgRgd = stat.Average();
				else
					AvgRgd = 0;
				if (stat2.Count > 0)
					AvgSpeed = stat2.Average();
				else
					AvgSpeed = 0;
			}
		}

		/// <summary>
		/// Each set keeps its own depth range, points, fitted line, status text and Q. A list item
		/// belongs to a set through ItemTagInfo.Set.
		/// </summary>
		private class RgdSet
		{
			public RgdSet(string name)
			{
				Group = new ListViewGroup(name);
				Status = "--";
				Name = name;
			}

			public string Name { get; set; }
			public DepthDiapason Diapason { get; set; }
			/// <summary>
			/// These are the lists handed to the graph curves in the constructor. They are cleared
			/// and refilled in place, so the plot follows them after UpdateCurves.
			/// </summary>
			public ZedGraph.PointPairList Points = new ZedGraph.PointPairList();
			public ZedGraph.PointPairList CurvePoints = new ZedGraph.PointPairList();
			public ListViewGroup Group { get; set; }
			public string Status { get; set; }
			/// <summary>
			/// Stays 0 until a fit succeeds. UpdateStatus adds both sets' values into a sum.
			/// </summary>
			public double Q { get; set; }
		}

		public RgdAnalizeForm()
		{
			InitializeComponent();

			UIUtils.ApplyScaleToColumns(listView1);

			GP.XAxis.Title.Text = "Скорость, м/ч";
			GP.YAxis.Title.Text = "Счет";
			GP.Title.Text = "";

			// Curves are added in this order: main points, main line, second-set points,
			// second-set line, and last the selected-item marker.
			var pointsCurve = GP.AddCurve("", MainSet.Points, Color.Blue, ZedGraph.SymbolType.Diamond);
			pointsCurve.Symbol.Size = 12;
			pointsCurve.Symbol.Fill = new ZedGraph.Fill(Color.Blue);
			pointsCurve.Line.IsVisible = false;
			var approximateCurveMain = GP.AddCurve("", MainSet.CurvePoints, Color.Blue);

			var pointsCurve2 = GP.AddCurve("", ZumpfSet.Points, Color.Green, ZedGraph.SymbolType.Diamond);
			pointsCurve2.Symbol.Size = 12;
			pointsCurve2.Symbol.Fill = new ZedGraph.Fill(Color.Green);
			pointsCurve2.Line.IsVisible = false;
			var approximateCurveZ = GP.AddCurve("", ZumpfSet.CurvePoints, Color.Green);

			// Holds at most one point, the selected checked item, drawn as a larger red circle.
			var selectedIntervalPointsCurve = GP.AddCurve("", SelectedIntervalPoints, Color.Blue, ZedGraph.SymbolType.Circle);
			selectedIntervalPointsCurve.Symbol.Size = 16;
			selectedIntervalPointsCurve.Symbol.Fill = new ZedGraph.Fill(Color.Red);
			selectedIntervalPointsCurve.Line.IsVisible = false;

			listView1.Groups.Add(MainSet.Group);
			listView1.Groups.Add(ZumpfSet.Group);

			GP.XAxis.MinorGrid.IsVisible = true;
			GP.XAxis.MinorGrid.DashOn = 2000;
			GP.XAxis.MinorGrid.Color = Color.FromArgb(128, 180, 180, 180);
			GP.XAxis.MajorGrid.IsVisible = true;
			GP.XAxis.MajorGrid.DashOn = 2000;
			GP.XAxis.MajorGrid.Color = Color.FromArgb(128, 130, 130, 140);

			GP.YAxis.MajorGrid.IsVisible = true;
			GP.YAxis.MajorGrid.DashOn = 2000;
			GP.YAxis.MajorGrid.Color = Color.FromArgb(128, 130, 130, 150);
			GP.YAxis.MinorGrid.IsVisible = true;
			GP.YAxis.MinorGrid.DashOn = 2000;
			GP.YAxis.MinorGrid.Color = Color.FromArgb(128, 210, 210, 230);
		}

		private ZedGraph.GraphPane GP
		{
			get { return zedGraphControl.GraphPane; }
		}

		private void Add_button_Click(object sender, EventArgs e)
		{
			Add(MainSet);
		}

		private void AddZumf_button_Click(object sender, EventArgs e)
		{
			Add(ZumpfSet);
		}

		/// <summary>
		/// Cancelling the file dialog changes nothing. After loading, the range labels are redrawn,
		/// because the first file may have set a range.
		/// </summary>
		private void Add(RgdSet set)
		{
			var form = new OpenIntervalDlg();
			form.MultiSelect = true;
			if (form.ShowDialog() == DialogResult.OK)
			{
				var files = form.SelectedFiles;
				AddIntervals(files, set);
				DrawDepthDiap();
			}
		}

		/// <summary>
		/// A null name means the curve choice was cancelled, so nothing is loaded. The progress
		/// window is closed only if this call opened it.
		/// </summary>
		private void AddIntervals(string[] files, RgdSet set)
		{
			var curvename = GetRgdCurveName(files);
			if (curvename == null)
				return;
			RgdCurveName = curvename;
			bool progressStart = Progress.Show("Загрузка", false, false);
			try
			{
				Suspend = true;
				foreach (var file in files)
					AddInterval(file, set);
				Suspend = false;
				UpdatePoints();
			}
			finally
			{ 
				if (progressStart)
					Progress.Close();
			}
		}

		/// <summary>
		/// Reads only the first file, because the loop breaks after it. Its curve names are
		/// upper-cased and deduplicated, and the first one containing the substring shown is
		/// preselected.
		/// </summary>
		private string GetRgdCurveName(string[] files)
		{
			var curveNames = new List<string>();
			foreach (var file in files)
			{
				var record = new RecordInterval(file, true, false);
				var planshet = record.IntervalInfo.Planshet;
				foreach (var curve in planshet.LineCurves)
				{
					if (!curveNames.Contains(curve.Name.ToUpper()))
						curveNames.Add(curve.Name.ToUpper());
				}
				break;
			}
			var form = new OneItemSelectDlg(curveNames.ToArray());
			form.Text = "Выбор кривой РГД";
			foreach (var name in curveNames)
				if (name.Contains("РАСХ"))
				{
					form.SelectedItem = name;
					break;
				}

			if (form.ShowDialog() == DialogResult.OK)
				return form.SelectedItem.ToString();
			return null;
		}

		/// <summary>
		/// Uses the first curve whose upper-cased name contains RgdCurveName; if none matches, both
		/// dictionaries stay empty and the averages are 0. Indexes run from MinIndex up to, but not
		/// including, MaxIndex in steps of Step. Only indexes where that curve has data are kept,
		/// each with its speed.
		/// </summary>
		ItemTagInfo GetDataSet(RecordInterval interv, RgdSet set)
		{
			var info = new ItemTagInfo() { File = interv.IntervalInfo.FileName, Set=set };
			info.Data = new Dictionary<long, double>();
			info.SpeedData = new Dictionary<long, double>();

			var rgdCurve = "";
			foreach (var curve in interv.IntervalInfo.Planshet.LineCurves)
				if (curve.Name.ToUpper().Contains(RgdCurveName))
				{
					rgdCurve = curve.Name;
					break;
				}

			var session = interv.Session;
			if (rgdCurve.Length > 0)
				for (long i = session.MinIndex; i < session.MaxIndex; i += session.Step)
				{
					var data = session.GetData(i);
					if (data != null && data.CurvesData.ContainsKey(rgdCurve))
					{
						info.Data.Add(i, data.CurvesData[rgdCurve]);
						info.SpeedData.Add(i, data.Speed);
					}
				}
			info.CalcAvg();
			return info;
		}

		/// <summary>
		/// Skips a file already listed under the same set, though one file may appear once in each
		/// set. The first file added to a set with no range gives the set its range. The speed
		/// column shows the absolute average, while the plotted point keeps the signed value.
		/// </summary>
		private void AddInterval(string file, RgdSet set)
		{
			foreach (var item1 in listView1.Items.Cast<ListViewItem>())
			{
				var info1 = item1.Tag as ItemTagInfo;
				if (info1 != null)
					if (info1.File == file && info1.Set == set)
						return;
			}

			var intervalInfo = new RecordInterval(file, false, true);
			var rinfo = intervalInfo.IntervalInfo;
			if (set.Diapason == null)
				set.Diapason = rinfo.Diapason;
			var itemInfo = GetDataSet(intervalInfo, set);
			var item = new ListViewItem(rinfo.StartDateTime.ToShortDateString());
			item.Tag = itemInfo;
			item.Checked = true;
			item.Group = set.Group;
			item.SubItems.Add(rinfo.StartDateTime.ToLongTimeString());
			item.SubItems.Add(rinfo.DirectionStr);
			item.SubItems.Add(rinfo.DeviceName);
			item.SubItems.Add(rinfo.Well.Description);
			item.SubItems.Add(Math.Abs(itemInfo.AvgSpeed).ToString("0.0"));
			var rgd = itemInfo.AvgRgd.ToString("0.00");
			item.SubItems.Add(rgd);
			listView1.Items.Add(item);
			intervalInfo.Close();
		}

		private void UpdatePoints()
		{
			UpdatePoints(MainSet);
			UpdatePoints(ZumpfSet);
		}
		/// <summary>
		/// Rebuilds the set from checked items only. The points go to CalcMetrConsts as lines of "x
		/// y" text. A fit is used only with more than one point and exactly two constants, read as
		/// slope a and intercept b of y = a·x + b.
		/// </summary>
		private void UpdatePoints(RgdSet set)
		{
			if (Suspend)
				return;
			set.Status = "--";
			set.Q = 0;
			set.Points.Clear();
			set.CurvePoints.Clear();
			foreach (var info in listView1.Items.Cast<ListViewItem>().
				Where(i=>i.Checked && i.Tag!=null && ((ItemTagInfo)i.Tag).Set == set).Select(i=>(ItemTagInfo)i.Tag))
					set.Points.Add(info.GetPoint());
			if (set.Points.Count > 0)
			{
				var ps = set.Points.Cast<ZedGraph.PointPair>();
				var xmin = ps.Min(p => p.X); var xmax = ps.Max(p => p.X);
				var curveLocation = "";
				foreach (var p in ps)
					curveLocation += p.X.ToString() + " " + p.Y.ToString() + "\r\n";
				var consts = CalcMetrConsts.CalcConsts(curveLocation, false);
				if (set.Points.Count > 1 && consts.Count > 0 && consts[1].CurveConstants.Collection.Count == 2)
				{
					var p = consts[1].CurveConstants.Collection;
					var a = p[0].Value; var b = p[1].Value;
					// The fitted line is drawn only across the span of measured speeds, from xmin
					// to xmax.
					var ymin = a * xmin + b; var ymax = a * xmax + b;
					set.CurvePoints.Add(xmin, ymin);
					set.CurvePoints.Add(xmax, ymax);
					// S is the speed where the line crosses zero count. Q multiplies it by 24 and
					// the ring area between the two diameters, which are given in mm. Example: a =
					// 2, b = −10 gives S = 5. With 132 and 40 mm, 0.132² − 0.040² = 0.015824, so Q
					// = 5·24·π·0.015824/4 ≈ 1.49.
					var S = Math.Abs(-b / a);
					var diff = Math.Pow((double)KolDiam_numericUpDown.Value / 1000.0, 2) - Math.Pow((double)PribDiam_numericUpDown.Value / 1000.0, 2);
					var Q = S * 24 * Math.PI * diff / 4.0;
					set.Q = Q;
					set.Status = string.Format("A = {0:0.0000}; B = {1:0.0000}, Vпот = {2:0.00} м/ч;  Q = {3:0.00}", a, b, S, Q);
				}
			}
			UpdateStatus();
			zedGraphControl.UpdateCurves();
		}

		/// <summary>
		/// The second label is filled only once that set has a range. The sum of both Q values
		/// appears only when both sets have ranges.
		/// </summary>
		private void UpdateStatus()
		{
			Status_label.Text = MainSet.Name + ":\r\n" + MainSet.Status + "\r\n";
			if (ZumpfSet.Diapason != null)
			{
				ZumpfStatus_label.Text = ZumpfSet.Name + ":\r\n" + ZumpfSet.Status;
				if (MainSet.Diapason != null)
					ZumpfStatus_label.Text += "\r\nQвп + Qз = " + (MainSet.Q+ZumpfSet.Q).ToString("0.00");
			}
		}

		/// <summary>
		/// Removes the items of both sets but keeps the sets' depth ranges.
		/// </summary>
		private void очиститьToolStripMenuItem_Click(object sender, EventArgs e)
		{
			listView1.Items.Clear();
			UpdatePoints();
		}

		/// <summary>
		/// A change of check state updates both the highlight marker and the fit.
		/// </summary>
		private void listView1_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			UpdateSelectedItem();
			UpdatePoints();
		}

		/// <summary>
		/// The list allows a single selection. An unchecked or tagless selected item shows no
		/// marker.
		/// </summary>
		private void UpdateSelectedItem()
		{
			SelectedIntervalPoints.Clear();
			if (listView1.SelectedItems.Count > 0)
			{
				var item = listView1.SelectedItems[0];
				if (item.Checked && item.Tag != null)
				{
					var info = (ItemTagInfo)item.Tag;
					SelectedIntervalPoints.Add(new ZedGraph.PointPair(info.AvgSpeed, info.AvgRgd));
				}
			}
			zedGraphControl.UpdateCurves();
		}

		private void listView1_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateSelectedItem();
		}

		private void label2_Click(object sender, EventArgs e)
		{

		}

		private void KolDiam_numericUpDown_ValueChanged(object sender, EventArgs e)
		{
			UpdatePoints();
		}

		private void PribDiam_numericUpDown_ValueChanged(object sender, EventArgs e)
		{
			UpdatePoints();
		}

		/// <summary>
		/// Recomputes the averages with the set's current range. It writes speed to column 5 and
		/// count to column 6, both with two decimals.
		/// </summary>
		private void UpdateListViewItem(ListViewItem item)
		{
			var info = item.Tag as ItemTagInfo;
			if (info != null)
			{
				info.CalcAvg();
				item.SubItems[5].Text = info.AvgSpeed.ToString("0.00");
				item.SubItems[6].Text = info.AvgRgd.ToString("0.00");
			}
		}

		/// <summary>
		/// The dialog starts from the set's current range when one exists. On OK only this set's
		/// items are re-averaged and refit, and the cast expects every list item to carry an
		/// ItemTagInfo tag.
		/// </summary>
		private void SetDepth(RgdSet set)
		{
			var form = new DepthDiapasonDlg();
			form.HideStep();
			if (set.Diapason != null)
				form.Diapason = set.Diapason;
			if (form.ShowDialog() == DialogResult.OK)
			{
				set.Diapason = form.Diapason;
				DrawDepthDiap();
				foreach (var item in listView1.Items.Cast<ListViewItem>().Where(i=>((ItemTagInfo)i.Tag).Set == set))
					UpdateListViewItem(item);
				UpdatePoints(set);
			}
		}

		private void SetDepth_button_Click(object sender, EventArgs e)
		{
			SetDepth(MainSet);
		}

		private void SetDepthZumf_button_Click(object sender, EventArgs e)
		{
			SetDepth(ZumpfSet);
		}

		private void DrawDepthDiap()
		{
			if (MainSet.Diapason != null)
				DepthInterval_label.Text = "от " + MainSet.Diapason.UpM.ToString() + " м\r\nдо " + MainSet.Diapason.DownM.ToString() + " м";
			if (ZumpfSet.Diapason != null)
				ZumfDepthInterval_label.Text = "от " + ZumpfSet.Diapason.UpM.ToString() + " м\r\nдо " + ZumpfSet.Diapason.DownM.ToString() + " м";
		}

		/// <summary>
		/// Set from the curve chosen for each added batch and matched by substring in GetDataSet. A
		/// later batch's choice applies only to files added after it.
		/// </summary>
		private string RgdCurveName = "";

		/// <summary>
		/// Copies the same text as the status labels, without the Q sum line.
		/// </summary>
		private void копироватьВБуферToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var StatusText = MainSet.Name + ":\r\n" + MainSet.Status + "\r\n";
			if (ZumpfSet.Diapason != null)
				StatusText += ZumpfSet.Name + ":\r\n" + ZumpfSet.Status;
			Clipboard.SetText(StatusText);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RgdAnalizeForm));
            this.listView1 = new System.Windows.Forms.ListView();
            this.Date_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Time_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Dir_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Tool_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Comm_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Speed_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Rgd_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.очиститьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Add_button = new System.Windows.Forms.Button();
            this.zedGraphControl = new ZedGraph.ZedGraphCursorControl();
            this.Status_label = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.KolDiam_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.PribDiam_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SetDepth_button = new System.Windows.Forms.Button();
            this.DepthInterval_label = new System.Windows.Forms.Label();
            this.AddZumpf_button = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.SetDepthZumpf_button = new System.Windows.Forms.Button();
            this.ZumfDepthInterval_label = new System.Windows.Forms.Label();
            this.ZumpfStatus_label = new System.Windows.Forms.Label();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.копироватьВБуферToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.KolDiam_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PribDiam_numericUpDown)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Date_columnHeader,
            this.Time_columnHeader,
            this.Dir_columnHeader,
            this.Tool_columnHeader,
            this.Comm_columnHeader,
            this.Speed_columnHeader,
            this.Rgd_columnHeader});
            this.listView1.ContextMenuStrip = this.contextMenuStrip1;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.Location = new System.Drawing.Point(12, 12);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(714, 480);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView1_ItemChecked);
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // Date_columnHeader
            // 
            this.Date_columnHeader.Text = "Дата";
            this.Date_columnHeader.Width = 101;
            // 
            // Time_columnHeader
            // 
            this.Time_columnHeader.Text = "Время";
            this.Time_columnHeader.Width = 62;
            // 
            // Dir_columnHeader
            // 
            this.Dir_columnHeader.Text = "Направление";
            this.Dir_columnHeader.Width = 83;
            // 
            // Tool_columnHeader
            // 
            this.Tool_columnHeader.Text = "Прибор";
            this.Tool_columnHeader.Width = 65;
            // 
            // Comm_columnHeader
            // 
            this.Comm_columnHeader.Text = "Комментарий";
            this.Comm_columnHeader.Width = 153;
            // 
            // Speed_columnHeader
            // 
            this.Speed_columnHeader.Text = "Скорость, м/ч";
            this.Speed_columnHeader.Width = 88;
            // 
            // Rgd_columnHeader
            // 
            this.Rgd_columnHeader.Text = "Счет РГД, имп/мин";
            this.Rgd_columnHeader.Width = 115;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.очиститьToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(127, 26);
            // 
            // очиститьToolStripMenuItem
            // 
            this.очиститьToolStripMenuItem.Name = "очиститьToolStripMenuItem";
            this.очиститьToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.очиститьToolStripMenuItem.Text = "Очистить";
            this.очиститьToolStripMenuItem.Click += new System.EventHandler(this.очиститьToolStripMenuItem_Click);
            // 
            // Add_button
            // 
            this.Add_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Add_button.Location = new System.Drawing.Point(95, 76);
            this.Add_button.Name = "Add_button";
            this.Add_button.Size = new System.Drawing.Size(136, 23);
            this.Add_button.TabIndex = 1;
            this.Add_button.Text = "Добавить файлы";
            this.Add_button.UseVisualStyleBackColor = true;
            this.Add_button.Click += new System.EventHandler(this.Add_button_Click);
            // 
            // zedGraphControl
            // 
            this.zedGraphControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zedGraphControl.CurrentCursor = null;
            this.zedGraphControl.CursorEnabled = false;
            this.zedGraphControl.CursorModiferKeys = System.Windows.Forms.Keys.None;
            this.zedGraphControl.CursorRemoveOnDBClick = true;
            this.zedGraphControl.EditModifierKeys = System.Windows.Forms.Keys.None;
            this.zedGraphControl.IsEnableHWhellZoom = true;
            this.zedGraphControl.IsEnableVWhellZoom = true;
            this.zedGraphControl.Location = new System.Drawing.Point(732, 12);
            this.zedGraphControl.Name = "zedGraphControl";
            this.zedGraphControl.NextSelectionEveryTime = false;
            this.zedGraphControl.ScrollMaxX = 0;
            this.zedGraphControl.ScrollMaxY = 0;
            this.zedGraphControl.ScrollMaxY2 = 0;
            this.zedGraphControl.ScrollMinX = 0;
            this.zedGraphControl.ScrollMinY = 0;
            this.zedGraphControl.ScrollMinY2 = 0;
            this.zedGraphControl.SelectionIndex = -1;
            this.zedGraphControl.Size = new System.Drawing.Size(439, 480);
            this.zedGraphControl.TabIndex = 2;
            // 
            // Status_label
            // 
            this.Status_label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Status_label.AutoSize = true;
            this.Status_label.ContextMenuStrip = this.contextMenuStrip2;
            this.Status_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Status_label.ForeColor = System.Drawing.Color.Blue;
            this.Status_label.Location = new System.Drawing.Point(732, 503);
            this.Status_label.Name = "Status_label";
            this.Status_label.Size = new System.Drawing.Size(17, 15);
            this.Status_label.TabIndex = 3;
            this.Status_label.Text = "--";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Диаметр прибора, мм";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(182, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Внутренний диаметр колонны, мм";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panel1.Controls.Add(this.KolDiam_numericUpDown);
            this.panel1.Controls.Add(this.PribDiam_numericUpDown);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(507, 498);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(219, 80);
            this.panel1.TabIndex = 6;
            // 
            // KolDiam_numericUpDown
            // 
            this.KolDiam_numericUpDown.DecimalPlaces = 1;
            this.KolDiam_numericUpDown.Location = new System.Drawing.Point(6, 57);
            this.KolDiam_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.KolDiam_numericUpDown.Name = "KolDiam_numericUpDown";
            this.KolDiam_numericUpDown.Size = new System.Drawing.Size(76, 20);
            this.KolDiam_numericUpDown.TabIndex = 6;
            this.KolDiam_numericUpDown.Value = new decimal(new int[] {
            132,
            0,
            0,
            0});
            this.KolDiam_numericUpDown.ValueChanged += new System.EventHandler(this.KolDiam_numericUpDown_ValueChanged);
            // 
            // PribDiam_numericUpDown
            // 
            this.PribDiam_numericUpDown.DecimalPlaces = 1;
            this.PribDiam_numericUpDown.Location = new System.Drawing.Point(6, 16);
            this.PribDiam_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.PribDiam_numericUpDown.Name = "PribDiam_numericUpDown";
            this.PribDiam_numericUpDown.Size = new System.Drawing.Size(76, 20);
            this.PribDiam_numericUpDown.TabIndex = 6;
            this.PribDiam_numericUpDown.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
            this.PribDiam_numericUpDown.ValueChanged += new System.EventHandler(this.PribDiam_numericUpDown_ValueChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.SetDepth_button);
            this.groupBox1.Controls.Add(this.DepthInterval_label);
            this.groupBox1.Controls.Add(this.Add_button);
            this.groupBox1.Location = new System.Drawing.Point(12, 498);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(239, 105);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Выше перфорации";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(11, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Интервал глубин:";
            // 
            // SetDepth_button
            // 
            this.SetDepth_button.Location = new System.Drawing.Point(14, 76);
            this.SetDepth_button.Name = "SetDepth_button";
            this.SetDepth_button.Size = new System.Drawing.Size(75, 23);
            this.SetDepth_button.TabIndex = 1;
            this.SetDepth_button.Text = "Задать";
            this.SetDepth_button.UseVisualStyleBackColor = true;
            this.SetDepth_button.Click += new System.EventHandler(this.SetDepth_button_Click);
            // 
            // DepthInterval_label
            // 
            this.DepthInterval_label.AutoSize = true;
            this.DepthInterval_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.DepthInterval_label.Location = new System.Drawing.Point(11, 32);
            this.DepthInterval_label.Name = "DepthInterval_label";
            this.DepthInterval_label.Size = new System.Drawing.Size(15, 13);
            this.DepthInterval_label.TabIndex = 0;
            this.DepthInterval_label.Text = "--";
            // 
            // AddZumpf_button
            // 
            this.AddZumpf_button.Location = new System.Drawing.Point(95, 76);
            this.AddZumpf_button.Name = "AddZumpf_button";
            this.AddZumpf_button.Size = new System.Drawing.Size(136, 23);
            this.AddZumpf_button.TabIndex = 8;
            this.AddZumpf_button.Text = "Добавить файлы";
            this.AddZumpf_button.UseVisualStyleBackColor = true;
            this.AddZumpf_button.Click += new System.EventHandler(this.AddZumf_button_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox2.Controls.Add(this.AddZumpf_button);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.SetDepthZumpf_button);
            this.groupBox2.Controls.Add(this.ZumfDepthInterval_label);
            this.groupBox2.Location = new System.Drawing.Point(257, 498);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(241, 105);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Зумпф";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(11, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(96, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Интервал глубин:";
            // 
            // SetDepthZumpf_button
            // 
            this.SetDepthZumpf_button.Location = new System.Drawing.Point(14, 76);
            this.SetDepthZumpf_button.Name = "SetDepthZumpf_button";
            this.SetDepthZumpf_button.Size = new System.Drawing.Size(75, 23);
            this.SetDepthZumpf_button.TabIndex = 1;
            this.SetDepthZumpf_button.Text = "Задать";
            this.SetDepthZumpf_button.UseVisualStyleBackColor = true;
            this.SetDepthZumpf_button.Click += new System.EventHandler(this.SetDepthZumf_button_Click);
            // 
            // ZumfDepthInterval_label
            // 
            this.ZumfDepthInterval_label.AutoSize = true;
            this.ZumfDepthInterval_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ZumfDepthInterval_label.Location = new System.Drawing.Point(11, 32);
            this.ZumfDepthInterval_label.Name = "ZumfDepthInterval_label";
            this.ZumfDepthInterval_label.Size = new System.Drawing.Size(15, 13);
            this.ZumfDepthInterval_label.TabIndex = 0;
            this.ZumfDepthInterval_label.Text = "--";
            // 
            // ZumpfStatus_label
            // 
            this.ZumpfStatus_label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ZumpfStatus_label.AutoSize = true;
            this.ZumpfStatus_label.ContextMenuStrip = this.contextMenuStrip2;
            this.ZumpfStatus_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ZumpfStatus_label.ForeColor = System.Drawing.Color.Green;
            this.ZumpfStatus_label.Location = new System.Drawing.Point(732, 537);
            this.ZumpfStatus_label.Name = "ZumpfStatus_label";
            this.ZumpfStatus_label.Size = new System.Drawing.Size(17, 15);
            this.ZumpfStatus_label.TabIndex = 3;
            this.ZumpfStatus_label.Text = "--";
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.копироватьВБуферToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(187, 48);
            // 
            // копироватьВБуферToolStripMenuItem
            // 
            this.копироватьВБуферToolStripMenuItem.Name = "копироватьВБуферToolStripMenuItem";
            this.копироватьВБуферToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.копироватьВБуферToolStripMenuItem.Text = "Копировать в буфер";
            this.копироватьВБуферToolStripMenuItem.Click += new System.EventHandler(this.копироватьВБуферToolStripMenuItem_Click);
            // 
            // RgdAnalizeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1183, 615);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ZumpfStatus_label);
            this.Controls.Add(this.Status_label);
            this.Controls.Add(this.zedGraphControl);
            this.Controls.Add(this.listView1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RgdAnalizeForm";
            this.Text = "Анализ РГД";
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.KolDiam_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PribDiam_numericUpDown)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		private Label label1;
        private Label label2;
        private Panel panel1;
        /// <summary>
        /// Values are in mm (132 and 40 by default in the designer code) and are divided by 1000 in
        /// UpdatePoints. A change to either one refits both sets.
        /// </summary>
        private NumericUpDown KolDiam_numericUpDown;
        private NumericUpDown PribDiam_numericUpDown;
        private GroupBox groupBox1;
        private Button SetDepth_button;
        private Label DepthInterval_label;
        private Button AddZumpf_button;
        private Label label3;
        private GroupBox groupBox2;
        private Label label4;
        private Button SetDepthZumpf_button;
        private Label ZumfDepthInterval_label;
        private Label ZumpfStatus_label;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem копироватьВБуферToolStripMenuItem;
        #endregion
    }
}
