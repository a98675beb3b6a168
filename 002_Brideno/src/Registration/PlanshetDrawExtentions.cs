/*
 * Renders a recording session over a depth range into a PNG with SkiaSharp. The PNG joins three
 * bitmaps: a header table of curve names and ruler labels, a depth column, and a field of per-road
 * grids. The depth column holds a grid, time and depth labels and a coloured mark strip, and
 * drawing tasks are painted over the field grids. Depths become pixel rows through UnitConvert,
 * relative to the context's DepthPosition, and each curve type has its own builder that returns a
 * task, or no task when the curve's road number is out of range or the road is hidden.
 * SavePlanshetDrawingToPNG paints the grid before the tasks and the tasks in list order, so later
 * groups cover earlier ones. The static lastAboveRoadPosition is shared state: CreateTableBitmap
 * resets it and each DrawGrid call for an above road advances it.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Brideno.Registration
{
	public static class PlanshetDrawExtentions
    {
        public static void DrawTextAlignTop(this SKCanvas canvas, string text, float x, float y,SKFont font, SKPaint paint)
        {
            var metrics = font.Metrics;
            // SkiaSharp reports Ascent as a negative distance above the baseline, so subtracting
            // it moves the baseline down until the top of the glyphs sits at y rather than the
            // baseline.
            float text_y = y - metrics.Ascent;
            canvas.DrawText(text, x, text_y, font, paint);
        }

        public static void DrawDepthBitmap(this SKBitmap bmp , decimal heightCM, decimal widthCm, PlanshetDrawingContext context, DepthDiapason diap)
        {
            // Layers go onto the same bitmap in a fixed order: this pass clears the bitmap first,
            // then labels and the mark strip are drawn over it, so reordering these calls would
            // erase the earlier layers.
            RenderDepthCanvas(heightCM, bmp, context.UnitConvert, Reg3Config.Instance.ColorSettings);
            DrawDepthMarks(heightCM, bmp, context, Reg3Config.Instance.ColorSettings);
            DrawMMLine(heightCM, widthCm, bmp, diap, context);
        }

      
        /// <summary>
        /// Builds an outline-only pen; callers that need a filled paint change Style afterwards, as
        /// DrawGrid does.
        /// </summary>
        static SKPaint CreateSkPaint(Color col,decimal width)
        {
            SKPaint paint = new SKPaint();
            paint.Color = col.ToSkColor();
            paint.StrokeWidth = (float)width;
            paint.Style = SKPaintStyle.Stroke;
            return paint;
        }
        private static void RenderDepthCanvas( decimal heightCm, SKBitmap bmp, UnitConvert uc, PlanshColorSettings colorSettings)
        {
            // Without a converter nothing is drawn, not even the background clear.
            if (uc is null) return;
            decimal lineWidth = new decimal(2);
            using (SKCanvas canvas = new SKCanvas(bmp))
            {
                canvas.Clear(colorSettings.BackColor.ToSkColor());
                float start_pos = (uc.CmToPointsF(0M) + 1);
                float end_pos = uc.CmToPointsF(heightCm);
                SKPaint pen = CreateSkPaint(colorSettings.GridColor, lineWidth);

                // The height is truncated to whole centimetres and a line is drawn at each even
                // centimetre, so 7.6 cm gives i = 0..6 and lines at 0, 2, 4 and 6 cm.
                int h = (int)heightCm;

                for (var i = 0; i < h; i++)
                {
                    float y_pos = (uc.CmToPointsF(1) * i);
                    if (i % 2 == 0) canvas.DrawLine(start_pos, y_pos, end_pos, y_pos, pen);
                }
                // A vertical line one pixel from the left edge spans the full height of the
                // column.
                canvas.DrawLine(1, 0, 1, uc.CmToPointsF(heightCm), pen);
            }        }

        private static void DrawDepthMarks(decimal heightCm, SKBitmap bmp, PlanshetDrawingContext context, PlanshColorSettings colorSettings)
        {
            double depth_cm = context.DepthPosition;
            // Label size follows the converter's resolution; depth text uses a font 1.8 times
            // larger than time text.
            float textSzie = context.UnitConvert.Resolution / 3;         
            SKTypeface tf = SKTypeface.FromFamilyName("Tahoma");
            SKFont font = new SKFont(tf, textSzie);
            SKFont font_s = new SKFont(tf, textSzie*1.8f);

            using (SKCanvas canvas = new SKCanvas(bmp))
            {
                SKPaint brush = new SKPaint();
                brush.Color = SKColors.DarkSlateBlue;
                brush.Style = SKPaintStyle.Fill;
                SKPaint brush_curr = new SKPaint();
                brush_curr.Color = colorSettings.TextColor.ToSkColor();
                brush_curr.Style = SKPaintStyle.Fill;
                int h = (int)heightCm;
                // Marks fall every 2 cm, matching the grid lines. Label depth for mark i is
                // DepthPosition / 100 plus i * Scale / 100; with DepthPosition 150000 and Scale
                // 200, i = 2 gives 1504, and the lookup below multiplies back to 150400.
                double abs_pos = depth_cm / 100;
                for (var i = 0; i < h; i+=2)
                {
                    int y_pos = context.UnitConvert.CmToPoints(1) * i;
                    double new_pos = abs_pos + i * (double)context.UnitConvert.Scale / 100;

                    // The mark at the top edge gets no label.
                    if (i != 0)
                    {
                        string trueDepthStr = "";
                        var data = context.Session.GetData((int)(new_pos * 100));
                        // Pixel inset scaled by the global ScaleFactor; twice the inset is the
                        // left offset of the text, and one inset is the gap from the grid line.
                        int ind = (int)(4M * (decimal)UnitConvert.ScaleFactor);


                        if (data != null)
                        {
                            // Record time at this mark, long format under Russian settings and
                            // short otherwise, drawn just below the grid line by one text height
                            // plus the inset.
                            var currDepth = StringExtentions.IsRussian ? data.Time.ToLongTimeString() : data.Time.ToShortTimeString();
                            font.GetFontMetrics(out SKFontMetrics metrics);
                            var ascent = Math.Abs(metrics.Ascent);
                            var descent = metrics.Descent;
                            float text_height = ascent + descent;
                            brush.TextAlign = SKTextAlign.Left;
                            
                            canvas.DrawText(currDepth, ind * 2, y_pos + text_height + ind, font, brush);
                            // For time-registered sessions the record's TrueDepth divided by 100
                            // replaces the computed depth; if no record was found, the string
                            // stays empty and the label below becomes [].
                            if (context.Session.RegistredByTime) trueDepthStr = (data.TrueDepth / 100).ToString();
                        }


                        // Depth labels appear only for depth-sampled sessions and sit above the
                        // grid line; depths under 1000 keep one decimal, larger ones are rounded
                        // to whole numbers.
                        if (context.Session.SamplingType == SamplingType.Depth)
                        {
                            int dn = new_pos < 1000 ? 1 : 0;
                            var text = Math.Round(new_pos, dn).ToString();
                            if (context.Session.RegistredByTime)         
                                text = "[" + trueDepthStr + "]";
                            
                            brush_curr.TextAlign = SKTextAlign.Left;
                            canvas.DrawText(text, ind * 2, y_pos - ind, font_s, brush_curr);
                           
                        }
                    }
                }
            }

        }

        /// <summary>
        /// The first matching flag wins, so a mark with both MMPresent and Error is blue; a mark
        /// with none of these flags is light green.
        /// </summary>
        private static SKColor GetMMColor(MMark mm)
        {
            if (mm.MMPresent) return SKColors.Blue;
            if (mm.Window)    return SKColors.OrangeRed;
            if (mm.Error)     return SKColors.Gold;
            return SKColors.LightGreen;
        }
        private static void DrawMMLine(decimal heightCm, decimal widthCm, SKBitmap bmp, DepthDiapason diap, PlanshetDrawingContext context)
        {
            bool draw_fields = true;
            int depth_cm = context.DepthPosition;
            UnitConvert uc = context.UnitConvert;
            RecSession selected_session = context.Session;
            if (selected_session == null) return;

            using (SKCanvas canvas = new SKCanvas(bmp))
            {
                // The strip sits near the right edge, two field widths plus one pixel in from the
                // bitmap width; with Resolution 64, fieldWidth and margin are both 8 pixels.
                int fieldWidth = (int)(4 * uc.Resolution / 32d); 
                int margin = (int)Math.Round(4 * uc.Resolution / 32d);
                int fieldPosition = uc.CmToPoints(widthCm) - fieldWidth * 2 - 1;
                var fieldHeight = uc.DepthToPoints(selected_session.Step);
                var currColor = SKColors.Transparent;
                var brushA = new SKPaint() { Color = currColor, Style = SKPaintStyle.Fill };

                // startPosR is the top pixel of the open colour run and currColor its colour;
                // Transparent means no run is open.
                var startPosR = uc.DepthToPoints(selected_session.RoundToStep(diap.Up) - depth_cm);
                var oP = new SKPaint() { Color = SKColors.Red, Style = SKPaintStyle.Fill };
                var blackB = new SKPaint() { Color = SKColors.Black };
                var currFieldPosition = startPosR;
                // Pixel rows of marks with MMPresent, keeping the first mark per row; they are
                // drawn after every run so they sit on top.
                var mmPOs = new Dictionary<int, SKPaint>();
                
                // Walks every session step from the rounded top of the range through diap.Down
                // inclusive.
                for (var i = selected_session.RoundToStep(diap.Up); i <= diap.Down; i += selected_session.Step)
                {
                    currFieldPosition = uc.DepthToPoints(i - depth_cm);

                    MMark mark = selected_session.GetMM(i);
                    if (mark != null)
                    {
                        // A colour change closes the open run at this step's pixel and opens a new
                        // one, while marks with MMPresent never change the run, which continues
                        // through them. Example with step 10 and diap.Down 130: Window at 100 and
                        // 110, no mark at 120 and Error at 130 give an orange-red run from 100 to
                        // 120 and a gold run that starts and ends at 130, so the last step's own
                        // height stays unfilled.
                        if (GetMMColor(mark) != currColor && !mark.MMPresent)
                        {
                            if (currColor != SKColors.Transparent & draw_fields)
                                canvas.DrawRect(fieldPosition, startPosR, fieldWidth, currFieldPosition - startPosR, brushA);
                            startPosR = currFieldPosition;
                            currColor = GetMMColor(mark);
                             brushA = new SKPaint() { Color = currColor};
                        }

                        if (mark.MMPresent)
                        {
                            if (!mmPOs.ContainsKey(currFieldPosition))
                            {
                                // Manually set marks get red, others black.
                                mmPOs.Add(currFieldPosition, mark.IsManual ? oP : blackB);
                            }
                        }
                    }
                    else
                    {
                        //если пришли к пропуску, а до этого был поcтавленный цвет - закрашиваем
                        if (currColor.ToDrawingColor() != Color.Transparent & draw_fields)
                            canvas.DrawRect(fieldPosition, startPosR, fieldWidth, currFieldPosition - startPosR, brushA);
                        // With the run reset to Transparent, the next mark that is not blue opens
                        // a fresh run at its own step.
                        currColor = Color.Transparent.ToSkColor();
                        brushA = new SKPaint() { Color = currColor , Style = SKPaintStyle.Fill };

                        startPosR = currFieldPosition;
                    }
                }
                // пришли к концу диапазона идних, дорисовываем прямоугольник 
                if (currColor.ToDrawingColor() != Color.Transparent & draw_fields)
                    canvas.DrawRect(fieldPosition, startPosR, fieldWidth, currFieldPosition - startPosR, brushA);

                foreach (var startPos in mmPOs.Keys)
                {
                    // Each MM tick is three field widths wide and margin pixels tall, starting at
                    // the strip's left edge.
                    canvas.DrawRect(fieldPosition, startPos, fieldWidth * 3, margin, mmPOs[startPos]);
                }
            }
        }

        public static void SavePlanshetDrawingToPNG(this Planshet plt, string fileName, PlanshetDrawingContext context, DepthDiapason diap)
        {
            // Only roads that are not Above get a background grid in the field; tasks are drawn
            // after the grid and in list order, so later tasks paint over earlier ones.
            List<DrawingTask> tasks = plt.GetDrawingTasks(context, context.Session, diap);
            UnitConvert uc = context.UnitConvert;
            // The field spans the planshet's MaxPosition in centimetres and the full pixel height;
            // the depth column is DepthWidth_CM wide.
            SKBitmap field_bmp = new SKBitmap( uc.CmToPoints(plt.MaxPosition), context.HeightPix, SKColorType.Bgra8888, SKAlphaType.Opaque);
            SKBitmap depth_bmp = new SKBitmap( uc.CmToPoints(DepthWidth_CM), context.HeightPix, SKColorType.Bgra8888, SKAlphaType.Opaque);
            // The depth column height in cm is converted back from HeightPix so its grid lines up
            // with the field.
            DrawDepthBitmap(depth_bmp, uc.PointsToCM(context.HeightPix), DepthWidth_CM, context, diap);
            using (SKCanvas field_canvas = new SKCanvas(field_bmp))
            {
                field_canvas.Clear(SKColors.White);
                foreach (var r in plt.Roads)
                    if (!r.Above) DrawRoadGrid(r, field_canvas, uc, context.HeightPix, Reg3Config.Instance.ColorSettings);   
            }
            foreach (var task in tasks)
                task.Draw(field_bmp);

            SKBitmap table_bmp = CreateTableBitmap(plt, uc);

            // Layout: the header table occupies the top right above the field, the depth column
            // sits below the table on the left, and the top-left corner stays white.
            int bmp_width = depth_bmp.Width + field_bmp.Width;
            int bmp_height = context.HeightPix + table_bmp.Height;
            using (SKBitmap join_bmp = new SKBitmap(bmp_width, bmp_height,false))
            {
                using (SKCanvas canvas = new SKCanvas(join_bmp))
                {
                    canvas.Clear(SKColors.White);
                    canvas.DrawBitmap(table_bmp, depth_bmp.Width, 0); // table is ALWAYS( above ) headers and other bitmaps
                    canvas.DrawBitmap(depth_bmp, 0, table_bmp.Height);
                    canvas.DrawBitmap(field_bmp, depth_bmp.Width, table_bmp.Height);
                    join_bmp.SaveToPng( fileName);
                }
            }
        }

        public static void SaveToPng(this SKBitmap  bitmap, string filePath, int quality = 100)
        {
            // Encodes the bitmap as PNG straight into the file stream; quality is passed on to the
            // encoder.
            using (var stream = File.OpenWrite(filePath))
            {
                bitmap.Encode(stream, SKEncodedImageFormat.Png, quality);
            }
        }

        public static List<DrawingTask> GetDrawingTasks(this Planshet plt,
            PlanshetDrawingContext context,
        RecSession s, DepthDiapason diap)
        {
            // Builds one task per curve for each renderer and drops null results, which come from
            // out-of-range or hidden roads.
            List<DrawingTask> tasks = new List<DrawingTask>();

            var acoustics = plt.DrawingCurves.OfType<Acoustic>();
            var scans = plt.DrawingCurves.OfType<ScanView>();
            // Quality tasks are built only for line curves whose QualityDraw is enabled.
            var quality = plt.DrawingCurves.Where(c => c is LineCurve).Select(c => c as LineCurve).Where((c) => c.QualityDraw.Enabled);
            
            // Each group is rendered in parallel with PLINQ; without AsOrdered, the order of tasks
            // inside a group is not tied to the order of the curve list.
            var tAcoustics = acoustics.AsParallel().Select((ac) => DrawSession(ac, s, context, diap)).Where((task) => task != null).ToList();
            var tScans = scans.AsParallel().Select((scan) => DrawSession(scan, s, context, diap)).Where((task) => task != null).ToList();
            var tQual = quality.AsParallel().Select((scan) => DrawSessionQuality(scan, s, context, diap)).Where((task) => task != null).ToList();

            // Append order fixes the paint order in SavePlanshetDrawingToPNG: scans, acoustics,
            // quality marks, text values and finally lines, so line curves end up on top.
            tasks.AddRange(tScans);
            tasks.AddRange(tAcoustics);
            tasks.AddRange(tQual);

            var lines = plt.DrawingCurves.OfType<LineCurve>().ToArray();
            var lTasks = lines.AsParallel().Select((lc) => DrawSession(lc, s, context, diap)).Where((task) => task != null).ToList();
            var vTasks = lines.Where((lc) => lc.DrawTextValues).AsParallel().Select((lc) => DrawSessionTextVals(lc, s, context, diap)).Where((task) => task != null).ToList();
            tasks.AddRange(vTasks);
            tasks.AddRange(lTasks);
            return tasks;
        }

        private static SKBitmap CreateTableBitmap(Planshet plt, UnitConvert uc)
        {
            var width = uc.CmToPoints(plt.MaxPosition);
            // The header is one centimetre per row: MaxCurvesInRoad rows for ordinary roads plus
            // AboveCurvesCount rows for above roads.
            var height = uc.CmToPoints(plt.MaxCurvesInRoad + plt.AboveCurvesCount);
            SKBitmap result = new SKBitmap(width, height, SKColorType.Bgra8888, SKAlphaType.Opaque);
            // DrawGrid advances this shared counter for each above road, so it must start at zero
            // for every table.
            lastAboveRoadPosition = 0;
            using (SKCanvas canvas = new SKCanvas(result))
            {
                canvas.Clear(SKColors.White);

            }
            // The road index passed to DrawGrid is zero-based, while curves refer to roads by
            // one-based numbers.
            for (int i = 0; i < plt.Roads.Count; i++)
            {
                if (plt.Roads[i].Visible)
                {
                    DrawGrid(result, i, plt, uc, Reg3Config.Instance.ColorSettings);
                }

            }

            return result;
        }

        static void DrawGrid(SKBitmap bmp,int r,Planshet plt,  UnitConvert uc, PlanshColorSettings colorSettings)
        {
            decimal lineWidth = 1M;

            Road currRoad = plt.Roads[r];
            int startMargin = 2;
            int textMargin = 4;
            double textSize = (uc.Resolution / 1.8);
            int textMarginAdded = 1;
            // Curves drawn on this road; road numbers on curves are one-based, hence r + 1.
            var cvs = plt.DrawingCurves.Where((c) => c.Road == (r + 1)).ToArray();
            // Each curve row is 1 cm tall in pixels.
            int dy = uc.CmToPoints(lineWidth);
                      
            SKPaint mainBorderPen = CreateSkPaint(colorSettings.BorderColor, 1);
            var maxWidth = plt.MaxPosition;
            using (SKCanvas canvas = new SKCanvas(bmp))
            {
                for (var i = 0; i < cvs.Length; i++)
                {
                    var c = cvs[i];

                    SKPaint lineColor = CreateSkPaint(c.LineColor, 1);
                    lineColor.Style = SKPaintStyle.Fill;
                    SKTypeface tf = SKTypeface.FromFamilyName("Tahoma");
                    SKFont font = new SKFont(tf, 16);

                    // Rows of ordinary roads stack upward from the bitmap bottom: with dy 38 and
                    // height 152, curve 0 starts at 114 and curve 1 at 76. Above roads instead
                    // stack downward from where the previous above road ended.
                    int pos_vert = (bmp.Height - dy * (i + 1));
                    if (currRoad.Above)
                    {
                        pos_vert = lastAboveRoadPosition + dy * i;
                    }

                    int pos = uc.CmToPoints(currRoad.StartPosition);

                    // Stores on the curve where its value text belongs: two pixels left of the
                    // road end, at the row top.
                    c.ValueTextPosition = new Point(uc.CmToPoints(currRoad.EndPosition) - 2, pos_vert);
                    var uplRect = new SKRect( pos - 1, pos_vert, pos - 1 + uc.CmToPoints(currRoad.RoadWidth), pos_vert + dy);
                 
                    canvas.DrawRect(uplRect, mainBorderPen);
                    var name = c.Name;
                    if (c.Unit != string.Empty)
                    {
                        name += "  " + c.Unit;
                    }
                
                    canvas.DrawTextAlignTop(name, textMargin + pos, pos_vert, font, lineColor);

                    // One ruler label every startMargin (2) cm, both ends included, so a 10 cm
                    // road gets 6 labels at 0, 2, ..., 10 cm; roads 1 cm wide or narrower get
                    // none.
                    var labeCount = (int)(currRoad.RoadWidth / startMargin + 1M);
                    if (currRoad.RoadWidth > 1)
                        for (int n = 0; n < labeCount; n++)
                        {
                            string text = c.GetRulerLabelText(n, labeCount);
                            var pos2 = 0;
                            int vertOffset = textMargin;
                            SKTextAlign txFmt = SKTextAlign.Left;
                            // The first label is left-aligned and nudged right, middle ones are
                            // centred, and the last is right-aligned and nudged left; a single
                            // label is treated as the last.
                            if (n > 0)
                            {
                                vertOffset = 0;
                                txFmt = SKTextAlign.Center;
                            }
                            if (n == labeCount - 1)
                            {
                                txFmt = SKTextAlign.Right;
                                vertOffset = -textMargin;
                            }

                            int x = pos2 + textMarginAdded + uc.CmToPoints(startMargin * n) + pos + vertOffset;
                            int y = pos_vert + uc.CmToPoints(1);

                            font.GetFontMetrics(out SKFontMetrics metrics);

                            // y is the row bottom, and subtracting the descent keeps descenders
                            // inside the row.
                            float tTop = (y) - metrics.Descent;

                            lineColor.TextAlign = txFmt;
                            canvas.DrawText(text, x, tTop, font, lineColor);
                        }
                }
            }
            // Moves the shared above-row cursor past this road's rows so the next above road
            // starts below them.
            if (currRoad.Above) lastAboveRoadPosition += cvs.Length * dy;
        }

        public static void DrawRoadGrid(this Road r, SKCanvas  canvas, UnitConvert uc, int heihgtPix, PlanshColorSettings colorSettings)
        {
            // Chart height in cm, which sets how many horizontal lines fit.
            decimal mainLineKm = uc.PointsToCM(heihgtPix);
            decimal scaleFactor = Math.Round((decimal)UnitConvert.ScaleFactor);

            if (!r.Visible) return;
            SKPaint pen = CreateSkPaint(colorSettings.BorderColor, scaleFactor * 2);
            // Grid spacing of 0.5 cm.
            decimal linewidth_cm = new decimal(5, 0, 0, false, 1);
            float linewidth_px = uc.CmToPointsF(linewidth_cm);
            // Vertical lines from 0 to RoadWidth inclusive: a 6 cm road gets 13 lines, and every
            // fourth one (each 2 cm) uses the thick pen.
            int numLines = (int)(r.RoadWidth / linewidth_cm) + 1;
            SKPaint thinPen = CreateSkPaint(colorSettings.GridColor, scaleFactor);
            SKPaint thickPen = CreateSkPaint(colorSettings.GridColor, scaleFactor * 2);
            int road_start_pos = uc.CmToPoints(r.StartPosition);
            if (r.ScaleType == ScaleType.Linear)
            {
                for (int i = 0; i < numLines; i++)
                {
                    SKPaint p = i % 4 == 0 ? thickPen : thinPen;
                    int dist_px = (int)(linewidth_px * i);
                    int pos_px = road_start_pos + dist_px;
                    canvas.DrawLine(pos_px, 0, pos_px, heihgtPix, p);
                }
            } else if (r.ScaleType == ScaleType.Logarithmic)
            {
                // Выделяем линиями каждые 4 сантиметра в лог масштабе.
                decimal lineWidthLog = 4M;
                // Each 4 cm block stands for one decade.
                int lineWidthPix = uc.CmToPoints(lineWidthLog);
                // numLinesInLogScale is 9, giving lines at 4 * log10(k) cm for k = 1..9, that is
                // 0, about 1.2, 1.9, ... up to about 3.82 cm into each block; lines past the road
                // end are skipped.
                int numLinesInLogScale = (int)(lineWidthLog / linewidth_cm) + 1;
                int roadEnd = uc.CmToPoints(r.EndPosition);

                decimal logScaleStart = r.StartPosition;
                while (logScaleStart < r.EndPosition)
                {
                    int log_scale_start_px = uc.CmToPoints(logScaleStart);

                    for (int i = 1; i <= numLinesInLogScale; i++)
                    {
                        int x = (int)(log_scale_start_px + lineWidthPix * Math.Log10(i));
                        if (x < roadEnd)
                        {
                            canvas.DrawLine(x, 0, x, heihgtPix, thinPen);
                        }
                    }

                    int posPx = uc.CmToPoints(logScaleStart);
                    // Thick line at each decade start; the while condition keeps these inside the
                    // road.
                    canvas.DrawLine(posPx, 0, posPx, heihgtPix, thickPen);

                    logScaleStart += lineWidthLog;
                }
            }

            // Горизонтальные линии разметки!
            {
                // Horizontal lines every 0.5 cm from the top, the count truncated to what fits,
                // with every fourth one thick.
                int numLinesHor = (int)(mainLineKm / linewidth_cm);
                for (int i = 0; i < numLinesHor; i++)
                {
                    SKPaint p = i % 4 == 0 ? thickPen : thinPen;
                    float distPx = linewidth_px * i;
                    canvas.DrawLine(road_start_pos, distPx, uc.CmToPointsF(r.EndPosition), distPx, p);
                }
            }
            // Border around the whole road, drawn last so it covers grid lines at the edges.
            canvas.DrawRect(uc.CmToPoints(r.StartPosition),0, uc.CmToPoints(r.EndPosition - r.StartPosition), heihgtPix, pen);
        }

        public static DrawingTask DrawSessionQuality(this LineCurve lc, RecSession s, PlanshetDrawingContext graph, DepthDiapason diap)
        {
            QualityDrawSettings settings = lc.QualityDraw;
            UnitConvert uc = graph.UnitConvert;

            // Out-of-range road numbers and missing or hidden roads yield no task.
            if (lc.Road <= 0 || lc.Road > graph.Planshet.Roads.Count) return null;
            Road r = graph.Planshet.GetRoad(lc.Road);
            if (r == null || !r.Visible) return null;

            int markOffset = uc.CmToPoints(r.StartPosition + settings.PositionCM);
            // Quality cells are 0.5 cm tall.
            decimal markSize_CM = new decimal(5, 0, 0, false, 1);
            // Although named in cm, this margin is converted from pixels, so 32 pixels are covered
            // above and below the visible range.
            decimal depthBreakTh_CM = 32;
            // The top is the visible start snapped to a 0.5 cm multiple by truncation, which moves
            // toward zero: 1.3 cm becomes 1.0 and -1.3 becomes -1.0, before the margin is
            // subtracted.
            decimal top = (int)(uc.DepthToCM(diap.Up - graph.DepthPosition) / markSize_CM) * markSize_CM - uc.PointsToCM((int)depthBreakTh_CM);
            decimal end = uc.DepthToCM(diap.Down - graph.DepthPosition) + uc.PointsToCM((int)depthBreakTh_CM);
            // Search radius for a value: half a cell, in depth units.
            int markDepSize = uc.CmToDepth(markSize_CM / 2);
            int markOffSetPix = uc.CmToPoints(markSize_CM);
            int markWidth = uc.CmToPoints(settings.WidthCM);

            DrawingTaskQuality result = new DrawingTaskQuality(markOffset, markOffSetPix, markWidth);

            for (decimal position = top; position < end; position += markSize_CM)
            {
                // Depth at the cell centre, shifted by the curve's record point offset.
                int middlePos = uc.CmToDepth(position + markSize_CM / 2) + graph.DepthPosition - lc.RecordPointCm;

                double? val = GetMiddleValue(lc.Name, s, middlePos, markDepSize);

                if (val != null)
                {
                    // The first settings item matching the value supplies the background colour
                    // and, optionally, a mask recoloured with MaskColor and encoded to PNG bytes.
                    QualityValueItem item = settings.Items.GetMatchItem(val.Value);

                    if (item != null)
                    {
                        byte[] maskVals = null;
                        if (item.Mask != null)
                        {
                            item.Mask.SetColor(item.MaskColor);
                            maskVals = item.Mask.GetMaskImagePngData();
                        }
                        // y is the cell top in pixels.
                        result.Add(item.BackColor, uc.CmToPoints(position), maskVals);
                    }
                }
            }
            return result;
        }


        public static DrawingTask DrawSession(this LineCurve lc, RecSession s, PlanshetDrawingContext graph, DepthDiapason diap)
        {
            if (lc.Road <= 0 || lc.Road > graph.Planshet.Roads.Count) return null;
            Road r = graph.Planshet.GetRoad(lc.Road);
            if (r == null || r.RoadWidth <= 0 || !r.Visible) return null;
            // Pen width in pixels scales with ScaleFactor, is truncated, and is doubled for the
            // selected curve.
            int pointWidth = (int)(lc.LineWidth * UnitConvert.ScaleFactor);
            if (lc.IsSelected) pointWidth *= 2;
            DrawingTaskLines result = new DrawingTaskLines(lc.LineColor, pointWidth) { CurveName = lc.Name };


            UnitConvert uc = graph.UnitConvert;
            List<Point> points = new List<Point>();
            int? prevY = null;
            float posx = uc.CmToPointsF(r.StartPosition);
            int recPointsOffset = 0;
            DateTime? prevTime = null;
            int stepGr = 1;
            // 64 pixels beyond the requested range are drawn on each side, clamped to 64 pixels
            // beyond the bitmap, so lines run on past the edges.
            int depthBreakThreshold = 64;
            int pixStart = uc.DepthToPoints(diap.Up - graph.DepthPosition) - depthBreakThreshold;
            if (pixStart < -depthBreakThreshold) pixStart = -depthBreakThreshold;
            int pixEnd = uc.DepthToPoints(diap.Down - graph.DepthPosition) + depthBreakThreshold;
            if (pixEnd > graph.HeightPix + depthBreakThreshold) pixEnd = graph.HeightPix + depthBreakThreshold;
            long lastDepth = uc.PointsToDepth(pixStart) + graph.DepthPosition - lc.RecordPointCm;
            long lastStep = -10000;
              bool step_grafic = Reg3Config.Instance.DrawCurveWithSteps;

            // Moves pixStart forward to the first pixel whose rounded depth differs from that of
            // the starting pixel, so drawing begins at a step boundary; if the whole range lies in
            // one step, pixStart stays unchanged.
            long prevStepHelper = long.MinValue;
            for (int i = pixStart; i < pixEnd; i += stepGr)
            {
                var besl_maynuli = s.RoundToStep(uc.PointsToDepth(i) + graph.DepthPosition - lc.RecordPointCm);

                if (prevStepHelper != long.MinValue)
                {
                    if (besl_maynuli != prevStepHelper)
                    {
                        pixStart = i;
                        break;
                    }
                    else
                    {
                        prevStepHelper = besl_maynuli;
                    }
                }
                else
                {
                    prevStepHelper = besl_maynuli;
                }
            }


            for (int i = pixStart; i < pixEnd; i+= stepGr) // point loop
            {
                
                try
                {
                    // Without step mode only the first pixel row of each step yields a point; with
                    // DrawCurveWithSteps every pixel row does, which draws a staircase.
                    long ipos = s.RoundToStep(uc.PointsToDepth(i) + graph.DepthPosition - lc.RecordPointCm);
                    // обработка шага (ну или не шага =) )
                    if (!step_grafic && ipos == lastStep) continue;
                    lastStep = ipos;

                    // Depth of the next pixel row; every step from ipos to endPos inclusive is
                    // read.
                    long endPos = s.RoundToStep(uc.PointsToDepth(i + stepGr) + graph.DepthPosition - lc.RecordPointCm);
                    double[] currValues = new double[0];
                    List<double> lvs = new List<double>();
                    int itern = 0;
                    for (long ic = ipos; ic <= endPos; ic += s.Step) // step loop
                    {
                        itern++;
                        var curr = lc.GetValue(s, ic);
                        if (curr != null)
                        {
                            lvs.Add((double)curr);
                            // Unless ExactlyPainting is set, the first value found is enough.
                            // Otherwise every value is gathered and reduced to min and max, so a
                            // pixel row covering several steps draws their full spread as two
                            // points.
                            if (!lc.ExactlyPainting) break;
                        }
                    }

                    if (lvs.Count == 1) { currValues = new double[] { lvs[0] }; }
                    else if (lvs.Count > 1) currValues = new double[] { lvs.Min(), lvs.Max() };

                    // With no value at this step, lastDepth is not advanced, so the gap is
                    // measured from the last step that had data; the points go to the result once
                    // that gap exceeds Curve.DepthBreakThreshold.
                    if (currValues.Length == 0)
                    {
                        // если это последняя точка в разрыве  - добавляем текущую линию в тканиуцу задачу.
                        if (points.Count > 0 && Math.Abs((ipos - lastDepth)) > Curve.DepthBreakThreshold) result.AddPoints(points);
                        continue;
                    }


                    // Time gaps longer than TimeDiffThreshold seconds also pass the points on,
                    // except in time-registered sessions.
                    DateTime ct = lc.GetTime(s, ipos, endPos);
                    lastDepth = ipos;
                    if (prevTime != null)
                    {
                        var diff = (decimal)Math.Abs((prevTime.Value - ct).TotalSeconds);
                        // во время регистрации по времени - разрывы игнорируются
                        if (!s.RegistredByTime && diff > lc.TimeDiffThreshold)
                        {
                            result.AddPoints(points);
                        }
                    }
                    prevTime = ct;


                    foreach (var val in currValues)
                    {
                        double dval = val;
                        // NaN and infinite values are skipped; under the log scale a negative
                        // input gives NaN and is skipped as well.
                        if (double.IsNaN(dval) ||
                            double.IsInfinity(dval) ||
                            double.IsNegativeInfinity(dval)) continue;

                        if (lc.CurveScale == ScaleType.Logarithmic)  dval = Math.Log10(dval);
                        if (double.IsNaN(dval)) continue;

                       
                        // Offset in cm from the road start: (value - CountStart) / ValueCost * 2,
                        // so CountStart 0, ValueCost 10 and value 25 give 5 cm. The log scale
                        // doubles it again, so with ValueCost 1 each decade spans 4 cm, matching
                        // the 4 cm decades of DrawRoadGrid.
                        decimal rad = (((decimal)dval - lc.CountStart) / lc.ValueCost) * 2;
                        if (lc.CurveScale == ScaleType.Logarithmic) rad *= 2.0M;

                        if (lc.FixedScale)
                        {
                            if (rad < 0) rad = 0;
                            if (rad > r.RoadWidth) rad = r.RoadWidth;
                        }

                        // Number of road widths the offset spans, truncated toward zero; with
                        // FixedScale the offset was clamped, so this is 0, or 1 exactly at the
                        // right edge.
                        int i_rad_in_road_width = (int)(rad / r.RoadWidth);

                        if (!lc.FixedScale)
                        {
                            // Otherwise the curve wraps: with width 10, 25 becomes 5 in band 2,
                            // and -3 becomes 7 in band -1.
                            rad = rad % r.RoadWidth;

                            if (rad < 0.0M)
                            {
                                rad = r.RoadWidth + rad;
                                i_rad_in_road_width--;
                            }
                        }


                        float rx = uc.CmToPointsF(rad);

                        if (!lc.FixedScale)
                        {
                            // When the band changes between points, the line is carried to the
                            // right edge if the band rose or to the left edge if it fell. The
                            // points so far are passed to the result, and the next segment starts
                            // from the opposite edge on the same pixel row.
                            if (prevY != null && prevY.Value != i_rad_in_road_width)
                            {
                                recPointsOffset++;

                                // костыли для прямой кривой
                                int rdir = i_rad_in_road_width - prevY ?? 0;
                                int rdirInt = rdir > 0 ? 1 : 0;
                                points.Add(new Point((int)(Math.Round(posx + rdirInt * uc.CmToPointsF(r.RoadWidth))), i)); // рисуем линяю до края

                                result.AddPoints(points);

                                points.Add(new Point((int)Math.Round(posx + Math.Abs(rdirInt - 1) * uc.CmToPointsF(r.RoadWidth)), i)); // рисуем прямую  с этого края
                            }
                        }

                        AddPointOpt(points, (int)(Math.Round(posx + rx)), i);

                        prevY = i_rad_in_road_width;
                    }
                }
                catch (Exception ex)
                {
                    // A failure is recorded on the curve and the loop goes on with the next pixel
                    // row.
                    lc.AddError("Ошибка при отрисовке кривой\r\n" + ex.Message);
                }
            }

            // Passes the last open segment to the result.
            result.AddPoints(points);

            return result;
        }

        public static void AddPointOpt(List<Point> p, int x, int y)
        {
            // Trims redundant points: an exact repeat of the last point is dropped, and when the
            // last two points and the new one share an X, the middle one is removed, so
            // (5,10),(5,11) plus (5,12) leaves (5,10),(5,12).
            var lastCount = p.Count;
            // удаляем сразу следующие точки с тем же игриком.
            if (lastCount > 0) { if (p[lastCount - 1].X == x) { if (p[lastCount - 1].Y == y) return; } };
            // Если 3 точек на одной вертикали - удаляем по одной из центра.
            if (lastCount > 1) { if (p[lastCount - 1].X == x) { if (p[lastCount - 2].X == x) p.RemoveAt(lastCount - 1); } }
            p.Add(new Point(x, y));
        }

        public static Color GetChangedColor(this LineCurve lc)
        {
            // Returns the line colour with blue nudged by one, 0 becoming 1 and anything else
            // dropping by 1; the alpha is not carried over, so the result is opaque.
            byte b = lc.LineColor.B;
            if (b == 0)
            {
                b++;
            }
            else
            {
                b--;
            }

            return Color.FromArgb(lc.LineColor.R, lc.LineColor.G, b);
        }

        public static double? GetMiddleValue(string name, RecSession s, long depth, long depth_size)
        {
            // Searches outward from depth in session steps, checking depth + i before depth - i at
            // each distance, and returns the first value found. Offsets stay below depth_size, so
            // with Step 10 and depth_size 25 the offsets 0, 10 and 20 are tried, and a depth_size
            // of 0 or less returns null at once.
            for (int i = 0; i < depth_size; i += s.Step)
            {
                var val = s.GetValue(name, depth + i);
                if (val != null)
                {
                    return val.Value;
                }
                var val2 = s.GetValue(name, depth - i);
                if (val2 != null)
                {
                    return val2.Value;
                }
            }

            return null;
        }

        public static DrawingTask DrawSessionTextVals(this LineCurve lc, RecSession s, PlanshetDrawingContext graph, DepthDiapason diap)
        {
            UnitConvert uc = graph.UnitConvert;

            // Font size scales with resolution and is 10 at resolution 32.
            float fontSize = 10 * uc.Resolution / 32;

            DrawingTaskStrings result = new DrawingTaskStrings(lc.GetChangedColor(), fontSize, uc);
            
            // Curves with text values disabled, or without a visible road of positive width,
            // produce no task.
            if (!lc.DrawTextValues || lc.Road <= 0 || lc.Road > graph.Planshet.Roads.Count) return null;
            Road r = graph.Planshet.GetRoad(lc.Road);
            if (r == null || r.RoadWidth <= 0 || !r.Visible) return null;
            int start = uc.CmToPoints(r.StartPosition + lc.DrawTextValuesOffset);

            // One text per 0.5 cm cell, starting at the visible top snapped to a 0.5 cm multiple;
            // unlike quality marks, no margin extends past the range.
            decimal step_cm = 0.5M;
            decimal initialDepthOffset = (int)(uc.DepthToCM(diap.Up - graph.DepthPosition) / step_cm) * step_cm ;
            decimal bottomDepthCM = uc.DepthToCM(diap.Down - graph.DepthPosition);
            // Values are searched within a quarter centimetre of the cell centre.
            int depth_diap = uc.CmToDepth(step_cm / 2);

            for (decimal depthOffsetCM = initialDepthOffset; depthOffsetCM < bottomDepthCM; depthOffsetCM += step_cm)
            {
                int currWinPos = uc.CmToDepth(depthOffsetCM + step_cm / 2) + graph.DepthPosition - lc.RecordPointCm;
                double? middleVal = GetMiddleValue(lc.Name, s, currWinPos, depth_diap);
                if (middleVal != null)
                {
                    // Text goes at the road start plus DrawTextValuesOffset, at the cell top.
                    result.AddItem(lc.GetTableValueText(middleVal.Value, true), start, uc.CmToPoints(depthOffsetCM));
                }
            }

            return result;
        }


        public static DrawingTaskAcoustic DrawSession(this Acoustic ac, RecSession s, PlanshetDrawingContext c, DepthDiapason diap)
        {

            DrawingTaskAcoustic result = null;
            // Any exception marks the curve with ErrorWhileCalculating and returns whatever result
            // exists, which is null if the failure came before the result was created.
            try
            {
                UnitConvert uc = c.UnitConvert;
                #region // Описываем параметры покоя
                if (ac.Road <= 0 || ac.Road > c.Planshet.Roads.Count) return null;

                Road currRoad = c.Planshet.GetRoad(ac.Road);
                if (!currRoad.Visible) return null;

                // Rows are inset one pixel from the road's left edge and end two pixels before its
                // right edge, so the road border stays visible.
                int currRoadLeft = (int)(uc.CmToPointsF(currRoad.StartPosition)) + 1;
                int currRoadRight = currRoadLeft + uc.CmToPoints(currRoad.RoadWidth) - 2;
                int fieldCount = currRoadRight - currRoadLeft;
                result = new DrawingTaskAcoustic(currRoadLeft, currRoadRight);

                var DrawedData = new Dictionary<int, uint[]>();
                DateTime? prevTime = null;

                var stepGr = 1;

                // A 32-pixel margin beyond the requested range, clamped to 32 pixels beyond the
                // bitmap.
                int depthBreakThreshold = 32;
                int pixStart = uc.DepthToPoints(diap.Up - c.DepthPosition) - depthBreakThreshold;
                if (pixStart < -depthBreakThreshold) pixStart = -depthBreakThreshold;
                int pixEnd = uc.DepthToPoints(diap.Down - c.DepthPosition) + depthBreakThreshold;
                if (pixEnd > c.HeightPix + depthBreakThreshold) pixEnd = c.HeightPix + depthBreakThreshold;
                long lastDepth = uc.PointsToDepth(pixStart) + c.DepthPosition - ac.RecordPointCm;
                long lastStep = -10000;

                #endregion

                for (int i = pixStart; i < pixEnd; i += stepGr)
                {
                    long ipos = s.RoundToStep(uc.PointsToDepth(i) + c.DepthPosition - ac.RecordPointCm);
                    // обработка шага 
                    if (lastStep != ipos)
                    {
                        // Only the first pixel row of each step gets an acoustic row; later rows
                        // in the same step are skipped.
                        lastStep = ipos;
                        long endPos = s.RoundToStep(uc.PointsToDepth(i + stepGr) + c.DepthPosition - ac.RecordPointCm);
                        OneStepRecord currData = null;
                        // Record covering ipos to endPos. When there is none and the gap from the
                        // last found depth exceeds Curve.DepthBreakThreshold, the rows gathered so
                        // far are passed to the result.
                        currData = s.GetData(ipos, endPos);
                        if (currData == null)
                        {
                            if (Math.Abs((ipos - lastDepth)) > Curve.DepthBreakThreshold) result.AddData(DrawedData);
                            continue;
                        }

                        // Time gaps longer than TimeDiffThreshold seconds also pass the rows on,
                        // unless the session was registered by time.
                        if (prevTime != null)
                        {
                            var diff = (decimal)Math.Abs((prevTime.Value - currData.Time).TotalSeconds);
                            if (!s.RegistredByTime && diff > ac.TimeDiffThreshold)
                            {
                                result.AddData(DrawedData);
                            }

                        }
                        prevTime = currData.Time;
                        lastDepth = ipos;


                        if (currData.AcData.ContainsKey(ac.Name))
                        {
                            ushort[] Acc = currData.AcData[ac.Name];
                            // Rows are kept only down to HeightPix; the waveform becomes
                            // fieldCount colour values, one per pixel across the road.
                            if (i <= c.HeightPix)
                            {
                                uint[] ColorarRe = ac.AccArrayToIntArray(Acc, fieldCount);
                                DrawedData[i] = ColorarRe;
                            }
                        }
                        else
                        {
                            // A missing waveform is recorded as an error for each step where it is
                            // absent.
                            ac.AddError("Ошибка при отрисовке\r\nДанные акустики не найдены");
                        }
                    }
                }
                result.AddData(DrawedData);


            }
            catch (Exception ex)
            {
                ac.ErrorWhileCalculating = true;
                ac.AddError("Ошибка при отрисовке\r\n" + ex.Message);
            }
            return result;
        }


        public static double[] GetData(this ScanView sv, RecSession s, long depth)
        {
            // Reads one value per sensor from curves named SourceCurveName followed by
            // 1..PointsCount. It returns null when there is no record at the depth or any sensor
            // value is missing, so partial rows never reach the caller.
            double[] currValues = new double[sv.PointsCount];
            var d = s.GetData(depth);
            if (d != null)
            {
                for (int i = 0; i < sv.PointsCount; i++)
                {
                    var curr = s.GetValue(sv.SourceCurveName + (i + 1).ToString(), depth);
                    if (curr != null)
                    {
                        currValues[i] = (double)curr;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else
            {
                return null;
            }
            return currValues;
        }

        public static double[] GetScanData(this ScanView sv, RecSession s, long depth, int size)
        {
            var values = GetData(sv, s, depth);
            if (values == null) return null;
            if (values.Length != sv.PointsCount) return null;
            double[] color_data = new double[size];
            // A single sensor fills the whole row with its value.
            if (sv.PointsCount == 1)
                return Enumerable.Repeat(values[0], size).ToArray();
            // Linear interpolation between neighbouring sensors across size pixels. With size 100
            // and 3 sensors the step is 50: pixels 0..49 move from sensor 1 toward sensor 2 by
            // n/50, and pixels 50..99 use a divisor of 49, so pixel 99 equals sensor 3 exactly.
            decimal step = size / (decimal)(sv.PointsCount - 1);
            for (int i = 0; i < sv.PointsCount - 1; i++)
            {
                double curr = values[i];
                double next = values[i + 1];
                int from = (int)(i * step);
                int to = (int)((i + 1) * step);
                for (int n = from; n < to; n++)
                {
                    // Only the last segment shrinks its divisor by one, so its final pixel lands
                    // on the last sensor value.
                    int offset = i == sv.PointsCount - 2 ? -1 : 0;
                    double offs = (n - from) / (double)(to - from + offset);
                    // The index check keeps truncated segment bounds inside the row.
                    if (n >= 0 && n < color_data.Length)
                        color_data[n] = curr + (next - curr) * offs;
                }
            }
            return color_data;
        }

        public static DrawingTask DrawSession(this ScanView sv, RecSession s, PlanshetDrawingContext graph, DepthDiapason diap)
        {
            Dictionary<int, uint[]> DrawedData = new Dictionary<int, uint[]>();
            DrawingTaskAcoustic result = null;
            UnitConvert uc = graph.UnitConvert;
            if (sv.Road <= 0 || sv.Road > graph.Planshet.Roads.Count) return null;

            Road currRoad = graph.Planshet.GetRoad(sv.Road);
            if (currRoad == null || !currRoad.Visible) return null;

            int stepGr = 1;
            int depthBreakThreshold = 64;
            int pixStart = uc.DepthToPoints(diap.Up - graph.DepthPosition) - depthBreakThreshold;
            if (pixStart < -depthBreakThreshold) pixStart = -depthBreakThreshold;
            int pixEnd = uc.DepthToPoints(diap.Down - graph.DepthPosition) + depthBreakThreshold;
            if (pixEnd > graph.HeightPix + depthBreakThreshold) pixEnd = graph.HeightPix + depthBreakThreshold;


            int currRoadLeft = (int)(uc.CmToPointsF(currRoad.StartPosition)) + 1;
            int currRoadRight = currRoadLeft + uc.CmToPoints(currRoad.RoadWidth) - 2;

            result = new DrawingTaskAcoustic(currRoadLeft, currRoadRight);

            int fieldCount = currRoadRight - currRoadLeft;
            // Unlike acoustics, every pixel row is sampled, so neighbouring rows may repeat one
            // step's values; each row's interpolated values go through the palette to packed
            // colours keyed by pixel row.
            for (int i = pixStart; i < pixEnd; i += stepGr)  // point loop
            {
                long ipos = s.RoundToStep(uc.PointsToDepth(i) + graph.DepthPosition - sv.RecordPointCm);
                double[] f_data = sv.GetScanData(s, ipos, fieldCount);

                if (f_data != null)
                {
                    uint[] Colorar = f_data.Select((val) => (uint)sv.ScanViewPalett.GetColor(val)).ToArray();
                    DrawedData.Add(i, Colorar);
                }
            }

            result.AddData(DrawedData);

            return result;
        }


        /// <summary>
        /// Width of the depth column placed to the left of the PNG.
        /// </summary>
        public static readonly decimal DepthWidth_CM = 2;


        /// <summary>
        /// Running top of the next above-road header row: CreateTableBitmap resets it and DrawGrid
        /// advances it.
        /// </summary>
        static int  lastAboveRoadPosition = 0;
	}
}
