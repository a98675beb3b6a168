/*
 * Base for curves that draw themselves onto a bitmap. It reports BitmapRender as true, and its
 * Init also builds the shared stroke paint that subclasses use in DrawOnBitmap.
 */
using SkiaSharp;

namespace Brideno.Chart
{
    public abstract class ChartCurveBitmapBase: ChartCurveBase
    {
        protected SKPaint SKPaint;

        public override bool BitmapRender
        {
            get
            {
                return true;
            }
        }
        protected override void Init(string name, SKColor col, double thickness)
        {
            CurveName = name;
            Thickness = thickness;
            Color = col;

            // The paint is built once, here. Changing Color or Thickness later does not update it.
            // The stroke width is thickness times the unit factor, so 2 with a factor of 1.5 gives
            // 3.
            SKPaint = new SKPaint()
            {
                Color = col,
                StrokeWidth = (float)(thickness * Registration.UnitConvert.ScaleFactor),
                IsAntialias = true,
                Style = SKPaintStyle.Stroke,
            };

            Inited = true;
        }


    }
}
