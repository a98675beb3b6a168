/*
 * Tracks and draws the dashed rectangle of a drag-to-zoom: Start shows it and fixes one corner,
 * Move updates the opposite corner, and End hides it. Corners are kept in logical units, the same
 * ones the chart view model passes in. Draw multiplies the corners and the stroke thickness by the
 * shared scale factor to reach bitmap pixels, and does nothing while the rectangle is hidden.
 */
using static Brideno.Registration.UnitConvert;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace Brideno.Chart
{


    /// <summary>
    /// Содержит линии, рисуемый квадрат
    /// </summary>
    public class DragSquareZoom
    {
        /// <summary>
        /// Set by Start, cleared by End, and read only by Draw.
        /// </summary>
        bool Visible = false;
        /// <summary>
        /// Normal draw mode
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void Draw(SKBitmap skBitmap, double width, double height)
        {
            // Logical coordinates times the scale factor give pixels, so corner (100, 50) at
            // factor 2 lands at (200, 100).
            double dfRequestSize = ScaleFactor;
            if (Visible)
            {
                using (var canvas = new SKCanvas(skBitmap))
                {                    
                    // A black dashed outline, 5 units on and 5 off, with the line width scaled
                    // like the coordinates.
                    SKPaint paint = new SKPaint()
                    {
                        Style = SKPaintStyle.Stroke,
                        StrokeWidth = (float)(Thickness * dfRequestSize),
                        PathEffect = SKPathEffect.CreateDash(new float[] { 5, 5 }, 0),
                        Color = SKColors.Black
                    };

                    // Five points trace the rectangle corner by corner, with the last repeating
                    // the first, so Polygon mode draws all four sides as a closed outline.
                    List<SKPoint> points = new List<SKPoint>();
                    var ptCur = new SKPoint((float)(StartPointX * dfRequestSize), (float)(StartPointY * dfRequestSize));

                    points.Add(ptCur);
                    points.Add(new SKPoint((float)(StartPointX * dfRequestSize), (float)(EndPointY * dfRequestSize)));
                    points.Add(new SKPoint((float)(EndPointX * dfRequestSize), (float)(EndPointY * dfRequestSize)));
                    points.Add(new SKPoint((float)(EndPointX * dfRequestSize), (float)(StartPointY * dfRequestSize)));
                    points.Add(new SKPoint((float)(StartPointX * dfRequestSize), (float)(StartPointY * dfRequestSize)));

                    canvas.DrawPoints(SKPointMode.Polygon, points.ToArray(), paint);
                }

            }

        }

        public double StartPointX { get; set; }
        public double StartPointY { get; set; }

        public double EndPointX { get; set; }
        public double EndPointY { get; set; }





        public double Thickness { get; set; } = 1;


        /// <summary>
        /// Начинаем рисовать квадрат
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Start(double x, double y)
        {
            Visible = true;
            StartPointX = x;
            StartPointY = y;
        }
        /// <summary>
        /// В процессе рисвания квадрата - текущая точка экрана
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Move(double x, double y)
        {
            // Only the moving corner changes; the corner set by Start stays fixed for the whole
            // drag.
            EndPointX = x;
            EndPointY = y;
        }
        /// <summary>
        /// Закончили рисование квадрата
        /// </summary>
        public void End()
        {
            Visible = false;
        }
    }
}
