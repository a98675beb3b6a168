/*
 * Plots each calibration curve of a CurveClbCollection as raw points in a ZedGraph pane, together
 * with a 100-point sampled curve from the metr entry whose expression matches the given text, in
 * the same colour. Each curve gets one CurveItem in the checked list, linking both line items so
 * they are shown or hidden together. UpdateCurves redraws after curves are added and after every
 * check change.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;
using Brideno;

namespace Brideno.Registration
{
    public partial class ViewClbGrapthsDlg : Form
    {
        GraphPane Pane { get { return GraphControl.GraphPane; } }
        /// <summary>
        /// Samples e.Calculate across the source range widened as hi*1.1 and low/1.1; e.g. sources
        /// 10..100 give low≈9.09, hi=110, step≈1.009, so x runs from 9.09 to about 109.0, since i
        /// stops at 99 and hi itself is never sampled. Any exception returns null.
        /// </summary>
        LineItem SetGraphics(MetrConstsEntry e, Color col, string name)
        {
            try
            {
                var nPts = e.CurveConstants.Calibration.CalibrationInfo.Length;
                double hi = double.MinValue, low = double.MaxValue;
                var xs = from c in e.CurveConstants.Calibration.CalibrationInfo select c.SourseValue;
                // Without calibration points no curve is added and null is returned, so the list
                // item gets no fitted line.
                if (xs.Count() == 0) return null;
                hi = xs.Max();
                low = xs.Min();
                var maxPt = 100;
                double[] vx = new double[maxPt];
                double[] vy = new double[maxPt];
                hi *= 1.1;
                low /= 1.1;
                var step = (hi - low) / maxPt;
                for (var i = 0; i < maxPt; i++)
                {
                    vx[i] = low + i * step;
                    vy[i] = e.Calculate(vx[i]);
                }
                var s = Pane.AddCurve(name, vx, vy, col, SymbolType.None);
                // Hiding the label keeps the sampled curve out of the legend, leaving one entry
                // per curve.
                s.Label.IsVisible = false;
                s.Line.Width = 2;
                return s;
            }
            catch (Exception err)
            {
                string.Concat("Не удалось отобразить графики:\r\n", err.Message);
            }
            return null;
        }

        public ViewClbGrapthsDlg(CurveClbCollection clb, string metrExpr)
        {
            InitializeComponent();

            GraphControl.GraphPane.Title.IsVisible = false;
            GraphControl.GraphPane.XAxis.Title.Text = "Standard units".Loc("Условные единицы", null);
            GraphControl.GraphPane.YAxis.Title.Text = "Physical units".Loc("Физические значения", null);
            GraphControl.GraphPane.IsFontsScaled = false;
            var i = 0;
            foreach (var curve in clb.Collection)
            {
                var lo = new LineObj(1, 1, 10, 10);
                var x = new double[curve.CalibrationInfo.Length];
                var y = new double[curve.CalibrationInfo.Length];
                for (var j = 0; j < curve.CalibrationInfo.Length; j++)
                {
                    x[j] = curve.CalibrationInfo[j].SourseValue;
                    y[j] = curve.CalibrationInfo[j].PhisValue;
                }
                // The same colour is passed to SetGraphics, so the raw points and the fitted line
                // of a curve match.
                var color = ColorCollection.GetColor(i++);
                var s = GraphControl.GraphPane.AddCurve(curve.Name, x, y, color);
                LineItem metr = null;
                // The match ignores case; if several entries match, all are drawn but only the
                // last is kept in metr and toggled by the list.
                foreach (var ce in CalcMetrConsts.CalcConsts(curve.ToMetrTable(), false))
                    if (ce.Expression.ToLower() == metrExpr.ToLower())
                        metr = SetGraphics(ce, color, metrExpr+" для "+curve.Name);

                // Adding the item checked matches the visible state of both newly added curves.
                Curves_checkedListBox.Items.Add(new CurveItem(s, curve.Name) { MetrItem = metr }, true);
            }

            GraphControl.UpdateCurves();
        }

        private void Curves_checkedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the state changes, so GetItemChecked still returns the old
            // value for e.Index and NewValue must be used for that row.
            for (var i = 0; i < Curves_checkedListBox.Items.Count; i++)
            {
                var curve = Curves_checkedListBox.Items[i] as CurveItem;
                if (curve != null)
                {
                    var newValue = Curves_checkedListBox.GetItemChecked(i);
                    if (i == e.Index)
                        newValue = e.NewValue == CheckState.Checked;

                    curve.Item.IsVisible = newValue;
                    if (curve.MetrItem != null)
                        curve.MetrItem.IsVisible = newValue;
                }
            }
            GraphControl.UpdateCurves();
        }

        /// <summary>
        /// Pairs a raw-point curve with its optional fitted curve; ToString supplies the text shown
        /// in the list.
        /// </summary>
        private class CurveItem
        {
            public LineItem Item, MetrItem;
            public string Name;
            public CurveItem(LineItem item, string name)
            {
                Item = item;
                Name = name;
            }
            public override string ToString()
            {
                return Name;
            }
        }
    }
}
