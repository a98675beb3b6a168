/*
 * Renders a vertical diagram of an assembly into a bitmap. The items are stacked top to bottom in
 * list order, and every metre value is turned into pixels through the assembly's resolution. A
 * ruler on the left edge marks depth. DrawItem paints one item and, when the item has a BBR, first
 * paints that BBR above it. It then labels each method record point with its depth from the top
 * and the distance left to the end. The item whose name matches the caller's value is highlighted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Brideno.Registrators.Horiz
{
    public static class HorizAsmDraw
    {
        public static Image DrawAsm(string current, HorizAsm asm)
        {
            // Every vertical size below goes through res, which converts metres to points and
            // back.
            var res = asm.Resolution;
            int width = 500;
            int yStart = 30;
            // The height is the sum of all items' total heights, plus 30 points for the header and
            // 20 at the bottom. The width stays fixed at 500.
            int height = asm.Items.Sum(l => l.GetTotalHeigthPts(res)) + yStart + 20;

            Image image = new Bitmap(width, height);

            using (Graphics g = Graphics.FromImage(image))
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.Clear(SystemColors.Control);

                // top is the pixel offset of the next item and topM is its start depth in metres;
                // both advance per item, so topM equals the summed LengthM of the earlier items.
                int top = yStart;
                decimal topM = 0;

                // Devices are centred on x = 300, names are centred at left / 2, and method
                // captions start to the right of the device.
                int left = 300;

                var font = new Font("Times New Roman", 8);
                g.DrawString("[ТЗ, м] [Мертвый конец, м] Название", font, Brushes.DarkBlue, left + 20, 10, new StringFormat { LineAlignment = StringAlignment.Center });

                foreach (var item in asm.Items)
                {
                    // Every item whose Name equals current is drawn bold and underlined.
                    DrawItem(g, left, top, res, item.Name == current, asm.TotalLengthM, topM, item);
                    top += item.GetTotalHeigthPts(res);
                    topM += item.LengthM;
                }


                Pen pen = Pens.Black;
                var lineFont = new Font("Tahoma", 10);

                // Ruler in centimetre steps: m runs up to (image height in metres + 1) × 100, so
                // if PointToM(height) is 2, m goes from 0 to 299.
                for (int m = 0; m < (res.PointToM(height) + 1M) * 100; m++)
                {
                    int y = res.MtoPoint(m / 100M) + yStart;
                    int w = 0;

                    // Tick length is 3 points every 10 cm and 10 points every metre; the metre
                    // check runs second and overrides the first.
                    if (m % 10 == 0)
                    {
                        w = 3;
                    }
                    if (m % 100 == 0)
                    {
                        w = 10;
                    }

                    // A label every 2 m, skipping zero; integer division turns m = 400 into "4 м".
                    if (m != 0 && m % 200 == 0)
                    {
                        g.DrawString((m / 100).ToString() + " м", lineFont, Brushes.Black, 12, y, new StringFormat { LineAlignment = StringAlignment.Center });
                    }

                    if (w != 0)
                    {
                        g.DrawLine(pen, 0, y, w, y);
                    }
                }
            }

            return image;
        }

        public static void DrawItem(Graphics g, int left, int top, HorizAsmRes res, bool current,
            decimal totalLenM, decimal topM, HorizAsmItem item)
        {
            // Adapters that are not BBRs get the smaller 8-point font.
            int fontSize = (item.IsAdapter && !item.IsBBR) ? 8 : 12;
            Pen pen = new Pen(Color.Black, 1);
            Font font = new Font("Times New Roman", fontSize);
            if (current)
            {
                font = new Font(font, FontStyle.Bold | FontStyle.Underline);
            }


            // An item whose device length maps to zero or fewer points draws nothing at all: no
            // container, no BBR and no label.
            int heightPts = res.MtoPoint(item.DeviceLengthM);
            if (heightPts <= 0)
            {
                return;
            }
            int deviceWidthPts = res.MtoPoint(new decimal(0.9));

            // Adapters are wider (1.1 m against 0.9 m) and fill their whole total height instead
            // of only the device length.
            if (item.IsAdapter)
            {
                deviceWidthPts = res.MtoPoint(new decimal(1.1));
                heightPts = item.GetTotalHeigthPts(res);
            }

            // The container is 1.5 m wide and starts at top rather than top2. It is drawn before
            // the device, so the device rectangle paints over it.
            if (item.IsInContainer)
            {
                int contWidthPts = res.MtoPoint(new decimal(1.5));
                var contRectangle = new Rectangle(left - contWidthPts / 2, top, contWidthPts,
                    res.MtoPoint(item.ContainerLengthM));

                var contGradientBrush = new LinearGradientBrush(contRectangle,
                    Color.FromArgb(128, Color.Gray), Color.FromArgb(64, Color.LightBlue), 0.0f);

                g.DrawRectangle(pen, contRectangle);
                g.FillRectangle(contGradientBrush, contRectangle);
            }

            // The BBR is drawn recursively at the same top and never highlighted. The device is
            // then shifted down by the BBR length, and method points below are measured from this
            // shifted top2.
            int top2 = top;
            if (item.BBR != null)
            {
                DrawItem(g, left, top, res, false, totalLenM, topM, item.BBR);
                top2 = top + res.MtoPoint(item.BBR.LengthM);
            }

            Rectangle deviceRectangle = new Rectangle(left - deviceWidthPts / 2, top2, deviceWidthPts, heightPts);
            var deviceColor = item.IsAdapter ? Color.Black : Color.Gray;
            // The BBR colour overrides the adapter's black.
            if (item.IsBBR)
            {
                deviceColor = Color.IndianRed;
            }
            LinearGradientBrush deviceGradientBrush = new LinearGradientBrush(deviceRectangle, deviceColor, Color.LightGray, 0.0f);

            g.FillRectangle(deviceGradientBrush, deviceRectangle);
            g.DrawRectangle(pen, deviceRectangle);


            string text = "";
            // A name longer than 10 characters puts the length on a second line. A null name gives
            // a space, because a null Length is not greater than 10.
            string separator = item.Name?.Length > 10 ? "\r\n" : " ";
            text = item.Name + separator + "(" + item.DeviceLengthM.ToString("0.00") + " м)";
            if (item.IsInContainer)
            {
                text += " [" + item.ContainerLengthM.ToString() + " м]";
            }

            g.DrawString(text, font, Brushes.DarkBlue,
                left / 2, top + item.GetTotalHeigthPts(res) / 2, new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });


            // Method labels are drawn only for non-adapters that have a Methods list.
            if (!item.IsAdapter && item.Methods != null)
            {
                font = new Font("Times New Roman", 8);
                // Groups methods by RecPoint, sorted by ascending depth. Names at the same point
                // are joined with ", " while the text is under 20 characters. After that, "..." is
                // appended once and later names are dropped; for example, A and B at 1.5 give "A,
                // B".
                var methodPts = new SortedDictionary<decimal, string>();
                foreach (var method in item.Methods)
                {
                    if (methodPts.ContainsKey(method.RecPoint))
                    {
                        if (!methodPts[method.RecPoint].EndsWith("..."))
                        {
                            if (methodPts[method.RecPoint].Length < 20)
                            {
                                methodPts[method.RecPoint] += ", " + method.Name;
                            }
                            else
                            {
                                methodPts[method.RecPoint] += "...";
                            }
                        }
                    }
                    else
                    {
                        methodPts.Add(method.RecPoint, method.Name);
                    }
                }

                // Each label sits at least 10 points below the previous one, and prevTop 0 marks
                // the first label. For example, points mapping to y 100 and 104 put the second
                // label at 110.
                int prevTop = 0;
                int minHeight = 10;
                foreach (var pt in methodPts.Keys)
                {
                    int y = top2 + res.MtoPoint(pt);
                    if (prevTop != 0 && y - prevTop < minHeight)
                    {
                        y = prevTop + minHeight;
                    }

                    prevTop = y;
                    decimal Bbr = item.BBR == null ? 0.0M : item.BBR.LengthM;
                    // Depth = item start + BBR length + point, and displN is the distance left to
                    // the total. For example, topM 3.00, BBR 0.50, pt 1.20 and total 10.00 give
                    // "[4.70] [5.30]".
                    decimal displN = totalLenM - (pt + topM + Bbr);
                    string methText = "[" + (pt + topM + Bbr).ToString("0.00") + "] [" + displN.ToString("0.00") + "] " + methodPts[pt];

                    g.DrawString(methText, font, Brushes.DarkBlue,
                        left + deviceWidthPts, y, new StringFormat { LineAlignment = StringAlignment.Center });

                    // The leader line starts at the true point on the device and ends at the
                    // label, which may have been shifted down.
                    g.DrawLine(Pens.DarkGray, left, top2 + res.MtoPoint(pt), left + deviceWidthPts, y);
                }
            }

        }
    }
}
