/*
 * Draws a planshet's header table: for each visible road, a cell per curve with its name, unit and
 * value scale, and the latest value of each curve inside its cell. Render sizes the control and
 * bitmap through CalcSize, redraws the grid through DrawGrid and rewrites cached values. DrawGrid
 * records each curve's hit rectangle and value text position, which DrawCurveData and the mouse
 * handlers use afterwards. Records arrive through DrawDataToTable and are drawn on a 200 ms UI
 * timer, so only the newest record since the last tick is shown. Hovering a cell shows the curve's
 * description, and double-clicking opens it for editing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Brideno.Registration;
using RalnoRia;
namespace Brideno.Registration
{
    public partial class TablePaneControl : GraphicsControl
    {
        public PlanshColorSettings ColorSettings
        {
            get {
                return _ColorSettings; 
            }
            set {
                _ColorSettings = value; 
            }
        }

        TableSize _TableSize;
        public TableSize TableSize
        {
            get
            {
                return _TableSize;
            }
            set
            {
                _TableSize = value;
                // Setting the size re-renders at once, because the Middle and Small layouts differ
                // in cell placement, height and value alignment.
                this.Render();
            }
        }

        public event EventHandler<EventArgs> PlanshetChanged;
        public event EventHandler<EventArgs> DoRender;
        PlanshColorSettings _ColorSettings = new PlanshColorSettings();

        System.Windows.Forms.Timer ReDrawTimer = new System.Windows.Forms.Timer();


        StringFormat ValueTextFormat;
        int curveNameTextOffsetX = 4;
        int curveNameTextOffsetY = 2;

        /// <summary>
        /// The Middle layout puts one scale label every 2 cm of road width.
        /// </summary>
        int CmPerValueMark = 2;
        int MarksOffsetX = 1;


        bool _Registring = false;
        public bool Registring
        {
            get
            {
                return _Registring;
            }
            set
            {
                _Registring = value;
            }
        }

        Planshet _Planshet;

        public Planshet Planshet
        {
            get
            {
                return _Planshet;
            }
            set
            {
                _Planshet = value;
            }
        }

        /// <summary>
        /// Maps a curve name to its cell rectangle in image coordinates. DrawGrid rebuilds it on
        /// every Render, and the mouse handlers use it for hit-testing.
        /// </summary>
        Dictionary<string, Rectangle> CurveRecs = new Dictionary<string, Rectangle>();

        private ToolTip CurveTip = new ToolTip();

        private Point LastMousePoint = new Point(0, 0);

        /// <summary>
        /// Holds the last value text drawn for each curve name, so Render can repaint values after
        /// clearing the bitmap; ResetData empties it.
        /// </summary>
        Dictionary<string, string> LastCurvesData = new Dictionary<string, string>();

        public TablePaneControl()
        {
            InitializeComponent();

            ValueTextFormat = new StringFormat(StringFormatFlags.NoClip);
            ValueTextFormat.Alignment = StringAlignment.Far;

            // A Windows Forms timer ticks on the UI thread, so OnRedrawTimer can draw without
            // marshalling.
            this.ReDrawTimer.Interval = 200;
            this.ReDrawTimer.Start();

            this.ReDrawTimer.Tick += new EventHandler(OnRedrawTimer);
        }



        decimal rowSize_CM
        {
            get
            {
                // Every table row is 1 cm high.
                return 1;
            }
        }

        int BorderOffset
        {
            get
            {
                if (this.BorderStyle == System.Windows.Forms.BorderStyle.Fixed3D)
                {
                    return 4;
                }
                else
                {
                    return 0;
                }
            }
        }

        float FontSize
        {
            get
            {
                // The label font scales with Resolution; at 35 it is 10.
                return this.UnitConvert.Resolution / 3.5f;
            }
        }
        int MarksOffsetY
        {
            get
            {
                // Scale labels sit this far below the row top; Resolution 36 gives 20.
                return (int)(this.UnitConvert.Resolution / 1.8);
            }
        }


        private void pictureBox_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the picture hides any curve tooltip.
            this.CurveTip.RemoveAll();
        }
        private void pictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            var curve = GetCurve(e);

            // MouseMove can repeat at an unchanged location; comparing with LastMousePoint keeps
            // the tooltip from being shown again without real movement.
            if (curve != null && e.Location != LastMousePoint)
            {
                this.CurveTip.ToolTipTitle = curve.GetMethodName() + " '" + curve.Name + "'";

                var desc = curve.GetDescription();

                CurveTip.UseFading = false;
                CurveTip.UseAnimation = false;



                // A curve with an empty description gets no tooltip, though its title is still
                // set.
                if (desc.Length > 0)
                {
                    // The tooltip appears 50 pixels left of and 20 below the pointer, and stays up
                    // to 10 seconds.
                    CurveTip.Show(desc, this, e.X - 50, e.Y + 20, 10000);
                }



            }


            // Moving off every cell hides the tooltip.
            if (curve == null)
            {
                this.CurveTip.RemoveAll();
            }

            LastMousePoint = e.Location;
        }

        string GetCurveName(MouseEventArgs e)
        {
            foreach (string key in CurveRecs.Keys)
            {
                Rectangle r = CurveRecs[key];

                // Strict comparisons leave the rectangle's edge pixels outside the hit area; if
                // rectangles overlap, the first in dictionary order wins.
                if (e.X > r.X && e.Y > r.Y && e.X < r.X + r.Width && e.Y < r.Y + r.Height)
                {
                    return key;
                }
            }

            return null;
        }

        Curve GetCurve(MouseEventArgs e)
        {
            return GetCurve(GetCurveName(e));
        }

        /// <summary>
        /// Searches DrawingCurves in order for a matching name and returns null when none matches.
        /// </summary>
        Curve GetCurve(string c)
        {
            foreach (Curve curve in this.Planshet.DrawingCurves)
            {
                if (curve.Name == c)
                {
                    return curve;
                }
            }

            return null;
        }

        private async void pictureBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var curve = GetCurve(e);
            // EditCurve receives the hit curve, which is null when the click missed every cell.
            if (await Planshet.EditCurve(curve, null))
            {
                // Only a confirmed edit of a curve that is not an ImportedCurve is reported as a
                // planshet change.
                if (this.PlanshetChanged != null && !(curve is ImportedCurve))
                {
                    this.PlanshetChanged(this, EventArgs.Empty);
                }

                
            }

            // DoRender fires after every double-click, whether or not the edit was confirmed.
            if (this.DoRender != null)
            {
                this.DoRender(this, EventArgs.Empty);
            }
        }






        public void ResetData()
        {
            this.LastCurvesData.Clear();
        }

        public void DrawCurveData(Curve c, string val)
        {
            var dd = c.GetDrawingData();

            // Road numbers are 1-based. A curve whose road is outside 1..Roads.Count, or is
            // hidden, is skipped, and its cached value is left as it was.
            if (c.Road < 1 || c.Road > this.Planshet.Roads.Count)
            {
                return;
            }


            if (this.Planshet.GetRoad(c.Road).Visible == false)
            {
                return;
            }

            System.Drawing.Graphics g = this.Graphics;


            // Estimated text width is the number of characters times 1.1 times the font size;
            // "12.5" at size 10 gives 44 pixels.
            int w = (int)(val.Length * (dd.ValueTextFont.Size * 1.1f));
            




            // Erases the previous value by painting its rectangle with the background and
            // invalidating it, so a shorter new text leaves no leftover characters.
            if (c.ClearRect != null)
            {
                using (var clearBrush = new SolidBrush(ColorSettings.BackColor))
                {
                    g.FillRectangle(clearBrush, (Rectangle)c.ClearRect);
                }

                pictureBox.Invalidate((Rectangle)c.ClearRect);
            }

            // Middle right-aligns the value at ValueTextPosition, so the rectangle extends w to
            // the left; Small left-aligns it, so the rectangle extends to the right.
            if (TableSize == TableSize.Middle)
            {
                c.ClearRect = new Rectangle(c.ValueTextPosition.X - w, c.ValueTextPosition.Y + 2, w, (int)dd.ValueTextFont.Size + 4);
            }
            else
            {
                if(TableSize == TableSize.Small)
                {
                    c.ClearRect = new Rectangle(c.ValueTextPosition.X, c.ValueTextPosition.Y + 2, w, (int)dd.ValueTextFont.Size + 4);
                }
            }

            // Caches the value so Render can redraw it after clearing the bitmap.
            if (LastCurvesData.ContainsKey(c.Name))
            {
                LastCurvesData[c.Name] = val;

            }
            else
            {
                LastCurvesData.Add(c.Name, val);
            }




            FontStyle fontStyle = FontStyle.Bold;
            // The selected curve's value is drawn bold italic, matching its label in DrawGrid.
            if (SelectedCurve == c)
            {
                fontStyle = FontStyle.Bold | FontStyle.Italic;
            }

            using (var f = new Font("Tahoma", this.FontSize, fontStyle))
            {


            // ValueTextFormat is shared, so its alignment is set on each call to follow the
            // current TableSize.
            ValueTextFormat.Alignment = this.TableSize == TableSize.Middle ? StringAlignment.Far : StringAlignment.Near;

            g.DrawString(val, f, dd.ValueTextBrush, c.ValueTextPosition, ValueTextFormat);
            }

            // Invalidates the new rectangle so the picture box repaints the value.
            pictureBox.Invalidate((Rectangle)c.ClearRect);
        }








        /// <summary>
        /// Holds the newest record waiting for the timer; a later call overwrites it before it is
        /// drawn.
        /// </summary>
        OneStepRecord DataToDraw;


        /// <summary>
        /// Only stores the record and draws nothing here, so it can be called often without drawing
        /// every record.
        /// </summary>
        public void DrawDataToTable(OneStepRecord data)
        {
            DataToDraw = data;
        }

        Curve _SelectedCurve;
        private void OnRedrawTimer(object sender, EventArgs e)
        {
            // Stopping first keeps ticks from piling up while drawing; finally restarts the timer
            // even when drawing throws.
            this.ReDrawTimer.Stop();
            if (this.IsDisposed)
            {
                return;
            }
            try
            {
                if (DataToDraw != null)
                {



                    foreach (Curve curve in this.Planshet.Curves)
                    {
                        string value = curve.GetTableValueText(DataToDraw);
                        // Values that read as not-a-number, in English or in Russian with a
                        // non-breaking space, are not drawn, so the cell keeps its previous value.
                        if (value.ToLower() != "nan" && value.ToLower() != "не\u00A0число")
                        {


                            DrawCurveData(curve, value);
                        }
                    }
                }

                // Clearing after drawing means each record is drawn only once.
                DataToDraw = null;
            }
            finally
            {
               this.ReDrawTimer.Start();
            }
        }

        public Curve SelectedCurve
        {
            get
            {
                return _SelectedCurve;
            }
            set
            {
                // Re-renders only on a real change, because the selected curve's label and value
                // switch to bold italic.
                if (value != _SelectedCurve)
                {
                    _SelectedCurve = value;
                    this.Render();
                    this.InvalidateGrapthics();
                }
            }
        }

        public Size CalcSize(Planshet planshet)
        {
            // Width reaches the planshet's MaxPosition. Height is one 1 cm row per curve of the
            // fullest road plus one per above-road curve; 3 and 2 give 5 cm.
            var w = this.UnitConvert.CmToPoints(planshet.MaxPosition);

            var h = this.UnitConvert.CmToPoints(planshet.MaxCurvesInRoad + planshet.AboveCurvesCount * this.rowSize_CM);

            if (TableSize == TableSize.Small)
            {

                // Small height comes from SmallSizeYCm, which the previous Render's DrawGrid
                // computed, so a change in row count takes effect on the following Render.
                h = this.UnitConvert.CmToPoints(SmallSizeYCm);
            }

            // Zero dimensions become 1, because Bitmap rejects a zero width or height.
            if (h == 0)
            {
                h = 1;
            }

            if (w == 0)
            {
                w = 1;
            }

            // The bitmap is replaced only when its size changes, so repeated renders reuse it.
            if (this.Image == null || this.Image.Size != new Size(w, h))
            {
                this.Image = new Bitmap(w, h);
            }

            if (h == 0)
            {
                return new Size(w, 1);
            }
            // The control size adds the border inset on both axes.
            return new Size(w + BorderOffset, h + BorderOffset);

        }
        int lastAboveRoadPosition = 0;

        /// <summary>
        /// Starts at 1 cm, so the first Small render has a height before any grid has been drawn.
        /// </summary>
        decimal SmallSizeYCm = decimal.One;

        public void Render()
        {
            if (this.Planshet == null)
            {
                return;
            }

            // Undocking lets the picture box take the computed size instead of filling the
            // control.
            pictureBox.Dock = System.Windows.Forms.DockStyle.None;

            // Above roads stack from the top; DrawGrid advances this offset as it draws each one.
            this.lastAboveRoadPosition = 0;

            var NewSize = this.CalcSize(this.Planshet);

            if (NewSize == new Size(0, 0))
            {
                return;
            }

            if (this.Size != NewSize)
            {
                this.Size = NewSize;
            }

            pictureBox.Size = NewSize;

            Graphics g = this.Graphics;
            g.Clear(ColorSettings.BackColor);



            this.CurveRecs.Clear();

            // Reset here so that DrawGrid's Math.Max counts only this render's rows.
            SmallSizeYCm = 0m;


            // Roads are passed by zero-based index, and DrawGrid matches curves to index + 1.
            for (int i = 0; i < this.Planshet.Roads.Count; i++)
            {
                if (this.Planshet.Roads[i].Visible == true)
                {
                    this.DrawGrid(i);
                }
            }


            // Only line curves get their cached values redrawn; other curves stay blank until new
            // data arrives.
            foreach (LineCurve курва in Planshet.LineCurves)
            {
                if (this.LastCurvesData.ContainsKey(курва.Name))
                {
                    this.DrawCurveData(курва, this.LastCurvesData[курва.Name]);
                }
            }

        }

        void DrawGrid(int r)
        {
            Road road = this.Planshet.Roads[r];
            
            // Selects the curves drawn in this road; rows follow their DrawingCurves order.
            Curve[] curves = this.Planshet.DrawingCurves.Where(c => c.Road == r + 1).ToArray();

            Graphics g = this.Graphics;
            int rowsize = this.UnitConvert.CmToPoints(this.rowSize_CM);

            Pen p = new Pen(ColorSettings.BorderColor, 1);

            if (this.TableSize == TableSize.Middle)
            {

                for (int row = 0; row < curves.Length; row++)
                {
                    Curve curve = curves[row];
                    SolidBrush b = new SolidBrush(curve.LineColor);

                    FontStyle fontStyle = FontStyle.Bold;
                    if (SelectedCurve == curve)
                    {
                        fontStyle = FontStyle.Bold | FontStyle.Italic;
                    }
                    Font curveFont = new Font("Tahoma", FontSize, fontStyle);


                    // Rows of a normal road stack upward from the bottom: with a 200-pixel image
                    // and 40-pixel rows, row 0 starts at 160 and row 1 at 120.
                    int y = Image.Height - rowsize * (row + 1);

                    if (road.Above == true)
                    {
                        // Rows of an above road stack downward from the current top offset
                        // instead.
                        y = lastAboveRoadPosition + rowsize * row;
                    }

                    int startPosition = this.UnitConvert.CmToPoints(road.StartPosition);

                    // The value is right-aligned 2 pixels inside the road's right end.
                    curve.ValueTextPosition = new Point(this.UnitConvert.CmToPoints(road.EndPosition) - 2, y);

                    Rectangle to = new Rectangle(startPosition - 1, y, this.UnitConvert.CmToPoints(road.RoadWidth), rowsize);

                    // The last road's cell is one pixel narrower, so its right border stays inside
                    // the image.
                    if (this.Planshet.Roads.Count - 1 == r)
                    {
                        to.Width -= 1;
                    }


                    if (CurveRecs.ContainsKey(curve.Name))
                    {
                        CurveRecs[curve.Name] = to;
                    }
                    else
                    {
                        CurveRecs.Add(curve.Name, to);
                    }


                    g.DrawRectangle(p, to);
                    string s = curve.Name;

                    if (curve.Unit != string.Empty)
                    {
                        s += "  " + curve.Unit;
                    }

                    g.DrawString(s, curveFont, b, curveNameTextOffsetX + startPosition, y + curveNameTextOffsetY);

                    // One label every 2 cm, counting both ends: a 6 cm road gives 4 labels, at 0,
                    // 2, 4 and 6 cm.
                    int markscount = (int)(road.RoadWidth / this.CmPerValueMark + 1);


                    if (road.RoadWidth > 1)
                    {
                        for (int mark = 0; mark < markscount; mark++)
                        {
                            string labelstr = curve.GetRulerLabelText(mark, markscount);

                            int offset = 0;
                            // Each label after the first shifts left by about half its estimated
                            // width, to centre it on its mark.
                            if (mark > 0)
                            {
                                offset = (int)(-labelstr.Length * curveFont.SizeInPoints / 2);
                            }

                            // The last label shifts further left so it ends inside the road's
                            // right border.
                            if (mark == markscount - 1)
                            {
                                offset = (int)(-(labelstr.Length + 1) * curveFont.SizeInPoints * 0.8);
                            }


                            g.DrawString(labelstr,
                                curveFont,
                                b,
                                this.MarksOffsetX + this.UnitConvert.CmToPoints(this.CmPerValueMark * mark) + startPosition + offset,
                                y + this.MarksOffsetY);
                        }
                    }







                }

                if (road.Above == true)
                {
                    // The next above road starts below this one's rows.
                    lastAboveRoadPosition += (curves.Length * rowsize);
                }
            }
            else
                if (this.TableSize == TableSize.Small)
                {
                    // The Small layout shows only line curves, packed into a grid of columns at
                    // least 0.25 cm wide.
                    List<LineCurve> lcurves = new List<LineCurve>();

                    foreach (var curve in curves)
                    {
                        if (curve is LineCurve)
                        {
                            lcurves.Add(curve as LineCurve);
                        }
                    }

                    if (lcurves.Count == 0)
                    {
                        return;
                    }

                    var colwidthCm = (decimal)0.25;

                    // A 2 cm road gives 8 columns, cut to 3 when it holds 3 line curves, so each
                    // column is 2/3 cm wide. A road narrower than 0.25 cm gets no columns and
                    // draws nothing.
                    int columns = (int)(road.RoadWidth / colwidthCm);





                    if (columns == 0)
                    {
                        return;
                    }

                    if (columns > lcurves.Count)
                    {
                        columns = lcurves.Count;
                    }

                    int columnwidth = this.UnitConvert.CmToPoints(road.RoadWidth / columns);
                    int startPosition = this.UnitConvert.CmToPoints(road.StartPosition);

                    int rowHeight = this.UnitConvert.CmToPoints(this.rowSize_CM);

                    int row = 0;

                    int maxrow = 0;

                    for (int c = 0; c < lcurves.Count; c++)
                    {
                        // Curves fill each row from left to right: with 3 columns, curve 4 lands
                        // in row 1, column 1.
                        row = c / columns;

                        if (row > maxrow)
                        {
                            maxrow = row;
                        }

                        int column = c % columns;

                        LineCurve curve = lcurves[c];



                        FontStyle fontStyle = FontStyle.Bold;
                        if (SelectedCurve == curve)
                        {
                            fontStyle = FontStyle.Bold | FontStyle.Italic;
                        }
                        Font curveFont = new Font("Tahoma", FontSize, fontStyle);




                        SolidBrush b = new SolidBrush(curve.LineColor);

                        int x = startPosition + column * columnwidth;

                        Rectangle r1 = new Rectangle(x, rowHeight * row, columnwidth, rowHeight);

                        // Clears the cell's interior and leaves its one-pixel border.
                        g.FillRectangle(new SolidBrush(ColorSettings.BackColor), new Rectangle(r1.X + 1, r1.Y + 1, r1.Width - 2, r1.Height - 2));

                        if (CurveRecs.ContainsKey(curve.Name))
                        {
                            CurveRecs[curve.Name] = r1;
                        }
                        else
                        {
                            CurveRecs.Add(curve.Name, r1);
                        }

                        string s = curve.Name + "  " + curve.Unit;

                        g.DrawString(s, curveFont, b, x + 3, rowHeight * row);

                        g.DrawRectangle(Pens.Black, r1);


                        // The value line sits 16 pixels below the cell top, under the name.
                        int valueLineTopOffset = r1.Y + 16;

                        curve.ValueTextPosition = new Point(x + 3, valueLineTopOffset);

                    }

                    // Keeps the largest height in cm any road needs for its rows; the next
                    // CalcSize uses it.
                    this.SmallSizeYCm = Math.Max((maxrow + 1) * this.rowSize_CM, this.SmallSizeYCm);
                }
        }
        
    }
}
