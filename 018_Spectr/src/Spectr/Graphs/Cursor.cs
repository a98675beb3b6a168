/*
 * Draws a vertical measurement cursor on a ZedGraph pane as its own list of graphics objects: a
 * grey line, a label with the X value, and under it one value label per visible curve in that
 * curve's colour. Each property setter calls Recalc, which clamps the position to the current X
 * axis range and rebuilds every object from scratch. A change of axis scale therefore reaches the
 * cursor only when a property is assigned again. While the cursor is hidden, Recalc does nothing,
 * and the indexers and Count report the list as empty instead of clearing it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZedGraph;

namespace Spectr.Graphs
{
    public class Cursor : GraphObjList
    {
        /// <summary>
        /// Placement mode for makeText; Center keeps the text at the given location, and the other
        /// two shift it sideways by half its measured width.
        /// </summary>
        private enum TextJust { Center, Left, Right };

        ZedGraphControl zg;
        GraphPane gp;
        private string name;
        /// <summary>
        /// Cursor X in data units; Recalc keeps it inside the X axis range.
        /// </summary>
        private double xpos = 0;
        private double ypos = 0;
        private bool isVisible = false;

        /// <summary>
        /// XPos is assigned while isVisible is still false, so its Recalc returns at once. The
        /// IsVisible assignment that follows does the first draw, with the position already set.
        /// </summary>
        public Cursor(ZedGraphControl zedGraph, GraphPane graphPane, bool visible = true, double x = 0)
        {
            zg = zedGraph;
            gp = graphPane;
            XPos = x;
            IsVisible = visible;
        }

        public double XPos
        {
            get { return xpos; }
            set { xpos = value; Recalc(); }
        }

        public double YPos
        {
            get { return ypos; }
            set { ypos = value; Recalc(); }
        }

        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; Recalc(); }
        }

        public string Name
        {
            get { return name; }
            set { name = value; Recalc(); }
        }

        /// <summary>
        /// Clamps x to the pane's current X scale. With Min 0 and Max 1000, -5 becomes 0 and 1200
        /// becomes 1000.
        /// </summary>
        private double AdjustX(double x)
        {
            if (x < gp.XAxis.Scale.Min)
                x = gp.XAxis.Scale.Min;

            if (x > gp.XAxis.Scale.Max)
                x = gp.XAxis.Scale.Max;

            return x;
        }

        private double AdjustY(double y)
        {
            if (y < gp.YAxis.Scale.Min)
                y = gp.YAxis.Scale.Min;

            if (y > gp.YAxis.Scale.Max)
                y = gp.YAxis.Scale.Max;

            return y;
        }

        /// <summary>
        /// Converts a height of y pixels into Y data units by reverse-transforming screen points
        /// (0,0) and (0,y). The second out of ReverseTransform is the Y value, and because screen Y
        /// grows downward, yMin0 - yMin comes out positive.
        /// </summary>
        private double getScaledY(double y)
        {
            gp.ReverseTransform(new PointF(0, 0), out double yMax0, out double yMin0);
            gp.ReverseTransform(new PointF(0, (float)y), out double yMax, out double yMin);
            return yMin0 - yMin;
        }

        private double getScaledX(double x)
        {
            gp.ReverseTransform(new PointF(0, 0), out double xMax0, out double xMin0);
            gp.ReverseTransform(new PointF(0, (float)x), out double xMax, out double xMin);
            return xMax0 - xMax;
        }

        /// <summary>
        /// Finds the curve value nearest to val. In the default horizontal mode it returns the Y of
        /// the closest point by X, and actualVal receives that point's X. If no point reaches val,
        /// it returns -9999 and actualVal stays val. With X values 10, 20, 30 and val 24, the scan
        /// stops at 30. Because 24-20=4 is less than 30-24=6, it returns Y(20) and actualVal
        /// becomes 20.
        /// </summary>
        private double GetValue(IPointList pts, double val, out double actualVal, bool horizont = true)
        {
            double data = -9999;
            int npts = pts.Count;
            actualVal = val;

            if (horizont)
            {
                for (int i = 0; i < npts; i++)
                {
                    var p = pts[i];
                    double x = p.X;
                    double y = p.Y;

                    // The first point at or past val ends the scan, so the result is only correct
                    // when points are in ascending X order.
                    if (x >= val)
                    {
                        var p1 = (i > 0) ? pts[i - 1] : p;
                        // On an exact tie the later point wins, because the comparison is strict.
                        // On the first point, p1 is the point itself and the difference is never
                        // less, so that point is used.
                        if (val - p1.X < x - val)
                        {
                            data = p1.Y;
                            actualVal = p1.X;
                        }
                        else
                        {
                            data = y;
                            actualVal = x;
                        }

                        break;
                    }
                }
            }
            else
            {
                // Vertical mode runs the same search on Y and returns the matching X.
                for (int i = 0; i < npts; i++)
                {
                    var p = pts[i];
                    double x = p.X;
                    double y = p.Y;

                    if (y >= val)
                    {
                        var p1 = (i > 0) ? pts[i - 1] : p;
                        if (val - p1.Y < y - val)
                        {
                            data = p1.X;
                            actualVal = p1.Y;
                        }
                        else
                        {
                            data = x;
                            actualVal = y;
                        }

                        break;
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Builds a bold, borderless, unfilled label at data (x, y). It returns its height in Y
        /// data units through height so callers can stack labels.
        /// </summary>
        private TextObj makeText(double x, double y, TextJust tj, string s, Color color, float ts, out float height)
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
            // The pixel size is converted to data units as a difference of two reverse transforms.
            // Height is y0 - y1 because screen Y grows downward.
            gp.ReverseTransform(sz.ToPointF(), out double x1, out double y1);
            gp.ReverseTransform(new PointF(0, 0), out double x0, out double y0);
            sz.Width = (float)(x1 - x0);
            sz.Height = (float)(y0 - y1);
            height = sz.Height;
            // Right moves the text left by half its width, and Left moves it right by half its
            // width plus one data unit, so the two modes sit on opposite sides of x. Both lower it
            // by half its height.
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
        /// Rebuilds the cursor objects. ty is the label height in Y units and ts the font size.
        /// </summary>
        private void drawCursor(double x, double ty, float ts)
        {
            // Truncates the position to a whole X value, so 123.9 draws at 123.
            x = (int)x;
            // The line stops one label height below the top of the Y axis, which leaves room for
            // the value labels.
            double y = gp.YAxis.Scale.Max - ty;

            // Removes the previous line and labels before anything is added again.
            Clear();
            var curves = new List<CurveItem>();
            for (int i = 0; i < gp.CurveList.Count; i++)
                if (gp.CurveList[i].IsVisible) curves.Add(gp.CurveList[i]);

            LineObj co = new LineObj(x, gp.YAxis.Scale.Min, x, y);
            co.Link.Title = "CURSOR";
            co.Line.Width = 2;
            co.Line.Style = System.Drawing.Drawing2D.DashStyle.Solid;
            co.Line.Color = Color.DarkGray;

            this.Add(co);
            float hh;
            double v;
            // Snaps x to the nearest sample of the first visible curve. The X label and every
            // curve lookup then use that sample's X.
            if (curves.Count > 0)
            {
                v = GetValue(curves[0].Points, x, out double aVal);
                x = aVal;
            }
            // The X label is placed with Left, while the curve values below use Right, so the two
            // sit on different sides of the line.
            this.Add(makeText(x, y, TextJust.Left, x.ToString("F0"), Color.Black, ts, out hh));
            for (int i = 0; i < curves.Count; i++)
            {
                v = GetValue(curves[i].Points, x, out double aVal);
                // Values at or below -9998 are the not-found marker from GetValue, and a
                // placeholder text is shown instead of a number.
                string vs = v <= -9998 ? "Н/Д" : v.ToString("F0");
                this.Add(makeText(x, y, TextJust.Right, vs, curves[i].Color, ts, out hh));
                // Each later curve's label goes one text height lower, in CurveList order.
                y -= hh;
            }

        }

        /// <summary>
        /// Установка положения курсора
        /// </summary>
        /// <param name="loc">Точка, куда указывает мышь</param>
        public void SetByMouse(Point loc)
        {
            // Only the X of the mouse point is used; the Y from the reverse transform is ignored.
            gp.ReverseTransform((PointF)loc, out double X, out double Y);
            SetAbs(X);
        }

        /// <summary>
        /// Установка положения курсора по абсолютным координатам.
        /// </summary>
        /// <param name="X">Координата по оси X.</param>
        public void SetAbs(double X)
        {
            // Positioning a hidden cursor is ignored, so XPos keeps its old value.
            if (!IsVisible) return;
            XPos = X;
        }

        /// <summary>
        /// Смещение положения курсора на заданную величину.
        /// </summary>
        /// <param name="dX">Смещение по оси X.</param>
        public void SetRel(double dX)
        {
            if (!IsVisible) return;
            // A relative move goes through SetAbs, so the result is clamped to the axis range by
            // Recalc. For example, XPos 995 with dX 10 on an axis ending at 1000 gives 1000.
            SetAbs(XPos + dX);
        }

        /// <summary>
        /// Перерисовка
        /// </summary>
        private void Recalc()
        {
            // A hidden cursor keeps its old objects; they are only hidden through the indexers and
            // Count below.
            if (!isVisible) return;
            xpos = AdjustX(xpos);
            // The font size is fixed at 12 points, and its pixel height is converted to data units
            // for the line's top.
            float ts = 12;
            double ty = getScaledY(ts);
            drawCursor(xpos, ty, ts);
        }

        /// <summary>
        /// These members are declared new, not overridden, so they apply only when the object is
        /// used through a Cursor reference. Index assignments through the int indexer are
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
