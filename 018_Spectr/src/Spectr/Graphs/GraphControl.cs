using System.Drawing;
using System.Windows.Forms;
using ZedGraph;

namespace Spectr.Graphs
{
    /// <summary>
    /// Spectrum chart (MyZedGraph) with a control panel: the panel's button opens CurveSelectForm
    /// to choose the shown curves, the legend and the statistics.
    /// </summary>
    public class GraphControl : UserControl
    {
        private readonly MyZedGraph graph = new MyZedGraph { Dock = DockStyle.Fill };
        private readonly Panel controlPanel = new Panel { Dock = DockStyle.Top, Height = 24 };

        public GraphControl()
        {
            var curvesButton = new Button { Text = "Кривые...", Dock = DockStyle.Left, AutoSize = true };
            curvesButton.Click += (s, e) =>
            {
                var form = new CurveSelectForm(this) { StartPosition = FormStartPosition.Manual };
                form.Location = PointToScreen(new Point(0, controlPanel.Height));
                form.Show(FindForm());
            };
            controlPanel.Controls.Add(curvesButton);
            Controls.Add(graph);
            Controls.Add(controlPanel);
        }

        public MyZedGraph Graph => graph;

        /// <summary>
        /// Builds the curves from the data names; only the curves at the given indices are shown.
        /// </summary>
        public void SetCurves(string[] names, int[] visible)
        {
            graph.Init(names, visible);
            graph.AxisChange();
            graph.Invalidate();
        }

        /// <summary>
        /// Builds the curves from the data names, all shown.
        /// </summary>
        public void SetCurves(string[] names) => SetCurves(names, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Range(0, names.Length)));

        public CurveList CurveList
        {
            get { return graph.GraphPane.CurveList; }
            set { graph.GraphPane.CurveList = value; }
        }

        public Legend Legend => graph.GraphPane.Legend;

        public StatObj Statistics => graph.Statistic;

        public bool IsVertical
        {
            get { return ((MyGraphPane)graph.GraphPane).IsVertical; }
            set { ((MyGraphPane)graph.GraphPane).IsVertical = value; }
        }

        public bool XLabelsVisible
        {
            get { return graph.GraphPane.XAxis.Scale.IsVisible; }
            set { graph.GraphPane.XAxis.Scale.IsVisible = value; }
        }

        public bool YLabelsVisible
        {
            get { return graph.GraphPane.YAxis.Scale.IsVisible; }
            set { graph.GraphPane.YAxis.Scale.IsVisible = value; }
        }

        public bool ControlPanelVisible
        {
            get { return controlPanel.Visible; }
            set { controlPanel.Visible = value; }
        }

        /// <summary>
        /// Re-reads the data of the curves.
        /// </summary>
        public void RefreshCurves() => graph.RefreshData();

        public void Next() => graph.Next();
        public void Prev() => graph.Prev();
        public void First() => graph.First();
        public void Last() => graph.Last();
        public void Set(int idx) => graph.Set(idx);

        /// <summary>
        /// Moves the shown cursor v steps along X.
        /// </summary>
        public void ArrowLeft(int v)
        {
            graph.MyCursor.SetRel(-v);
            graph.Invalidate();
        }

        public void ArrowRight(int v)
        {
            graph.MyCursor.SetRel(v);
            graph.Invalidate();
        }

        public void AxisChange() => graph.AxisChange();

        public new void Invalidate()
        {
            graph.Invalidate();
            base.Invalidate();
        }
    }
}
