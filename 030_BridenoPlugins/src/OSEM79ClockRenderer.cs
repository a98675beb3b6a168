/*
 * Draws a square white SkiaSharp bitmap with a 360-degree dial: an outer circle, a small centre
 * circle, a tick for every degree with a number every 10, and a red hand from the centre. Angles
 * start at the top and run clockwise because screen y points down. The returned bitmap belongs to
 * the caller.
 */
using System;
using SkiaSharp;

namespace Brideno.Plugins
{
    internal class OSEM79ClockRenderer
    {
        /// <summary>
        /// handAngle is in radians, and 0 points straight up.
        /// </summary>
        public SKBitmap DrawClock(int size, float handAngle)
        {
            var bitmap = new SKBitmap(size, size, false);
            using (var canvas = new SKCanvas(bitmap))
            {
                canvas.Clear(SKColors.White);

                SKPoint center = new SKPoint((float)size / 2, (float)size / 2);
                // 90% of the half-size leaves a margin so the stroke is not clipped.
                float radius = size / 2f * 0.9f; // Радиус циферблата

                // Рисуем внешнюю окружность часов
                using (var paint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = SKColors.Black, StrokeWidth = 2 })
                {
                    canvas.DrawCircle(center, radius, paint);
                    canvas.DrawCircle(center, size / 40f * 0.9f, paint);
                }

                DrawHourMarksAndNumbers(canvas, center, radius, size);

                // Рисуем стрелку
                DrawHand(canvas, center, radius * 0.95f, handAngle, SKColors.Red, 4);
            }

            return bitmap;
        }

        private void DrawHourMarksAndNumbers(SKCanvas canvas, SKPoint center, float radius, int imageSize)
        {
            var thickPaint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Stroke,
                Color = SKColors.Black,
                StrokeWidth = 2
            };

            var thinPaint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Stroke,
                Color = SKColors.Gray,
                StrokeWidth = 1
            };

            var textPaint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Fill,
                Color = SKColors.Black,
                TextSize = imageSize * 0.025f,
                TextAlign = SKTextAlign.Center,
            };

            int scaleDivisions = 360;
            for (int i = 0; i < scaleDivisions; i++)
            {
                // Computes -π/2 + i·2π/360. i = 0 lands at the top and i = 90 at the right,
                // because cos is 1 there.
                float angle = (float)(-Math.PI / 2 + i * Math.PI / scaleDivisions * 2);
                var start = new SKPoint(center.X + radius * (float)Math.Cos(angle), center.Y + radius * (float)Math.Sin(angle));

                // Ticks run inward from the rim to 0.9 of the radius every 10 degrees, 0.92 every
                // 5 and 0.95 otherwise, so major marks are longest.
                float lineLen = 0.9f;

                var end = new SKPoint(center.X + radius * lineLen * (float)Math.Cos(angle),
                                      center.Y + radius * lineLen * (float)Math.Sin(angle));

                if (i % 10 == 0) // Каждый 10-й угол
                {
                    canvas.DrawLine(start, end, thickPaint);

                    var numPos = new SKPoint(center.X + radius * 0.85f * (float)Math.Cos(angle),
                                      center.Y + radius * 0.85f * (float)Math.Sin(angle));
                    // DrawText places y on the baseline, so shifting down by 40% of the text size
                    // roughly centres the number on its point.
                    numPos.Y += (textPaint.TextSize * 0.4f);
                    string number = i.ToString();
                    canvas.DrawText(number, numPos, textPaint);
                }
                else
                {
                    lineLen = 0.95f;
                    if (i % 5 == 0) // Каждый 5-й угол
                    {
                        lineLen = 0.92f;
                    }
                    end = new SKPoint(center.X + radius * lineLen * (float)Math.Cos(angle),
                                      center.Y + radius * lineLen * (float)Math.Sin(angle));
                    canvas.DrawLine(start, end, thinPaint);
                }


            }
        }
        private void DrawHand(SKCanvas canvas, SKPoint center, float length, float angle, SKColor color, float width)
        {
            // Subtracting π/2 points angle 0 at the top, matching the "0" label. For example, π/2
            // becomes 0, which points right, at label 90.
            float handAngle = angle - (float)Math.PI / 2;
            SKPoint handPoint = new SKPoint(center.X + length * (float)Math.Cos(handAngle),
                                            center.Y + length * (float)Math.Sin(handAngle));

            using (var paint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = color, StrokeWidth = width, StrokeCap = SKStrokeCap.Round })
            {
                canvas.DrawLine(center, handPoint, paint);
            }
        }
    }
}
