/*
 * Draws queued text labels onto a bitmap in one colour, using bold Tahoma at a fixed size. Labels
 * are added with AddItem at pixel positions. At draw time each label is moved right and up by a
 * scale-dependent offset, then moved down by a 0.5 cm conversion.
 */
using SkiaSharp;
using System.Collections.Generic;
using System.Drawing;
namespace Brideno.Registration
{
    public class DrawingTaskStrings : DrawingTask
    {
        public class StringItem 
        {
            public string Text { get; set; }
            public int X { get; set; }
            public int Y { get; set; }
        }
        public List<StringItem> Items { get; } = new List<StringItem>();
        public DrawingTaskStrings(Color color, float fontSize, UnitConvert unitConvert)
        {
            Color = color;            
            FontSize = fontSize;
            UnitConvert = unitConvert;
        }
        public Color Color { get; }
        public float FontSize { get; }
        public UnitConvert UnitConvert { get; }

        public void AddItem(string text, int x, int y)
        {
            Items.Add(new StringItem() { Text = text, X = x, Y = y}); 
        }
        public override void Draw(SKBitmap bitmap)
        {
            using var canvas = new SKCanvas(bitmap);
            using var font = new SKFont(SKTypeface.FromFamilyName("Tahoma", SKFontStyle.Bold),FontSize);
            using var paint = new SKPaint()
            {
                Color = this.Color.ToSkColor(),
                Style = SKPaintStyle.Fill
            };
            // The scale factor is truncated to whole pixels; for example, ScaleFactor 1.5 gives an
            // offset of 6.
            int offset = (int)(4 * UnitConvert.ScaleFactor);
            foreach (var item in Items)
            {
                var y = item.Y - offset;
                // Adds the UnitConvert result for 0.5 cm to the baseline Y, after the offset has
                // been subtracted.
                y += UnitConvert.CmToPoints(5/10m);
                canvas.DrawText(item.Text, item.X + offset, y, font, paint);
            }
        }           

    }
}
