/*
 * Draws a vertical depth ruler into an inherited bitmap in layers, and later calls restore those
 * layers from snapshots. Render sizes the control, builds the fonts, and paints the header, grid
 * lines and left border, then saves the result as Empty. DrawMarks repaints the left strip from
 * Empty, writes time and depth labels every second centimetre for the given depthPosition, and
 * saves the result as EmptyWithMarks. DrawCursor restores EmptyWithMarks before drawing the red
 * cursor, and DrawMMLine paints coloured runs and markers over the current image. Render must run
 * first, because the other methods use its fonts, image and Empty copy.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Registration
{
    public class DepthControl : RulerControl
    {
        /// <summary>
        /// Pixel row of the cursor, set by DrawCursor and read by DrawDepthCursor.
        /// </summary>
        private int LastCursorPosition;
        private Font TimeMarkFont;
        private Font DepthMarkFont;

        /// <summary>
        /// Ruler length as last passed to Render; DrawMarks uses its integer part as the number of
        /// centimetre rows to walk.
        /// </summary>
        private decimal Length_CM = 1;

        private decimal _DepthCursor_CM = -1;

        public const decimal Width_CM = 2;

        /// <summary>
        /// Snapshot taken at the end of DrawMarks; while it is null, DrawCursor draws over the
        /// current image without restoring it first.
        /// </summary>
        private Image EmptyWithMarks;

        private IContainer components;

        public DepthControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gives the same width that Render sets: Width_CM in points plus the inherited
        /// BorderOffset.
        /// </summary>
        public void CalcWidth()
        {
            Width = UnitConvert.CmToPoints(Width_CM) + BorderOffset;
        }

        public void Render(decimal length_CM, PlanshColorSettings colorSettings)
        {
            // Without a unit converter no size can be computed, so the call does nothing and the
            // previous image stays.
            if (UnitConvert == null)
                return;

            Width = UnitConvert.CmToPoints(Width_CM) + BorderOffset;

            // Font size follows resolution and scale; e.g. Resolution 96 and ScaleFactor 1 give
            // 19.2 for time marks and 34.56 for depth marks.
            var timeFontSize = UnitConvert.Resolution / 5f / (float)UnitConvert.ScaleFactor;
            TimeMarkFont = new Font("Tahoma", timeFontSize);
            DepthMarkFont = new Font("Tahoma", timeFontSize * 1.8f);
            Length_CM = length_CM;
            var _width = UnitConvert.CmToPoints(2m);
            var lengthInPoints = UnitConvert.CmToPoints(Length_CM);
            Height = lengthInPoints + BorderOffset;
            // The bitmap is reused when its size already matches, so repeated renders at the same
            // length allocate nothing new.
            if (Image == null || Image.Size != new Size(_width, lengthInPoints))
                Image = new Bitmap(_width, lengthInPoints);

            Graphics.Clear(BackColor);

            var fillPen = new Pen(colorSettings.GridColor, 1);
            var borderPen = new Pen(colorSettings.GridColor, 2);
            var headerFont = new Font("Tahoma", timeFontSize * 1.1f);
            var headerStr = StringExtentions.Loc("Depth, ", "Глубина, ", "Dərinlik, ") + Reg3Config.Instance.DepthUnits.ToString().ToLower();
            Graphics.DrawString(headerStr, headerFont, Brushes.Black,
                UnitConvert.CmToPoints(0.75m) + 2,
                1,
                new StringFormat() { Alignment = StringAlignment.Center });

            var lineX1 = UnitConvert.CmToPointsF(0) + 1.0f;
            var lineX2 = UnitConvert.CmToPointsF(2);

            // Only even centimetres get a line; odd ones pick fillPen but draw nothing. For 7.5
            // cm, i runs 0..6 and lines fall at 0, 2, 4 and 6 cm.
            for (int i = 0; i < (int)length_CM; i++)
            {
                Pen pen;
                var y = UnitConvert.CmToPointsF(1) * i;
                if (i % 2 == 0)
                    pen = borderPen;
                else
                    pen = fillPen;

                if (pen == borderPen)
                    Graphics.DrawLine(pen, lineX1, y, lineX2, y);
            }
            Graphics.DrawLine(fillPen, 1, 0, 1, UnitConvert.CmToPointsF(length_CM));
            
            // Clean background that ClearSection and DrawMarks restore from; later label and
            // cursor drawing never reaches it.
            Empty = (Bitmap)Image.Clone();

            InvalidateGrapthics();
        }

        public void DrawCursor(decimal depth_CM)
        {
            // Restoring the labelled background first erases any earlier cursor line, so at most
            // one is visible.
            if (EmptyWithMarks != null)
            {
                UIUtils.CopyImage((Bitmap)EmptyWithMarks, (Bitmap)Image);
            }
            LastCursorPosition = UnitConvert.CmToPoints(depth_CM);
            DrawDepthCursor();

            pictureBox.Invalidate();
        }

        private void DrawDepthCursor()
        {
            var pen = new Pen(Color.FromArgb(192, Color.Red), 2);
            // The line stops 21 points short of the image's right edge.
            Graphics.DrawLine(pen, 2, LastCursorPosition, Image.Width - 16 - 5, LastCursorPosition);
        }

        /// <summary>
        /// Copies only rectangle r from Empty, undoing labels and cursor there while keeping the
        /// rest of the image.
        /// </summary>
        public void ClearSection(Rectangle r)
        {
            UIUtils.CopyImage(Empty, (Bitmap)Image, r);
        }

        public void DrawMarks(RecSession session, PlanshColorSettings colorSettings, int depthPosition)
        {

            // Only the left strip, 16 points narrower than the ruler, is reset.
            var r = new Rectangle(0, 0, UnitConvert.CmToPoints(2) - 16, Image.Height);
            ClearSection(r);

            var textBrush = new SolidBrush(colorSettings.TextColor);
            var timeBrush = new SolidBrush(Color.DarkSlateBlue);
            int csMax = (int)Length_CM;
            // depthPosition is in hundredths; e.g. 1500 gives 15, and with Scale 100 the row at i
            // = 2 shows depth 17.
            double startDepth = (double)depthPosition / 100;
            for (int i = 0; i < csMax; i += 2)
            {
                int y = UnitConvert.CmToPoints(1) * i;
                double depth = startDepth + i * (double) UnitConvert.Scale / 100;
                // The top row (i = 0) is never labelled.
                if (i != 0)
                {
                    var trueDepthStr = "";
                    // Data is looked up by depth converted back to hundredths and truncated to
                    // int; with no data, neither the time nor the true depth is shown.
                    var ds = session.GetData((int)((depth) * 100));
                    if (ds != null)
                    {
                        var showDate = StringExtentions.IsRussian ? ds.Time.ToLongTimeString() : ds.Time.ToShortTimeString(); 
                        // Time is drawn below the row (Near) and depth above it (Far), both
                        // centred 0.75 cm from the left.
                        Graphics.DrawString(showDate, TimeMarkFont, timeBrush,
                            UnitConvert.CmToPoints(0.75m), y,
                            new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Near });
                        if (session.RegistredByTime)
                            trueDepthStr = (ds.TrueDepth/100).ToString();
                    }
                    if (session.SamplingType == SamplingType.Depth)
                    {
                        // One decimal below 1000 and whole numbers from 1000 up; e.g. 17.26 shows
                        // as 17.3 and 1234.7 as 1235.
                        var decCount = depth < 1000 ? 1 : 0;
                        var depthStr = Math.Round(depth, decCount).ToString();
                        // For time-registered sessions, the bracketed true depth replaces the
                        // computed depth; the brackets are empty when no data was found.
                        if (session.RegistredByTime)
                        {
                            depthStr = "[" + trueDepthStr + "]";
                        }
                            
                        Graphics.DrawString(depthStr, DepthMarkFont, textBrush,
                            UnitConvert.CmToPoints(0.75m), y,
                            new StringFormat() {Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far});
                    }
                }
            }

            // The snapshot holds the new labels plus everything else already in the image.
            EmptyWithMarks = (Image)Image.Clone();

            InvalidateGrapthics();
        }

        public void DrawMMLine(DepthDiapason diap, RecSession session, int depthPosition)
        {
            var isSolidFill = true;

            if (session == null)
                return;

            // With Resolution 96 the bar is 12 points wide and starts at CmToPoints(2) - 25.
            var mmLineWidth = (int)(4d * UnitConvert.Resolution / 32d);
            var scalePointSize = (int)Math.Round(4d * UnitConvert.Resolution / 32d);
            var mmPlaceX = UnitConvert.CmToPoints(2) - mmLineWidth * 2 - 1;

            var stepInPoints = UnitConvert.DepthToPoints(session.Step);

            var colorDef = Color.Transparent;
            var br = new SolidBrush(colorDef);
            var yPointFrom = UnitConvert.DepthToPoints(session.RoundToStep(diap.Up) - depthPosition);

            var scaleBrush = new SolidBrush(Color.FromArgb(255, Color.Red));
            var scaleManual = new SolidBrush(Color.FromArgb(255, Color.Black));

            var mmY = yPointFrom;
            var manualData = new Dictionary<int, SolidBrush>();
            // Walks the range at the session step, keeping an open run of one colour that starts
            // at yPointFrom. A run is filled only when it ends: on a colour change, on missing
            // data, or after the loop.
            for (long depth = session.RoundToStep(diap.Up); depth <= diap.Down; depth += session.Step)
            {
                mmY = UnitConvert.DepthToPoints(depth - depthPosition);

                var mmData = session.GetMM(depth);

                if (mmData != null)
                {
                    // Depths that carry a marker neither start nor end a colour run; the current
                    // run continues through them.
                    if (mmData.Color != colorDef && !mmData.MMPresent)
                    {
                        //draw till
                        if (colorDef != Color.Transparent & isSolidFill)
                            Graphics.FillRectangle(br, mmPlaceX, yPointFrom, mmLineWidth, mmY - yPointFrom);

                        yPointFrom = mmY;
                        colorDef = mmData.Color;
                        br = new SolidBrush(colorDef);

                    }

                    // Keyed by pixel row, so several depths on one row give a single marker, and
                    // the first depth's brush wins. Manual points get the red brush and the others
                    // the black one.
                    if (mmData.MMPresent && !manualData.ContainsKey(mmY))
                        manualData.Add(mmY, (mmData.IsManual ? scaleBrush : scaleManual));

                }
                else
                {
                    //draw till
                    if (colorDef != Color.Transparent & isSolidFill)
                        Graphics.FillRectangle(br, mmPlaceX, yPointFrom, mmLineWidth, mmY - yPointFrom);

                    // Missing data closes the run and leaves a gap until coloured data appears
                    // again.
                    colorDef = Color.Transparent;
                    br = new SolidBrush(colorDef);
                    yPointFrom = mmY;
                }
            }
            //once more
            if (colorDef != Color.Transparent & isSolidFill)
                Graphics.FillRectangle(br, mmPlaceX, yPointFrom, mmLineWidth, mmY - yPointFrom);

            // The last run ends at the last visited row, so the final step's span stays unfilled.
            // Markers are drawn after all runs, so they sit on top and are three bar widths wide.
            foreach (var y in manualData.Keys)
            {
                Graphics.FillRectangle(manualData[y], mmPlaceX, y, mmLineWidth * 3, scalePointSize);
            }

            InvalidateGrapthics();
        }

        /// <summary>
        /// Releases the designer container if one was assigned, then lets the base control dispose
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets designer scaling and the control name, wrapped in BeginInit/EndInit on the
        /// inherited picture box and a layout suspension.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)this.pictureBox).BeginInit();
            this.SuspendLayout();
            // 
            // DepthControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DepthControl";
            ((ISupportInitialize)this.pictureBox).EndInit();
            this.ResumeLayout(false);

        }
    }
}
