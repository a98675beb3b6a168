/*
 * Renders a vertical schematic of a horizontal assembly as a 500‑pixel‑wide bitmap. DrawAsm sizes
 * the image from the items' point heights, then calls DrawItem once per item, passing a pixel
 * offset and a running depth in meters that both grow item by item. It finishes with a centimeter
 * ruler along the left edge. DrawItem draws one item's body, any outer container and any BBR item
 * (through a recursive call), then labels each distinct record point with its absolute depth and
 * the length remaining below it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Brideno.Registrators.Horiz
{
    public abstract class HorizAsmDraw
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Image DrawAsm(string current, HorizAsm asm)
        {
            // Image height is the sum of every item's point height plus the top margin and 20
            // extra pixels, so the items fit exactly with a small strip left below them.
            int width = 500, itemMargin = 30, height = asm.Items.Sum(l => l.GetTotalHeigthPts(asm.Resolution)) + itemMargin + 20;
            var imageS = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(imageS))
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.Clear(System.Drawing.SystemColors.Control);

                // top is the pixel position where the next item starts. topM is the same position
                // in meters, which DrawItem needs to turn item‑relative record points into depths
                // along the whole assembly.
                int top = itemMargin;
                decimal topM = 0;
                int left = 300;

                var fontCust = new Font(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(86576), 8.0f);
                g.DrawString(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(86610), fontCust, Brushes.DarkBlue, left + 20, 10.0f, new StringFormat() { LineAlignment = StringAlignment.Center });

                // An item is drawn as current when its Name equals the current argument exactly,
                // so duplicate names all get highlighted.
                foreach (var item in asm.Items)
                {
                    DrawItem(g, left, top, asm.Resolution, item.Name == current, asm.TotalLengthM, topM, item);
                    top += item.GetTotalHeigthPts(asm.Resolution);
                    topM += item.LengthM;
                }

                var penS = Pens.Black;
                var fontS = new Font(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(86684), 10.0f);
                // i counts centimeters, covering the image height converted to meters plus one
                // extra meter. For example, i = 150 maps to 1.5 m and draws no tick, i = 10 draws
                // a 3‑pixel tick, and i = 100 draws a 10‑pixel tick.
                for (int i = 0; i < (asm.Resolution.PointToM(height) + 1) * 100; i++)
                {
                    int lineTop = asm.Resolution.MtoPoint((decimal)i / 100) + itemMargin;
                    int step = 0;
                    if (i % 10 == 0)
                        step = 3;
                    if (i % 100 == 0)
                        step = 10;

                    // A number is written every 2 m (i = 200 gives "2"), and zero is skipped.
                    if (i != 0 && i % 200 == 0)
                    {
                        g.DrawString((i / 100).ToString() + nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(86700), fontS, Brushes.Black, 12.0f, lineTop, new StringFormat() { LineAlignment = StringAlignment.Center });
                    }

                    if (step != 0)
                    {
                        g.DrawLine(penS, 0, lineTop, step, lineTop);
                    }
                }
            }
            return imageS;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void DrawItem(Graphics g, int left, int top, HorizAsmRes res, bool current, decimal totalLenM, decimal topM, HorizAsmItem item)
        {
            // BBR items and ordinary devices use 12‑point text. Adapters that are not BBR use
            // 8‑point text.
            int fontSize = item.IsAdapter && !item.IsBBR ? 8 : 12;
            var pen = new Pen(Color.Black, 1.0f);
            var fontR = new Font(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(86576), (float)fontSize);
            if (current)
            {
                fontR = new Font(fontR, FontStyle.Bold | FontStyle.Underline);
            }

            int height = res.MtoPoint(item.DeviceLengthM);
            // If the device length converts to zero or fewer points, nothing is drawn for the
            // item: no container, no BBR and no labels.
            if (height <= 0) return;

            int containerWidth = res.MtoPoint(0.9m);
            // Adapters are drawn 1.1 m wide instead of 0.9 m, and their rectangle takes the item's
            // full point height rather than only the device length.
            if (item.IsAdapter)
            {
                containerWidth = res.MtoPoint(1.1m);
                height = item.GetTotalHeigthPts(res);
            }

            if (item.IsInContainer)
            {
                int outerWidth = res.MtoPoint(1.5m);
                var outer = new Rectangle(left - outerWidth / 2, top, outerWidth, res.MtoPoint(item.ContainerLengthM));
                // The outline is drawn before the half‑transparent gradient fill, so the fill lies
                // over the border.
                var outerBrush = new LinearGradientBrush(outer, Color.FromArgb(128, Color.Gray), Color.FromArgb(64, Color.LightBlue), 0f);
                g.DrawRectangle(pen, outer);
                g.FillRectangle(outerBrush, outer);
            }

            int containerTop = top;
            // The BBR is drawn first at the same top and is never marked current. The item's own
            // rectangle then starts below it, offset by the BBR length.
            if (item.BBR != null)
            {
                DrawItem(g, left, top, res, false, totalLenM, topM, item.BBR);
                containerTop = top + res.MtoPoint(item.BBR.LengthM);
            }

            var rect = new Rectangle(left - containerWidth / 2, containerTop, containerWidth, height);
            Color color = item.IsAdapter ? Color.Black : Color.Gray;
            if (item.IsBBR)
            {
                color = Color.IndianRed;
            }
            var brush = new LinearGradientBrush(rect, color, Color.LightGray, 0f);
            g.FillRectangle(brush, rect);
            g.DrawRectangle(pen, rect);

            // The label is centered horizontally at left / 2 and vertically on the item's total
            // height, not on the rectangle, so it stays level with the whole item including any
            // BBR.
            string suffix = item.Name.Length <= 10 ? nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(1842) : nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(714);
            string name = item.Name + suffix + nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(86708) + item.DeviceLengthM.ToString(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(1630)) + nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(86714);
            if (item.IsInContainer)
            {
                name += nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(390) + item.ContainerLengthM.ToString() + nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(86724);
            }
            g.DrawString(name, fontR, Brushes.DarkBlue, left / 2, top + item.GetTotalHeigthPts(res) / 2, new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });

            // Only non‑adapter items that have methods get record‑point labels.
            if (item.IsAdapter) return;
            if (item.Methods == null) return;

            fontR = new Font(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(86576), 8.0f);
            // Names are grouped by record point in ascending order. Names at the same point are
            // joined until the text reaches 20 characters. After that a closing marker is added
            // once, and later names at that point are dropped.
            SortedDictionary<decimal, string> segments = new SortedDictionary<decimal, string>();

            foreach (var _m in item.Methods)
            {
                if (!segments.ContainsKey(_m.RecPoint))
                {
                    segments.Add(_m.RecPoint, _m.Name);
                }
                else if (!segments[_m.RecPoint].EndsWith(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(86734)))
                {
                    if (segments[_m.RecPoint].Length < 20)
                        segments[_m.RecPoint] += nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(6020) + _m.Name;
                    else
                        segments[_m.RecPoint] += nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(86734);
                }
            }

            // jump holds the previous label's y. A label closer than minGap is pushed down, so
            // labels computed at 100, 104 and 112 end up at 100, 110 and 120.
            int jump = 0, minGap = 10;
            foreach (var segment in segments.Keys)
            {
                int segmentTop = containerTop + res.MtoPoint(segment);
                if (jump != 0 && segmentTop - jump < minGap)
                {
                    segmentTop = jump + minGap;
                }
                jump = segmentTop;

                decimal bbrLengthM = item.BBR != null ? item.BBR.LengthM : 0m;
                // The absolute depth is segment + topM + BBR length. For example, topM 2, segment
                // 0.5 and BBR 0.3 give 2.8 m, and with totalLenM 10 the remaining length is 7.2 m.
                var totalWithRemoved = totalLenM - (segment + topM + bbrLengthM);
                string t1 = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(13644)
                    + (segment + topM + bbrLengthM).ToString(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(1630))
                    + nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(86744)
                    + totalWithRemoved.ToString(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(1630))
                    + nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(13650)
                    + segments[segment];

                g.DrawString(t1, fontR, Brushes.DarkBlue, left + containerWidth, segmentTop, new StringFormat() { LineAlignment = StringAlignment.Center });
                // The leader line starts at the record point's unshifted position on the
                // centerline and ends at the shifted label height at the right edge, linking each
                // moved label to its true point.
                g.DrawLine(Pens.DarkGray, left, containerTop + res.MtoPoint(segment), left + containerWidth, segmentTop);
            }
        }
    }
}
