/*
 * Turns a QualityMask into a WPF image for data binding. GetMaskImage draws the mask's 256 cells
 * as a 16×16 bitmap with a white background and the set cells in the mask colour. It then stores
 * the PNG bytes in the mask, so later calls decode that cache instead of redrawing. Convert
 * re-encodes the bitmap as BMP and loads it into a BitmapImage. Converting back always yields
 * null.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SkiaSharp;
using Brideno;
using System.Globalization;
using System.Drawing;
using System.Drawing.Imaging;
using Forms = System.Windows.Forms;


using Brideno.Registration;


namespace BrineNor
{
    public class MaskImageConverter : IValueConverter
    {
        public static Bitmap GetMaskImage(QualityMask q)
        {

            // Once a cache exists, later changes to Array or MaskColor are not drawn.
            if (q.MaskImageCashe != null)
            {
                return new Bitmap(new MemoryStream(q.MaskImageCashe));
            }
            Bitmap mask_image = new Bitmap(16, 16);
            using (var g = Graphics.FromImage(mask_image))
            {

                g.Clear(System.Drawing.Color.White);
            }
            // An array that is not exactly 256 long leaves the image plain white, and that blank
            // image is still cached.
            if (q.Array != null && q.Array.Length==256)
            {
                for (int x = 0; x < 16; x++)
                    for (int y = 0; y < 16; y++)
                    {
                        // Row-major: cell 17 is x=1, y=1.
                        int pos = y * 16 + x;
                        if (q.Array[pos] > 0)
                        {
                            mask_image.SetPixel(x, y, q.MaskColor);
                        }
                    }
            }
            var stream1 = new MemoryStream();
            mask_image.Save(stream1, System.Drawing.Imaging.ImageFormat.Png);
            q.MaskImageCashe = stream1.ToArray();

            return mask_image;
        }
        private  BitmapImage BitmapToImageSource(Bitmap bitmap)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                bitmap.Save(memory, ImageFormat.Bmp);
                memory.Position = 0;
                BitmapImage bitmapimage = new BitmapImage();
                bitmapimage.BeginInit();
                bitmapimage.StreamSource = memory;
                // OnLoad reads the whole stream during EndInit, so the image stays usable after
                // the using block disposes the MemoryStream.
                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapimage.EndInit();

                return bitmapimage;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is QualityMask)
            {
                QualityMask q = (QualityMask)value;
                return BitmapToImageSource(GetMaskImage(q));
                
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
