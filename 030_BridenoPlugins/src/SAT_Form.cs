/*
 * Draws two short-valued data series and a reference circle as closed polar curves on a ZedGraph
 * pane, with element i of each array placed at angle 2πi/PointCount and its value used as the
 * radius. SetData is the entry point: it clamps A, may derive the reference and ratio from the
 * data, and rebuilds all three point lists through FillDataFromShortArray and AddPointFromValue.
 * It then stretches one axis so the plot keeps equal units on screen. The numeric boxes can only
 * be edited in manual mode, and the form refuses to close until RealClose is called.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;

namespace Brideno.Plugins
{
    public partial class SAT_Form : Form
    {
        /// <summary>
        /// Number of angular steps per revolution. Every array passed to SetData must hold at least
        /// this many elements, and it must be nonzero because the angle calculation divides by it.
        /// </summary>
        public int PointCount { get; set; }
        PointPairList listA, listT, listReference;
        LineItem lineA, lineT, lineReference;

        /// <summary>
        /// Only RealClose sets this. While it is false, FormClosing cancels every close request, so
        /// the window stays open.
        /// </summary>
        bool realClose = false;
        public SAT_Form(int pointCount)
        {
            InitializeComponent();
            ZedGraphControl.GraphPane.XAxis.Title.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(34382);
            ZedGraphControl.GraphPane.YAxis.Title.Text = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(34382);
            ZedGraphControl.GraphPane.Title.IsVisible = false;
            ZedGraphControl.GraphPane.IsFontsScaled = false;
            PointCount = pointCount;

            #region A, T
            listA = new PointPairList();
            lineA = ZedGraphControl.GraphPane.AddCurve(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(142648), listA, System.Drawing.Color.Brown, SymbolType.Default);
            lineA.Line.Width = 2;
            listT = new PointPairList();
            lineT = ZedGraphControl.GraphPane.AddCurve(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(47642), listT, System.Drawing.Color.Blue, SymbolType.Default);
            lineT.Line.Width = 2;
            #endregion
            #region Reference
            listReference = new PointPairList();
            lineReference = ZedGraphControl.GraphPane.AddCurve(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(24650), listReference, System.Drawing.Color.Red, SymbolType.Default);
            lineReference.Line.Width = 2;
            lineReference.Label.IsVisible = false;
            #endregion

            // 원점에 해당하는 좌표값 x, y 선 추가
            LineObj zeroLineX = new LineObj(-10000, 0, 10000, 0);
            LineObj zeroLineY = new LineObj(0, -10000, 0, 10000);
            zeroLineY.Line.Color = System.Drawing.Color.Black;
            zeroLineX.Line.Color = System.Drawing.Color.Black;
            // Clipping keeps the ±10000 origin lines inside the plot area; 10000 is also the
            // maximum of both numeric boxes.
            zeroLineY.IsClippedToChartRect = true;
            zeroLineX.IsClippedToChartRect = true;
            zeroLineY.Line.Width = 2;
            zeroLineX.Line.Width = 2;
            ZedGraphControl.GraphPane.GraphObjList.Add(zeroLineX);
            ZedGraphControl.GraphPane.GraphObjList.Add(zeroLineY);

            ZedGraphControl.GraphPane.XAxis.IsAxisSegmentVisible = true;
            ZedGraphControl.GraphPane.XAxis.MajorGrid.PenWidth = 2f;
            ZedGraphControl.GraphPane.XAxis.MinorGrid.IsVisible = true;
            ZedGraphControl.GraphPane.XAxis.MinorGrid.DashOn = 2000f;
            ZedGraphControl.GraphPane.XAxis.MinorGrid.Color = System.Drawing.Color.FromArgb(128, 180, 180, 180);
            ZedGraphControl.GraphPane.XAxis.MajorGrid.IsVisible = true;
            ZedGraphControl.GraphPane.XAxis.MajorGrid.DashOn = 2000f;
            ZedGraphControl.GraphPane.XAxis.MajorGrid.Color = System.Drawing.Color.FromArgb(128, 130, 130, 130);
            ZedGraphControl.GraphPane.YAxis.MajorGrid.IsVisible = true;
            ZedGraphControl.GraphPane.YAxis.MajorGrid.DashOn = 2000f;
            ZedGraphControl.GraphPane.YAxis.MajorGrid.Color = System.Drawing.Color.FromArgb(128, 130, 130, 130);
            ZedGraphControl.GraphPane.YAxis.MinorGrid.IsVisible = true;
            ZedGraphControl.GraphPane.YAxis.MinorGrid.DashOn = 2000f;
            ZedGraphControl.GraphPane.YAxis.MinorGrid.Color = System.Drawing.Color.FromArgb(128, 210, 210, 230);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Setting the flag before calling Close lets SAT_Form_FormClosing allow this one close.
        /// </summary>
        public void RealClose() { realClose = true; this.Close();
        }
        private void numValue_ValueChanged(object sender, System.EventArgs e)
        {
            // Builds PointCount ones and scales them by the reference value, which gives a circle
            // of that radius. For example, a reference of 200 puts every point 200 from the
            // origin. Only the reference curve is redrawn here, whichever box changed.
            short[] arr = new short[PointCount];
            FillDataFromShortArray(arr.Select(x => (short)1).ToArray(), listReference, (double)numReference.Value);
            ZedGraphControl.UpdateCurves();
        }
        private void SAT_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = !realClose;
        }

        private void UpdateFromData(short[] A, short[] T)
        {
            // The reference becomes the mean of the nonzero T values, and this step is skipped
            // when no T value is positive. For example, T = {0,100,200,0} gives 150.
            if (T.Max() > 0)
                UIUtils.SetValue(numReference, T.Where(x => x != 0).Select(x => (decimal)x).Average());
            decimal averageT = T.Select(x => (decimal)x).Average();
            // A zero mean of T returns here, which leaves numRatio unchanged and avoids dividing
            // by zero.
            if (averageT == 0)
                return;
            // The ratio is the mean of A over the mean of all T samples, times 0.8. With the T
            // above (mean 75) and a mean A of 60, the ratio is 60/75*0.8 = 0.64.
            decimal ratio = A.Select(x => (decimal)x).Average() / averageT * 0.8m;
            UIUtils.SetValue(numRatio, ratio);
        }

        public void SetData(short[] A, short[] T)
        {
            // Negative A samples are clamped to 0, so a negative radius never plots on the
            // opposite side of the origin.
            A = A.Select(x => x < 0 ? (short)0 : x).ToArray();
            if (!chkManual.Checked)
                UpdateFromData(A, T);
            // A is divided by the ratio. With a ratio of 0.64, a sample of 64 plots at radius 100,
            // on the same scale as T.
            FillDataFromShortArray(A, listA, 1 / (double)numRatio.Value);
            FillDataFromShortArray(T, listT, 1);
            FillDataFromShortArray(T.Select(x => (short)numReference.Value).ToArray(), listReference, 1);
            ZedGraphControl.UpdateCurves();
            // Skips the aspect correction when the control has zero height, because the
            // width/height division below would be undefined.
            if (ZedGraphControl.Height == 0)
                return;
            // Both axes share the Y minimum, and the axis along the longer side of the control
            // gets the wider range. For a 600x400 control, div is 1.5, so with Y from -100 to 100,
            // X runs from -100 to 200.
            var div = (double)ZedGraphControl.Width / (double)ZedGraphControl.Height;
            var p = ZedGraphControl.GraphPane;
            p.XAxis.Scale.Min = p.YAxis.Scale.Min;
            if (div >= 1)
                p.XAxis.Scale.Max = p.XAxis.Scale.Min + (p.YAxis.Scale.Max - p.YAxis.Scale.Min) * div;
            else
                p.YAxis.Scale.Max = p.YAxis.Scale.Min + (p.XAxis.Scale.Max - p.XAxis.Scale.Min) / div;
        }
        PointPairList FillDataFromShortArray(short[] pA, PointPairList list, double div)
        {
            list.Clear();
            // Reads pA[0..PointCount-1], so an array shorter than PointCount throws. Point 0 is
            // then appended again to close the loop.
            for (int i = 0; i < PointCount; i++)
                AddPointFromValue(i, pA[i] * div, list, div);
            AddPointFromValue(0, pA[0] * div, list, div);
            return list;
        }
        void AddPointFromValue(int i, double value, PointPairList list, double div)
        {
            // The angle is 2πi/PointCount. With PointCount 4, i=1 and a value of 5 give the point
            // (0, 5), up to rounding.
            double angle = Math.PI / PointCount * i * 2;
            double x = value * Math.Cos(angle);
            double y = value * Math.Sin(angle);
            list.Add(x, y);
        }
        private void chkManual_CheckedChanged(object sender, System.EventArgs e)
        {
            // Manual mode unlocks both boxes. When it is off, SetData overwrites them with values
            // derived from the data.
            numReference.Enabled = numRatio.Enabled = chkManual.Checked;
        }
    }
}
