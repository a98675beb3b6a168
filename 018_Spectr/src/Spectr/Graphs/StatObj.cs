/*
 * Draws statistics boxes in the upper right corner of the chart, below the legend height. An
 * integral box shows the sum of Y over every point of each visible curve. A resolution box, placed
 * to the left of the integral box, shows the peak resolution near the main cursor position.
 * Assigning IsVisible, ShowRes or ShowSum calls Refresh, which clears the objects and redraws
 * them. Resolution data comes from GlobalMath.GetRes, and its sample indices are converted to X
 * values here. For selected curves, markers on the peak and its half-height points are added. The
 * private GetRes and GetResolution hold a peak-search routine that works on the same point lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using Spectr.Base;

namespace Spectr.Graphs
{
    public class StatObj : GraphObjList
    {
        MyZedGraph zg;
        MyGraphPane gp;
        /// <summary>
        /// Master switch; when false, Refresh leaves the list empty and the indexers and Count
        /// report it as empty.
        /// </summary>
        private bool isVisible = false;
        private bool resShow = false;
        private bool sumShow = false;

        public StatObj(MyZedGraph zedGraph, MyGraphPane graphPane, bool visible = true)
        {
            zg = zedGraph;
            gp = graphPane;
            IsVisible = visible;
        }

        private enum TextJust { Center, Left, Right };

        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; Refresh(); }
        }

        public bool ShowRes
        {
            get { return resShow; }
            set { resShow = value; Refresh(); }
        }

        public bool ShowSum
        {
            get { return sumShow; }
            set { sumShow = value; Refresh(); }
        }

        /// <summary>
        /// Every redraw starts from an empty list, so both boxes and all markers are rebuilt from
        /// the current axes, curves and cursor.
        /// </summary>
        public void Refresh()
        {
            Clear();
            if (IsVisible) drawStat(12);
        }

        private double AdjustX(double x)
        {
            if (x < gp.XAxis.Scale.Min)
                x = gp.XAxis.Scale.Min;

            if (x > gp.XAxis.Scale.Max)
                x = gp.XAxis.Scale.Max;

            return x;
        }


        /// <summary>
        /// Converts y pixels into Y data units from two reverse transforms. The second out is the Y
        /// value, and the difference is positive because screen Y grows downward.
        /// </summary>
        private double getScaledY(double y)
        {
            gp.ReverseTransform(new PointF(0, 0), out double yMax0, out double yMin0);
            gp.ReverseTransform(new PointF(0, (float)y), out double yMax, out double yMin);
            return yMin0 - yMin;
        }

        /// <summary>
        /// Same label builder as the cursor's, but it also returns the measured width in X data
        /// units so the boxes can be sized around their text.
        /// </summary>
        private TextObj makeText(double x, double y, TextJust tj, string s, Color color, float ts, out float height, out float width)
        {
            TextObj t = new TextObj(s, x, y);
            t.FontSpec.Border.IsVisible = false;
            t.FontSpec.FontColor = color;
            t.FontSpec.IsBold = true;
            t.FontSpec.Size = ts;
            t.FontSpec.Fill.IsVisible = false;
            SizeF sz;
            using (Graphics g = zg.CreateGraphics())
                sz = t.FontSpec.BoundingBox(g, s, gp.CalcScaleFactor());
            gp.ReverseTransform(sz.ToPointF(), out double x1, out double y1);
            gp.ReverseTransform(new PointF(0, 0), out double x0, out double y0);
            sz.Width = (float)(x1 - x0);
            sz.Height = (float)(y0 - y1);
            height = sz.Height;
            width = sz.Width;
            if (tj == TextJust.Center) return t;
            if (tj == TextJust.Right)
            {
                t.Location.X -= sz.Width / 2;
                t.Location.Y -= sz.Height / 2;
            }
            else
            {
                t.Location.X += sz.Width / 2 + 1;
                t.Location.Y -= sz.Height / 2;
            }

            return t;
        }

        /// <summary>
        /// Scales the value by 1000 while it exceeds 1000, up to four times, and appends K, M, G or
        /// T. For example, 2,500,000 becomes 2500 K and then 2.50 M. Exactly 1000 stays 1000.00
        /// because the test is strict, and negative values are never scaled.
        /// </summary>
        private string GetNumberStr(double num)
        {
            string tail = "";
            if (num > 1000)
            {
                num /= 1000;
                tail = " K";
            }
            if (num > 1000)
            {
                num /= 1000;
                tail = " M";
            }
            if (num > 1000)
            {
                num /= 1000;
                tail = " G";
            }
            if (num > 1000)
            {
                num /= 1000;
                tail = " T";
            }
            return num.ToString("F2") + tail;
        }

        /// <summary>
        /// Collects per-curve data first, then draws the integral box at the right edge and the
        /// resolution box to its left. Both start at the same top y.
        /// </summary>
        private void drawStat(float ts)
        {
            double x = gp.XAxis.Scale.Max;
            // The top edge sits below the Y maximum by the legend's pixel height converted to data
            // units.
            double y = gp.YAxis.Scale.Max - getScaledY(gp.Legend.Rect.Height);


            var curves = new List<CurveItem>();
            var vss = new List<double>();
            var rds = new List<Spectr.Base.GlobalMath.ResData>();
            for (int i = 0; i < gp.CurveList.Count; i++)
                if (gp.CurveList[i].IsVisible)
                {
                    var ci = gp.CurveList[i];
                    curves.Add(ci);
                    var pts = ci.Points;
                    // The sum starts at the -9999 marker and is reset to 0 at the first point, so
                    // only a curve with no points keeps the marker and shows the placeholder.
                    double v = -9999;
                    for (int j = 0; j < pts.Count; j++)
                    {
                        if (v < -9998) v = 0;
                        double vd = pts[j].Y;
                        v += vd;
                    }
                    vss.Add(v);

                    // The result positions come back as sample indices, measured from the cursor's
                    // X. A null result means no peak was found and shows as a placeholder.
                    var rd = Spectr.Base.GlobalMath.GetRes(ci, zg.MyCursor.XPos);
                    rds.Add(rd);
                    if (rd != null)
                    {
                        // Converts each index to X as x0 + index·dx, using the spacing of the
                        // first two points. This assumes evenly spaced X and at least two points.
                        // With x0 100 and dx 0.5, index 40 gives 120.
                        var pts1 = ci.Points;
                        double x0 = pts1[0].X;
                        double x1 = pts1[1].X;
                        double dx = x1 - x0;
                        rd.PeakPos = rd.PeakPos * dx + x0;
                        rd.LPos = rd.LPos * dx + x0;
                        rd.RPos = rd.RPos * dx + x0;

                        rd.x0 = rd.x0 * dx + x0;
                        rd.x1 = rd.x1 * dx + x0;
                    }
                }

            float w3 = 0;
            double yo = y;
            // The header and one row per curve are stacked downward. w3 tracks the box width
            // needed.
            if (sumShow)
            {
                Add(makeText(x, y, TextJust.Right, "Интеграл", Color.Black, ts, out float hh, out w3));
                y -= hh;
                for (int i = 0; i < curves.Count; i++)
                {
                    double v = vss[i];
                    string s = v <= -9998 ? "Н/Д" : GetNumberStr(v);
                    Add(makeText(x, y, TextJust.Right, s, curves[i].Color, ts, out hh, out float w4));
                    // The width grows only when a row is wider than the current w3, and then it
                    // gets 10% margin. The header's own width is taken without margin.
                    if (w4 > w3) w3 = w4 * 1.1f;
                    y -= hh;
                }
                // The box spans from x - w3 to x horizontally and from yo down to the last row's y
                // vertically. It is filled with the chart background colour.
                BoxObj b = new BoxObj(x - w3, yo, w3, yo - y);
                b.Border.Color = Color.Black;
                b.Fill.Color = gp.Chart.Fill.Color;
                b.Fill.Type = FillType.Solid;
                Add(b);
            }

            // The resolution box's right edge is moved left by the integral box's width, which is
            // 0 if sums are hidden, so the boxes sit side by side.
            if (resShow)
            {
                x -= w3;
                y = yo;
                w3 = 0;
                Add(makeText(x, y, TextJust.Right, "Разрешение", Color.Black, ts, out float hh, out w3));
                y -= hh;
                for (int i = 0; i < curves.Count; i++)
                {
                    // Markers are drawn only for curves that are currently selected and have a
                    // result.
                    if (zg.SelectedCurves.Contains(curves[i]) && rds[i] != null)
                    {
                        DrawResolutionGraph(rds[i], curves[i].Color, ts);
                    }
                    string s = rds[i] == null ? "Н/Д" : GetNumberStr(rds[i].Resolution);
                    Add(makeText(x, y, TextJust.Right, s, curves[i].Color, ts, out hh, out float w4));
                    if (w4 > w3) w3 = w4 * 1.1f;
                    y -= hh;
                }
                BoxObj b = new BoxObj(x - w3, yo, w3, yo - y);
                b.Border.Color = Color.Black;
                b.Fill.Color = gp.Chart.Fill.Color;
                b.Fill.Type = FillType.Solid;
                Add(b);
            }
        }

        /// <summary>
        /// Marks the peak, the left and right minima and both half-height points with circles of
        /// about 6 pixels radius. It joins the half-height points with a thick line and labels the
        /// peak with the resolution percentage.
        /// </summary>
        private void DrawResolutionGraph(Spectr.Base.GlobalMath.ResData r, Color c, float ts)
        {
            // k converts a length in X data units to the Y data units that cover the same number
            // of pixels, so the ellipses render as circles despite different axis scales.
            double k = (gp.YAxis.Scale.Max - gp.YAxis.Scale.Min) * zg.Width / (gp.XAxis.Scale.Max - gp.XAxis.Scale.Min) / zg.Height;
            // d is 6 pixels expressed in X data units.
            double d = 6.0 * (gp.XAxis.Scale.Max - gp.XAxis.Scale.Min) / zg.Width;

            // EllipseObj takes a top-left corner and size. Shifting by -d in X and +d·k in Y and
            // sizing 2d by 2d·k centres each circle on its point.
            Add(new EllipseObj(r.PeakPos - d, r.PeakAmp + d * k, 2 * d, 2 * d * k, Color.Black, c));
            Add(new EllipseObj(r.LPos - d, r.LAmp + d * k, 2 * d, 2 * d * k, Color.Black, c));
            Add(new EllipseObj(r.RPos - d, r.RAmp + d * k, 2 * d, 2 * d * k, Color.Black, c));

            Add(new EllipseObj(r.x0 - d, r.y0 + d * k, 2 * d, 2 * d * k, Color.Black, c));
            Add(new EllipseObj(r.x1 - d, r.y1 + d * k, 2 * d, 2 * d * k, Color.Black, c));

            var lo = new LineObj(r.x0, r.y0, r.x1, r.y1);
            lo.Line.Color = c; ;
            lo.Line.Width = 4;
            Add(lo);

            // The label starts to the right of the peak marker and four radii above it, with one
            // decimal.
            Add(makeText(r.PeakPos + d, r.PeakAmp + 4 * d * k, TextJust.Left, r.Resolution.ToString("F1") + "%", c, ts, out float hh, out float ww));
        }

        /// <summary>
        /// Picks the index of the point whose X is nearest to xPos; on ties the earlier index is
        /// kept. It returns null for a null or empty list.
        /// </summary>
        private Spectr.Base.GlobalMath.ResData GetRes(ZedGraph.CurveItem ci, double xPos)
        {
            IPointList data = ci.Points;
            if (data == null) return null;
            int n = data.Count;
            if (n == 0) return null;

            int chnl = 0;
            double minadd = Math.Abs(xPos - data[0].X);

            for (int i = 1; i < n; i++)
            {
                double currentadd = Math.Abs(xPos - data[i].X);
                if (currentadd < minadd)
                {
                    chnl = i;
                    minadd = currentadd;
                }
            }

            // chnl / 10 is integer division, so channel 205 gives a = 20 and channels below 10
            // give 0.
            return GetResolution(data, chnl, chnl / 10, 0, 0.1);
        }

        /// <summary>
        /// Looks for the highest point within ±maxRes·chnl samples of chnl, then measures the peak
        /// width at half height on each side. The result holds positions as sample indices. It
        /// returns null when the maximum lies on the window edge.
        /// </summary>
        private Spectr.Base.GlobalMath.ResData GetResolution(IPointList data, double chnl, double a, double b, double maxRes)
        {
            // With chnl 200 and maxRes 0.1, delta is 20 and the first window covers 180..220.
            double delta = chnl * maxRes;
            // Moves chnl back so the window ends at the list end. With 1000 points, chnl 950 and
            // delta 95, chnl becomes 905.
            if (chnl + delta >= data.Count) chnl -= chnl + delta - data.Count;
            if (chnl - delta < 0) chnl -= chnl + delta;
            var r = new Spectr.Base.GlobalMath.ResData();

            // Both window ends are cast to int and kept within 0..Count-1.
            int windowStart = (int)((chnl > delta) ? chnl - delta : 0);
            int windowEnd = (int)((chnl + delta < data.Count) ? chnl + delta : data.Count - 1);

            // 1. найдем положение максимума вблизи
            int maxIdx = windowStart;
            double maxY = data[windowStart].Y;
            for (int i = windowStart + 1; i <= windowEnd; i++)
                if (data[i].Y > maxY)
                {
                    maxY = data[i].Y;
                    maxIdx = i;
                }
            // a is rescaled by chnl/maxIdx. With a = 20, chnl 200 and maxIdx 205, a becomes about
            // 19.51.
            a *= chnl;
            a /= maxIdx;

            // A maximum on either edge means the data is still rising there, so no peak is
            // reported.
            if (maxIdx == windowStart || maxIdx == windowEnd)
            {
                return null;
            }

            // 2. найдем полуширину на максимальной высоте
            delta *= 2;
            // The width search uses a window twice as wide around the found maximum.
            windowStart = maxIdx > delta ? maxIdx - (int)delta : 0;
            windowEnd = maxIdx + delta < data.Count ? (int)(maxIdx + delta) : data.Count - 1;

            r.PeakPos = maxIdx;
            r.PeakAmp = maxY;
            int leftPos = maxIdx;
            double leftY = maxY;
            // The lowest point left of the peak, starting two samples away, gives the left
            // baseline; the right search below does the same but stops before windowEnd.
            for (int i = maxIdx - 2; i >= windowStart; i--)
                if (data[i].Y < leftY)
                {
                    leftY = data[i].Y;
                    leftPos = i;
                }

            r.LPos = leftPos;
            r.LAmp = leftY;

            int rightPos = maxIdx;
            double rightY = maxY;
            for (int i = maxIdx + 2; i < windowEnd; i++)
                if (data[i].Y < rightY)
                {
                    rightY = data[i].Y;
                    rightPos = i;
                }

            r.RPos = rightPos;
            r.RAmp = rightY;

            // Each side has its own half level, midway between the peak and that side's minimum.
            double halfMax = (maxY + leftY) / 2.0;
            double halfMaxR = (maxY + rightY) / 2.0;

            r.y0 = halfMax;
            r.y1 = halfMaxR;

            // 0. Найдем точки на полувысоте
            leftPos = windowStart;
            rightPos = windowEnd;
            // Scans outward for the first step that crosses the half level downward; without one,
            // the position stays at the window edge.
            for (int i = maxIdx - 1; i >= windowStart; i--)
            {
                if (data[i].Y < halfMax && data[i + 1].Y > halfMax)
                {
                    leftPos = i;
                    break;
                }
            }

            for (int i = maxIdx + 1; i < windowEnd; i++)
            {
                if (data[i].Y < halfMaxR && data[i - 1].Y > halfMaxR)
                {
                    rightPos = i;
                    break;
                }
            }

            double halfWidth = 0;
            // If either crossing is missing, or falls on the window edge, the whole window width
            // is used instead.
            if (leftPos == windowStart || rightPos == windowEnd)
            {
                halfWidth = windowEnd - windowStart;
                r.x0 = windowStart;
                r.x1 = windowEnd;
            }
            else
            {
                // Linear interpolation between the samples around each crossing. Left values 40
                // and 60 at 190 and 191 with a level of 50 give 190.5. Right values 70 and 30 at
                // 219 and 220 give 219.5, so the width is 29.
                r.x0 = leftPos + ((halfMax - data[leftPos].Y) / (data[leftPos + 1].Y - data[leftPos].Y));
                r.x1 = rightPos - 1 + ((halfMaxR - data[rightPos - 1].Y) / (data[rightPos].Y - data[rightPos - 1].Y));
                halfWidth += r.x1;
                halfWidth -= r.x0;
            }

            // With b = 0 the factor a cancels whenever it is non-zero. Width 29 at peak 205 gives
            // 29/205·100 ≈ 14.15%. When a is 0, both terms are 0 and the double division yields
            // NaN.
            double mu = a * r.PeakPos + b;
            double deltaMu = halfWidth * a;

            r.Resolution = (deltaMu / mu) * 100.0;
            return r;
        }

        /// <summary>
        /// These members are declared new, not overridden, so they apply only when the object is
        /// used through a StatObj reference. Index assignments through the int indexer are
        /// discarded.
        /// </summary>
        public new GraphObj this[string tag]
        {
            get
            {
                return isVisible ? base[tag] : null;
            }
        }
        public new GraphObj this[int idx]
        {
            get
            {
                return isVisible ? (this as List<GraphObj>)[idx] : null;
            }
            set
            {
            }
        }
        public new int Count
        {
            get
            {
                return isVisible ? (this as List<GraphObj>).Count : 0;
            }
        }
    }
}
