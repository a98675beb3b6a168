/*
 * A ZedGraph control for named series read from Model.Data, with legend double-click selection, a
 * click-placed cursor and wheel zoom limited to the Y axis. Init builds one hidden LineItem per
 * name and shows the curves listed in start. RefreshData later fills empty curves or re-reads
 * existing ones. GetCurve wraps each data object in a point-list adapter chosen by its runtime
 * type. Adapters that page through several records are kept in navigatorList, so Next, Prev,
 * First, Last and Set move them all together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;

namespace Spectr.Graphs
{
	public class MyZedGraph : ZedGraphControl
	{
		private MyGraphPane mgp;
		public MyZedGraph()
		{
			SelectedCurves = new List<CurveItem>();
			navigatorList = new List<IEnumPointList>();

			// mgp keeps a typed reference to the custom pane used throughout.
			GraphPane = mgp = new MyGraphPane(this);

			// Point editing and the context menu are off, drag zoom needs Control, and only
			// vertical zoom is enabled.
			EditButtons = MouseButtons.None;
			EditModifierKeys = Keys.None;

			IsShowContextMenu = false;

			IsShowCopyMessage = false;

			PanModifierKeys = Keys.None;
			ZoomModifierKeys = Keys.Control;

			IsEnableVZoom = true;
			IsEnableHZoom = false;

			this.MouseDoubleClick += MyZedGraph_MouseDoubleClick;
			this.MouseClick += MyZedGraph_MouseClick;
			this.ZoomEvent += MyZedGraph_ZoomEvent;

			mgp.Legend.IsVisible = true;
		}

		/// <summary>
		/// Curves toggled by double-clicking their legend entry.
		/// </summary>
		public List<CurveItem> SelectedCurves { get; }

		private void MyZedGraph_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			//calc the object point for testing hit
			PointF pt = e.Location;

			int legendIndex;
			// test it agains the legend
			if (mgp.Legend.FindPoint(pt, mgp, mgp.CalcScaleFactor(), out legendIndex))
			{
				CurveItem curve = mgp.CurveList[legendIndex];

				// Selection is shown by a label font spec with a red border; deselecting sets
				// FontSpec back to null.
				if (SelectedCurves.Contains(curve))
				{
					SelectedCurves.Remove(curve);
					curve.Label.FontSpec = null;
				}
				else
				{
					SelectedCurves.Add(curve);
					curve.Label.FontSpec = new FontSpec();
					curve.Label.FontSpec.Border = new Border(Color.Red, 1);
				}

			}
			Invalidate();
		}

		/// <summary>
		/// Hides rather than overrides the base method, so the cursor reset and statistics refresh
		/// only run when called through a MyZedGraph reference.
		/// </summary>
		public new void Invalidate()
		{
            MyCursor.SetRel(0);
            Statistic.Refresh();
			base.Invalidate();
		}
		private void MyZedGraph_ZoomEvent(ZedGraphControl sender, ZoomState oldState, ZoomState newState)
		{
			// The new Y range is recorded, then oldState.ApplyState restores every axis, which
			// undoes any X change. Y is then rewritten: with VertHold0 the old minimum and new
			// maximum are kept (old 0..100, wheel 10..90 gives 0..90), otherwise the new range is
			// kept.
			if (newState.Type == ZoomState.StateType.WheelZoom)
			{
				MyGraphPane mgp = GraphPane as MyGraphPane;
				double ymin = mgp.YAxis.Scale.Min;
				double ymax = mgp.YAxis.Scale.Max;
				oldState.ApplyState(mgp);
				double vymin = mgp.YAxis.Scale.Min;
				double vymax = mgp.YAxis.Scale.Max;
				if (VertHold0)
				{
					mgp.YAxis.Scale.Min = vymin;
					mgp.YAxis.Scale.Max = ymax;
				}
				else
				{
					mgp.YAxis.Scale.Min = ymin;
					mgp.YAxis.Scale.Max = ymax;
				}

				// The Y minimum is never left below zero after a wheel zoom.
				if (mgp.YAxis.Scale.Min < 0)
					mgp.YAxis.Scale.Min = 0;
			}
			// Rescales after every zoom type, not just wheel zoom.
			AxisChange();
			Invalidate();
		}
		private void MyZedGraph_MouseClick(object sender, MouseEventArgs e)
		{
			//calc the object point for testing hit
			PointF pt = e.Location;

			int legendIndex;
			// test it agains the legend
			if (mgp.Legend.FindPoint(pt, mgp, mgp.CalcScaleFactor(), out legendIndex))
			{
			}
			else
			{
				if (e.Button == MouseButtons.Left)
				{
					MyCursor.IsVisible = true;
					MyCursor.SetByMouse(e.Location);
					Invalidate();
				}
			}
		}

		public StatObj Statistic 
		{
			get { return mgp.MyGraphObjList.Stat; }
		} 

		public Cursor MyCursor
		{
			get { return mgp.MyGraphObjList.Cursor; }
		} 
		public int MyCursorIdx
		{
			get { return mgp.MyGraphObjList.CurCursor; }
			set { mgp.MyGraphObjList.CurCursor = value; }
		} 
		public void RefreshActiveCurves()
		{
			mgp.RefreshActiveCurves();
		}

		public List<CurveItem> ActiveCurves => mgp.ActiveCurves;

		public bool VertHold0
		{
			get;
			set;
		}

		public bool HorizHold0
		{
			get;
			set;
		}

		/// <summary>
		/// The type checks run in sequence and a later match overwrites an earlier one. The result
		/// is null when nothing matches. This is the only place navigatorList is appended to.
		/// </summary>
		private IPointList GetCurve(string name)
		{
			object o = Model.Data.GetData(name);
			object res = null;

			if (o is IPointList) res = o;
			if (o is double[]) res = new DoublePointList(name); 
			if (o is double[][]) res = new Double2DPointList(name);
			if (o is CO73.Model.CurveData) res = new CurvePointList(name);
			if (o is CO73.Model.VCurveData) res = new VCurvePointList(name);
			if(o is CO73.Model.SpecData[]) res = new SpecPointDataList(name);
			if (res is IEnumPointList) navigatorList.Add(res as IEnumPointList);
			return res as IPointList;
		}

		private Color GetColor(int idx)
		{
			// The palette wraps: index 12 gives 12 % 10 = 2, Blue.
			Color[] Colors =
				new Color[] { Color.DarkGray, Color.Red, Color.Blue, Color.Green, Color.Black, Color.DarkRed, Color.DarkBlue, Color.DarkGreen, Color.Purple, Color.Orange };
			int cnt = Colors.Length;
			idx = idx % cnt;
			return Colors[idx];
		}

		public void RefreshData()
		{
			int nsel = mgp.CurveList.Count;
			for (int i = 0; i < nsel; i++)
			{
				if (mgp.CurveList[i].Points == null || mgp.CurveList[i].Points.Count == 0)
				{
					// InitDatas[i] must line up with CurveList[i], as Init sets it up.
					IPointList ipl = GetCurve(InitDatas[i]);
					if (ipl != null)
						mgp.CurveList[i].Points = ipl;
					// A newly created spectrum list takes the current X mode.
					if (ipl is SpecPointDataList)
					{
						(ipl as SpecPointDataList).SetX(_x_idx);
					}
				}
				else
				{
					// Curves that already hold points just re-read their data by name.
					if (mgp.CurveList[i].Points is IEnumPointList)
						(mgp.CurveList[i].Points as IEnumPointList).Refresh();
				}
			}
		}

		List<IEnumPointList> navigatorList;
		public void Next()
		{
			foreach (var ipl in navigatorList)
			{
				ipl.Next();
			}
		}

		public void Prev()
		{
			foreach (var ipl in navigatorList)
			{
				ipl.Prev();
			}
		}

		public void First()
		{
			foreach (var ipl in navigatorList)
			{
				ipl.First();
			}
		}

		public void Last()
		{
			foreach (var ipl in navigatorList)
			{
				ipl.Last();
			}
		}

		public void Set(int idx)
		{
			foreach (var ipl in navigatorList)
			{
				ipl.Set(idx);
			}
		}

		string[] InitDatas;
		int _x_idx;
		/// <summary>
		/// Datas holds the data names; start holds CurveList indexes of the curves to show at
		/// first.
		/// </summary>
		public void Init(string[] Datas, int[] start)
		{
			SelectedCurves.Clear();
			mgp.CurveList = new CurveList();
			InitDatas = Datas;
			mgp.Title.IsVisible = false;
			mgp.XAxis.Title.IsVisible = false;
			mgp.YAxis.Title.IsVisible = false;

			mgp.Legend.Position = LegendPos.InsideTopRight;

			for (int i = 0; i < Datas.Length; i++)
			{
				// The cast needs each name to resolve to SpecData[] or to nothing; any other
				// adapter type throws InvalidCastException.
				SpecPointDataList ipl = (SpecPointDataList)GetCurve(Datas[i]);
				Color color = GetColor(i);
				string legendName = Datas[i];
				LineItem li = new LineItem(legendName, ipl, color, SymbolType.None);
				mgp.CurveList.Add(li);
				mgp.CurveList[i].Label.IsVisible = mgp.CurveList[i].IsVisible = false;
				(mgp.CurveList[i] as LineItem).Line.Width = 2f;
				(mgp.CurveList[i] as LineItem).Symbol.Type = SymbolType.None;
			}
			mgp.XAxis.Scale.MajorStepAuto = true;
			mgp.XAxis.Scale.MaxGrace = 0.0;

			mgp.XAxis.MajorGrid.IsVisible = true;
			mgp.YAxis.MajorGrid.IsVisible = true;
			mgp.YAxis.Scale.MagAuto = false;
			// Each start value must be a valid CurveList index.
			foreach (var s in start)
			{
				mgp.CurveList[s].Label.IsVisible = mgp.CurveList[s].IsVisible = true;
			}
			// Reapplies the stored X mode so it survives a reinit.
			mgp.SetX(_x_idx);
		}
		public void SetX(int idx)
		{
			// Stored so curves created later in RefreshData use the same X mode.
			_x_idx = idx;
			mgp.SetX(idx);
		}
	}

	/// <summary>
	/// Exposes a double[] as points with X = index and Y = value. The navigation methods do
	/// nothing.
	/// </summary>
	public class DoublePointList : IPointList, ICloneable, IEnumPointList
	{
		public string Name { get; set; }
		private double[] _data;

		public DoublePointList(string name)
		{
			Name = name;
			Refresh();
		}

		public PointPair this[int index]
		{
			get 
			{
				if (_data == null) return new PointPair(0, 0);
				// Indexes past the end clamp: length 5, index 7 gives (4, data[4]).
				if (index >= _data.Length) index = _data.Length - 1;
				return new PointPair(index, _data[index]); 
			}
		}

		public int Count => _data.Length;

		public object Clone()
		{
			return new DoublePointList(Name);
		}

		public void First()
		{
		}

		public object GetRawData()
		{
			return _data;
		}

		public void Last()
		{
		}

		public void Next()
		{
		}

		public void Prev()
		{
		}

		public void Refresh()
		{
			_data = (double[])Model.Data.GetData(Name);
		}

		public void Set(int idx)
		{
		}
	}

	/// <summary>
	/// Shows one row of a jagged array at a time, chosen by _idx; navigation moves between rows and
	/// stops at the bounds.
	/// </summary>
	public class Double2DPointList : IPointList, ICloneable, IEnumPointList
	{
		public string Name { get; set; }
		private double[][] _data;
		private int _idx;
		public void Refresh()
		{
			_data = (double[][])Model.Data.GetData(Name);
		}
		public Double2DPointList(string name)
		{
			Name = name;
			Refresh();
			First();
		}

		public PointPair this[int index]
		{
			get
			{
				if (_data == null) return new PointPair(0, 0);
				// The getter clamps _idx itself in case a Refresh shortened the data.
				if (_idx >= _data.Length) _idx = _data.Length - 1;
				if (index >= _data[_idx].Length) index = _data[_idx].Length - 1;
				return new PointPair(index, _data[_idx][index]);
			}
		}

		public int Count
		{
			get
			{
				if (_data == null) return 0;
				if (_idx >= _data.Length) _idx = _data.Length - 1;
				return _data[_idx].Length;
			}
		}

		public object Clone()
		{
			return new Double2DPointList(Name);
		}

		public void First()
		{
			_idx = 0;
		}

		public void Last()
		{
			if (_data != null) _idx = (_data.GetUpperBound(0));
		}

		public void Next()
		{
			if (_data != null && _idx < _data.GetUpperBound(0)) _idx++;
		}

		public void Prev()
		{
			if (_idx > 0) _idx--;
		}

		public void Set(int idx)
		{
			// Out-of-range row indexes are ignored and _idx stays unchanged.
			if (_data != null && idx <= _data.GetUpperBound(0) && idx >= 0) _idx = idx;
		}
		public object GetRawData()
		{
			return _data;
		}
	}

	/// <summary>
	/// Pages through a SpecData array like Double2DPointList. X is the channel index when _x_idx is
	/// 0, otherwise the current record's CToE of that index.
	/// </summary>
	public class SpecPointDataList : IPointList, ICloneable, IEnumPointList
	{
		public string Name { get; set; }
		private Spectr.CO73.Model.SpecData[] _data;
		private int _idx;
		public int _x_idx = 0;
		public SpecPointDataList(string name)
		{
			Name = name;
			Refresh();
			First();
		}

		public PointPair this[int index]
		{
			get
			{
				if (_data == null) return new PointPair(0, 0);
				if (_idx >= _data.Length) _idx = _data.Length - 1;
				return new PointPair(_x_idx==0 ?index : _data[_idx].CToE(index), _data[_idx][index]);
			}
		}

		public int Count
		{
			get
			{
				if (_data == null) return 0;
				if (_idx >= _data.Length) _idx = _data.Length - 1;
				return _data[_idx].Length;
			}
		}

		public object Clone()
		{
			return new SpecPointDataList(Name);
		}

		public void First()
		{
			_idx = 0;
		}

		public void Last()
		{
			if(_data != null) _idx = (_data.GetUpperBound(0));
		}

		public void Next()
		{
			if (_data != null && _idx < _data.GetUpperBound(0)) _idx++;
		}

		public void Prev()
		{
			if (_idx > 0) _idx--;
		}

		public void Set(int idx)
		{
			if (_data != null && idx <= _data.GetUpperBound(0) && idx >= 0) _idx = idx;
		}
		public void SetX(int idx)
		{
			_x_idx = idx;
		}
		public void Refresh()
		{
			_data = (Spectr.CO73.Model.SpecData[])Model.Data.GetData(Name);
		}

		public object GetRawData()
		{
			return _data;
		}
	}

	/// <summary>
	/// Pairs DepthData[i] as X with Data[i] as Y. The navigation methods do nothing, and the
	/// constructor overwrites the default Name.
	/// </summary>
	public class CurvePointList : IPointList, ICloneable, IEnumPointList
	{
		public string Name { get; set; } = "Кривая";
		private Spectr.CO73.Model.CurveData _data;
		public CurvePointList(string name)
		{
			Name = name;
			Refresh();
			First();
		}

		public virtual PointPair this[int index]
		{
			get
			{
				// Indexes clamp at both ends: Count 10, index 12 gives 9, and -3 gives 0.
				if (index < 0) index = 0;
				if (index >= Count) index = Count - 1;
				return new PointPair(_data.DepthData[index], _data.Data[index]);
			}
		}

		public int Count => _data.Length;

		public object Clone()
		{
			return new CurvePointList(Name);
		}

		public void Set(int idx)
		{
		}

		public void Next()
		{
		}

		public void Prev()
		{
		}

		public void First()
		{
		}

		public void Last()
		{
		}

		public object GetRawData()
		{
			return _data;
		}

		public void Refresh()
		{
			_data = (CO73.Model.CurveData)Model.Data.GetData(Name);
		}
	}

	/// <summary>
	/// Swaps X and Y so depth is plotted vertically.
	/// </summary>
	public class VCurvePointList : CurvePointList
	{
		public VCurvePointList(string name) : base(name)
		{
		}

		public override PointPair this[int index]
		{
			get
			{
				// The base getter builds a new PointPair, so swapping its fields leaves the data
				// untouched.
				PointPair pp = base[index];
				double x = pp.X;
				pp.X = pp.Y;
				pp.Y = x;
				return pp;
			}
		}
	}
}
