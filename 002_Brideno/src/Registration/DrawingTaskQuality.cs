/*
 * Paints horizontal bands. Each item fills a row at its own Y position with its background colour,
 * spanning a shared left position and width, and then tiles its optional image across that row in
 * square cells. Items are appended with Add and drawn in insertion order, so a later band paints
 * over an earlier one wherever they overlap.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Brideno.Registration
{
    /// <summary>
    /// One band: its background colour, its top Y position and optional encoded image bytes.
    /// </summary>
    public class DrawingTaskQualityItem
    {
        /// <summary>
        /// Decoded lazily on the first SKImage access and reused afterwards; stays null while
        /// ImageData is null.
        /// </summary>
        private SKImage _SKImage = null;
        public DrawingTaskQualityItem(Color backColor, Int32 pos, byte[] imageData) 
        {
            BackColor = backColor;
            Pos = pos;
            ImageData = imageData;
        }
        public Color BackColor { get; }
        public SKImage SKImage 
        {
            get 
            {
                if (_SKImage == null && ImageData != null)
                {
                    var skBitmap = SKBitmap.Decode(new MemoryStream(ImageData));
                    _SKImage = SKImage.FromBitmap(skBitmap);
                }
                return _SKImage;
            } 
        }

        public int Pos { get; }
        public byte[] ImageData { get; }
    }
    public class DrawingTaskQuality : DrawingTask
    {
        public void Add(Color backColor, Int32 pos, byte[] imageData)
        {
            Items.Add(new DrawingTaskQualityItem(backColor, pos, imageData));
        }
        public List<DrawingTaskQualityItem> Items { get; } = new List<DrawingTaskQualityItem>();
        public DrawingTaskQuality(int leftPos, int cellSize, int width)
        {
            LeftPos = leftPos;
            CellSize = cellSize;
            Width = width;
        }
        public int LeftPos { get; }
        public int CellSize { get; }
        public int Width { get; }
        public override void Draw(SKBitmap skBitmap)
        {
            using var skCanvas = new SKCanvas(skBitmap);
            foreach (var item in Items)
            {
                using var skPaint = new SKPaint()
                {
                    Color = item.BackColor.ToSkColor(),
                    Style = SKPaintStyle.Fill,
                };
                // The arguments are x, y, width and height, so the band spans LeftPos to
                // LeftPos+Width and runs CellSize pixels down from Pos.
                skCanvas.DrawRect(LeftPos, item.Pos, Width, CellSize, skPaint);
                if (item.SKImage != null)
                {
                    // The source rectangle covers the whole image, so each tile scales the full
                    // image into a CellSize square.
                    var src = new SKRect(0, 0, item.SKImage.Width, item.SKImage.Height);
                    // Tiles start at LeftPos and step by CellSize. For example, LeftPos 10, Width
                    // 50 and CellSize 20 give tiles at 10, 30 and 50, and the last tile reaches
                    // 70.
                    for (int x = LeftPos; x < Width + LeftPos; x += CellSize)
                    {
                        var dest = new SKRect(x, item.Pos, x + CellSize, item.Pos + CellSize);
                        skCanvas.DrawImage(item.SKImage, src, dest);
                    }
                }
            }
           
        }

    }
}
