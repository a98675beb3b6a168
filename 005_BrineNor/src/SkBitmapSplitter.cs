using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SkiaSharp;

namespace BrineNor
{
    /// <summary>
    /// Shows a Skia bitmap in WPF. A tall bitmap (the main panel's) is cut into horizontal strips,
    /// one Image each, stacked in a panel, so no single WPF bitmap grows past the texture limit.
    /// </summary>
    public class SkBitmapSplitter
    {
        public const int PartHeight = 2048;

        readonly List<WriteableBitmap> Parts = new List<WriteableBitmap>();

        /// <summary>
        /// Copies the Skia pixels into a WPF bitmap of the same size and Bgra32 format.
        /// </summary>
        public static void CopySkBitmapToWriteableBitmap(SKBitmap skBitmap, WriteableBitmap bitmap)
        {
            CopyRows(skBitmap, 0, skBitmap.Height, bitmap);
        }

        static void CopyRows(SKBitmap skBitmap, int top, int height, WriteableBitmap bitmap)
        {
            var rowBytes = skBitmap.RowBytes;
            var source = skBitmap.GetPixels() + top * rowBytes;
            bitmap.WritePixels(new Int32Rect(0, 0, skBitmap.Width, height), source, rowBytes * height, rowBytes);
        }

        /// <summary>
        /// Fills the panel with the strips of the bitmap; strips are reused while the width and the
        /// strip heights stay the same, otherwise the panel is built anew.
        /// </summary>
        public void SetSKBitmap(SKBitmap skBitmap, Panel panel)
        {
            if (skBitmap == null)
                return;
            int count = (skBitmap.Height + PartHeight - 1) / PartHeight;
            bool rebuild = Parts.Count != count || panel.Children.Count != count;
            for (int i = 0; !rebuild && i < count; i++)
                rebuild = Parts[i].PixelWidth != skBitmap.Width || Parts[i].PixelHeight != Math.Min(PartHeight, skBitmap.Height - i * PartHeight);
            if (rebuild)
            {
                Parts.Clear();
                panel.Children.Clear();
                for (int i = 0; i < count; i++)
                {
                    var part = new WriteableBitmap(skBitmap.Width, Math.Min(PartHeight, skBitmap.Height - i * PartHeight), 96, 96, PixelFormats.Bgra32, null);
                    Parts.Add(part);
                    panel.Children.Add(new Image { Source = part, Stretch = Stretch.None, HorizontalAlignment = HorizontalAlignment.Left });
                }
            }
            for (int i = 0; i < count; i++)
                CopyRows(skBitmap, i * PartHeight, Parts[i].PixelHeight, Parts[i]);
        }
    }
}
