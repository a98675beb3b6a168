/*
 * Extends GraphPane so that, after the normal pane drawing, the combined cursor and statistics
 * object list is painted too. It also keeps helpers for visible curves and for spectrum point
 * lists.
 */
using System.Collections.Generic;
using ZedGraph;

namespace Spectr.Graphs
{
    public class MyGraphPane : GraphPane
    {
        MyZedGraph zg1;
        public MyGraphObjList MyGraphObjList;
        private List<CurveItem> actCurves = new List<CurveItem>();

        public MyGraphPane(MyZedGraph zg) : base()
        {
            zg1 = zg;
            MyGraphObjList = new MyGraphObjList(zg, this);
        }

        public override void Draw(System.Drawing.Graphics g)
        {
            base.Draw(g);
            // The combined object list is drawn after the whole pane, with the pane's current
            // scale factor.
            this.MyGraphObjList.Draw(g, this, this.CalcScaleFactor(), ZOrder.H_BehindAll);
        }

        public List<CurveItem> ActiveCurves
        {
            get { return actCurves; }
        }

        public bool IsVertical { get; internal set; }

        public void RefreshActiveCurves()
        {
            // ActiveCurves is a snapshot that changes only when this method runs.
            actCurves.Clear();
            foreach (var c in CurveList)
                if (c.IsVisible) actCurves.Add(c);
        }

        internal void SetX(int idx)
        {
            foreach (var c in CurveList)
            {
                // Only curves backed by SpecPointDataList receive the index; other curves are left
                // unchanged.
                if (c.Points is SpecPointDataList)
                    (c.Points as SpecPointDataList).SetX(idx);
            }
        }
    }
}
