/*
 * Renders a HorizAsm assembly as a vertical diagram on a new SKBitmap, with items stacked from top
 * to bottom and sized in pixels through the assembly's resolution. DrawAsm sizes the bitmap from
 * the summed item heights and draws a header. It calls DrawItem for each item with a running pixel
 * offset and a running meter offset, then draws a meter ruler down the left edge. DrawItem draws
 * an optional container, a nested BBR item above the device, the device body and its label, and
 * marks for each method's recording point with two distance figures. DrawCenteredText and
 * DrawGradientRect are the shared canvas helpers. Fixed layout numbers pass through
 * UnitConvert.ScaleFactor.
 */
using Brideno.Registration;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Registrators.Horiz
{
    public static class HorizAsmDrawSkia
    {

        static double ScaleFactor => UnitConvert.ScaleFactor;
        /// <summary>
        /// Truncates toward zero; with a scale factor of 1.5, 550 becomes 825.
        /// </summary>
        static int GetCoordScaled(double v) => (int)(v * ScaleFactor);
        public static SKBitmap DrawAsm(string? current, HorizAsm asm)
        {
            var res = asm.Resolution;

            int width = GetCoordScaled(550);
            int top = GetCoordScaled(30);

            // The height is the sum of every item's total height plus a top margin of 30 and a
            // bottom margin of 20, both scaled.
            int height = asm.Items.Sum((l) => l.GetTotalHeigthPts(res)) + top + GetCoordScaled(20);

            var bitmap = new SKBitmap(width, height);
            using (var g = new SKCanvas(bitmap))
            {
                g.Clear(SKColors.White);

                int curP = top;
                // curM is the length already drawn above the current item, in meters. It is passed
                // as topM so that each method's position is reported from the top of the whole
                // assembly.
                decimal curM = 0;

                int center = GetCoordScaled(300);

                var p = new SKPaint()
                {
                    IsAntialias = true,
                    TextSize = GetCoordScaled(14),
                    Color = SKColors.DarkBlue,
                    StrokeWidth = 1,
                    Style = SKPaintStyle.Fill
                };
                // DrawCenteredText centers only vertically, and this paint uses the default left
                // alignment, so the header starts at this x.
                DrawCenteredText(g, StringExtentions.Loc("[RP, m] [Dead end, m] Name", "[ТЗ, м] [Мертвый конец, м] Название", null), center + GetCoordScaled(20), GetCoordScaled(10), p);

                foreach (var l in asm.Items)
                {
                    // An item is highlighted when its Name equals current; a null current
                    // therefore highlights items whose Name is also null.
                    DrawItem(g, center, curP, res, l.Name == current, asm.TotalLengthM, curM, l);

                    curP += l.GetTotalHeigthPts(res);
                    curM += l.LengthM;
                }

                var t = new SKPaint()
                {
                    IsAntialias = true,
                    TextSize = GetCoordScaled(12),
                    Color = SKColors.Black,
                    StrokeWidth = 1,
                    Style = SKPaintStyle.Fill,
                    TextAlign = SKTextAlign.Left
                };

                // i counts centimeters down to one meter past the bitmap height. There is a
                // 3-pixel tick every 10 cm and a 10-pixel tick every meter. Every 2 m there is
                // also a label, so i = 400 prints "4 м".
                for (int i = 0; i < (res.PointToM(height) + decimal.One) * 100; i++)
                {
                    int y = res.MtoPoint(i * decimal.One / 100) + top;
                    int len = 0;

                    if (i % 10 == 0)
                        len = 3;

                    if (i % 100 == 0)
                        len = 10;

                    if (i != 0 && i % 200 == 0)
                        DrawCenteredText(g, (i / 100).ToString() + " м", GetCoordScaled(12), y, t);

                    if (len != 0)
                        g.DrawLine(0, y, len, y, t);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// left is the device's center line and top is the item's pixel offset. An item with zero
        /// or negative device height draws nothing, including its container and BBR.
        /// </summary>
        public static void DrawItem(SKCanvas g, int left, int top, HorizAsmRes res, bool current, decimal totalLenM, decimal topM, HorizAsmItem item)
        {
            int heigth = res.MtoPoint(item.DeviceLengthM);
            if (heigth <= 0) return;

            int deviceW = res.MtoPoint(0.9M);
            // Adapters are drawn wider, 1.1 m instead of 0.9 m, and take their full total height
            // rather than only the device length.
            if (item.IsAdapter)
            {
                deviceW = res.MtoPoint(1.1M);
                heigth = item.GetTotalHeigthPts(res);
            }

            // The container is drawn first, so the device and its labels are painted over it; it
            // is 1.5 m wide and centered on the same axis.
            if (item.IsInContainer)
            {
                int contW = res.MtoPoint(1.5M);
                var cont = CreateSKRect(left - contW / 2, top, contW, res.MtoPoint(item.ContainerLengthM));
                g.DrawGradientRect(cont, SKColors.Gray.WithAlpha(128), SKColors.LightBlue.WithAlpha(64), 0, SKColors.Black, 2);
            }

            int devTop = top;

            // The BBR item is drawn recursively at the item's top without highlight, and the
            // device body is moved down by the BBR's length.
            if (item.BBR != null)
            {
                DrawItem(g, left, top, res, false, totalLenM, topM, item.BBR);
                devTop = top + res.MtoPoint(item.BBR.LengthM);
            }

            var device = CreateSKRect(left - deviceW / 2, devTop, deviceW, heigth);

            // Adapters are filled black, BBR items indian red and everything else gray, each
            // shading to light gray from left to right.
            var ctext = item.IsAdapter ? SKColors.Black : SKColors.Gray;

            if (item.IsBBR)
                ctext = SKColors.IndianRed;


            g.DrawGradientRect(device, ctext, SKColors.LightGray, 0, SKColors.Black, strokeWidth: 2);

            string text = "";
            // Names longer than 10 characters get a line break before the length instead of a
            // space.
            string sep = item.Name?.Length > 10 ? "\r\n" : " ";

            text = $"{item.Name}{sep}({item.DeviceLengthM.ToString("0.00")} м)";

            if (item.IsInContainer)
                text += " [" + item.ContainerLengthM.ToString() + " м]";

            SKTypeface fnt = SKTypeface.FromFamilyName("Tahoma", current ? SKFontStyle.Bold : SKFontStyle.Normal);
            var sf = new SKPaint()
            {
                IsAntialias = true,
                TextSize = GetCoordScaled(current ? 18 : 16),
                Typeface = fnt,
                Color = SKColors.DarkBlue,
                StrokeWidth = 1,
                Style = SKPaintStyle.Fill,
                TextAlign = SKTextAlign.Center
            };

            var pt = new SKPaint()
            {
                IsAntialias = true,
                TextSize = GetCoordScaled(10),
                Typeface = fnt,
                Color = SKColors.DarkBlue,
                StrokeWidth = 1,
                Style = SKPaintStyle.Fill,
                TextAlign = SKTextAlign.Left
            };

            // The label is centered at half the center-line x and at the middle of the item's
            // total height; the paint's center alignment places it horizontally.
            DrawCenteredText(g, text, left / 2, top + item.GetTotalHeigthPts(res) / 2, sf);

            // Рисуем методики 
            if (!item.IsAdapter && item.Methods != null)
            {
                // Methods are keyed by recording point, so marks come out in ascending order.
                // Names at the same point are joined with ", " while the text is under 20
                // characters; then "..." is appended once and further names are dropped. For
                // example, "A" then "B" at one point gives "A, B".
                SortedDictionary<decimal, string> ms = new SortedDictionary<decimal, string>();
                foreach (var m in item.Methods)     // убираем совпадающие
                {
                    if (ms.ContainsKey(m.RecPoint))
                    {
                        if (!ms[m.RecPoint].EndsWith("..."))
                        {
                            if (ms[m.RecPoint].Length < 20)
                                ms[m.RecPoint] = ms[m.RecPoint] + ", " + m.Name;
                            else
                                ms[m.RecPoint] = ms[m.RecPoint] + "...";
                        }
                    }
                    else
                        ms.Add(m.RecPoint, m.Name);
                }
                int prevHeigth = 0;
                int minHeigth = GetCoordScaled(10);

                foreach (var pos in ms.Keys)
                {
                    int toph = devTop + res.MtoPoint(pos);
                    // A label closer than 10 scaled pixels to the previous one is pushed down to
                    // exactly that gap, so labels don't overlap. The connecting line still starts
                    // at the true point on the device.
                    if (prevHeigth != 0 && toph - prevHeigth < minHeigth)
                        toph = prevHeigth + minHeigth;
                    prevHeigth = toph;

                    var bbrL = item.BBR != null ? item.BBR.LengthM : 0;
                    var refM = totalLenM - (pos + topM + bbrL);
                    // The first figure is the distance from the top of the assembly and the second
                    // is what remains to the end. With topM 2, BBR 0.5, pos 1.2 and a total of 10,
                    // this gives "[3.70] [6.30]".
                    string n = $"[{pos + topM + bbrL:0.00}] [{refM.ToString("0.00")}] {ms[pos]}";
                    DrawCenteredText(g, n, left + deviceW, toph, pt);
                    g.DrawLine(left, devTop + res.MtoPoint(pos), left + deviceW, toph, new SKPaint() { IsAntialias = true, Color = SKColors.DarkGray, StrokeWidth = 1, Style = SKPaintStyle.Stroke, TextAlign = SKTextAlign.Left });

                }
            }
        }

        /// <summary>
        /// Converts a position and size into the left, top, right and bottom edges that SKRect
        /// expects.
        /// </summary>
        static SKRect CreateSKRect(float x, float y, float width, float height)
        {
            return new SKRect(x, y, x + width, y + height);
        }
        /// <summary>
        /// y is treated as the text's vertical middle and x is left to the paint's TextAlign. With
        /// ascent −12 and descent 3, the offset is 15/2 − 3 = 4.5, so the baseline sits 4.5 pixels
        /// below y.
        /// </summary>
        public static void DrawCenteredText(this SKCanvas canvas, string text, float x, float y, SKPaint paint)
        {
            var fontMetrics = paint.FontMetrics;

            // Рассчитываем смещение по вертикали
            float offsetY = (fontMetrics.Descent - fontMetrics.Ascent) / 2 - fontMetrics.Descent;

            // Измеряем ширину текста
            var textWidth = paint.MeasureText(text);

            // Рассчитываем позицию для рисования текста
            float posX = x;
            float posY = y + offsetY; // Добавляем offsetY для центрирования по вертикали

            // Рисуем текст на холсте
            canvas.DrawText(text, posX, posY, paint);
        }

        /// <summary>
        /// The gradient starts at the top-left corner and its end point moves width·cos across and
        /// height·sin down. At 0° it spans the full width from left to right, and at 90° the full
        /// height from top to bottom; Clamp holds the end colors beyond it. The outline is drawn
        /// over the fill only when strokeColor is given.
        /// </summary>
        public static void DrawGradientRect(this SKCanvas canvas, SKRect rect, SKColor color1, SKColor color2, float angleDegrees = 0f, SKColor? strokeColor = null, float strokeWidth = 1)
        {
            // Преобразуем угол в радианы
            float angleRadians = angleDegrees * ((float)Math.PI / 180f);
            float cos = (float)Math.Cos(angleRadians);
            float sin = (float)Math.Sin(angleRadians);

            // Вычисляем начальные и конечные точки градиента
            SKPoint start = new SKPoint(rect.Left, rect.Top);
            SKPoint end = new SKPoint(rect.Left + rect.Width * cos, rect.Top + rect.Height * sin);

            // Создаем градиентный шейдер
            using (var shader = SKShader.CreateLinearGradient(
                start,
                end,
                new[] { color1, color2 },
                null,
                SKShaderTileMode.Clamp))
            {
                // Создаем кисть для прямоугольника
                using (var paint = new SKPaint
                {
                    Shader = shader,
                    Style = SKPaintStyle.Fill,
                    IsAntialias = true
                })
                {
                    // Рисуем прямоугольник
                    canvas.DrawRect(rect, paint);

                    // Рисуем обводку, если цвет задан
                    if (strokeColor.HasValue)
                    {
                        using (var strokePaint = new SKPaint
                        {
                            Color = strokeColor.Value,
                            Style = SKPaintStyle.Stroke,
                            StrokeWidth = strokeWidth,
                            IsAntialias = true
                        })
                        {
                            // Рисуем обводку прямоугольника
                            canvas.DrawRect(rect, strokePaint);
                        }
                    }
                }
            }
        }
    }
}
