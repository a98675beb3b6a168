/*
 * Side panel that shows SkiaSharp bitmaps in WPF and reports clicks on its set-zero button as an
 * event. Each DrawImage call allocates a WriteableBitmap sized to the source, copies the pixels
 * into it, and publishes it through the bound BitmapImageSource property. The constructor adds a
 * PSU controller panel when the registrator provides one.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

using System.ComponentModel;

using SkiaSharp;
using Brideno;
using Brideno.Registration;

using Point = System.Windows.Point;

using System.Resources;

namespace Brideno.Plugins
{
    /// <summary>
    /// Логика взаимодействия для OSEM79Control.xaml
    /// </summary>
    public partial class OSEM79Control : UserControl, INotifyPropertyChanged, IOSEM79Control
    {
        public OSEM79Control()
        {
            InitializeComponent();
            DataContext = this;

            // Only when both Registrator.Current and its PSUController are non-null.
            if (Brideno.Registrator.Current?.PSUController != null)
            {
                PsuStackPanel.Children.Add(new BrineNor.PSUControllerControl(Brideno.Registrator.Current.PSUController));
            }
        }

        private System.Windows.Media.Imaging.WriteableBitmap WriteableBitmap;
        public void DrawImage(SkiaSharp.SKBitmap bitmap)
        {
            // With a scale factor of 1.5, a 300×200 bitmap gets 144 DPI and an image size of
            // 200×133.33 units, so it shows one source pixel per device pixel.
            double UnitConverter = Brideno.Registration.UnitConvert.ScaleFactor;

            // A new bitmap is created on every call with the source's exact size, so the size
            // check in CopySkBitmapToWriteableBitmap passes.
            WriteableBitmap = new System.Windows.Media.Imaging.WriteableBitmap(bitmap.Width, bitmap.Height, 96 * UnitConverter, 96 * UnitConverter, System.Windows.Media.PixelFormats.Bgra32, null);

            MainImage.Width = bitmap.Width / UnitConverter;
            MainImage.Height = bitmap.Height / UnitConverter;

            CopySkBitmapToWriteableBitmap(bitmap, WriteableBitmap);

            // Assigning the property raises PropertyChanged, and the bound Image then shows the
            // new bitmap.
            BitmapImageSource = WriteableBitmap;
        }

        private System.Windows.Media.ImageSource _BitmapImageSource;

        public ImageSource BitmapImageSource
        {
            get { return _BitmapImageSource; }
            set
            {
                _BitmapImageSource = value;
                OnPropertyChanged();
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;




        /// <summary>
        /// A null argument returns silently. A size mismatch or any color type other than Bgra8888
        /// throws ArgumentException.
        /// </summary>
        private static unsafe void CopySkBitmapToWriteableBitmap(SKBitmap sourceBitmap, WriteableBitmap targetBitmap)
        {
            if (sourceBitmap == null || targetBitmap == null)
                return;

            if (sourceBitmap.Width != targetBitmap.PixelWidth || sourceBitmap.Height != targetBitmap.PixelHeight)
                throw new ArgumentException("Bitmap sizes do not match.");

            if (sourceBitmap.ColorType != SKColorType.Bgra8888)
                throw new ArgumentException("SKBitmap must be in Bgra8888 format.");

            targetBitmap.Lock();
            try
            {
                // Copies the pixels as a single block of RowBytes × Height bytes into a buffer of
                // BackBufferStride × PixelHeight bytes, so rows line up only if the two strides
                // match. A 300 px Bgra row is 1200 bytes. If the source is larger than the
                // destination, the method throws.
                Buffer.MemoryCopy(
                    sourceBitmap.GetPixels().ToPointer(),
                    targetBitmap.BackBuffer.ToPointer(),
                    targetBitmap.BackBufferStride * targetBitmap.PixelHeight,
                    sourceBitmap.RowBytes * sourceBitmap.Height);

                // Marks the whole image dirty so WPF re-renders it. The Unlock in the finally
                // block runs even if the copy throws.
                targetBitmap.AddDirtyRect(new Int32Rect(0, 0, targetBitmap.PixelWidth, targetBitmap.PixelHeight));
            }
            finally
            {
                targetBitmap.Unlock();
            }
        }

        /// <summary>
        /// Raised with EventArgs.Empty and no payload.
        /// </summary>
        public event EventHandler<EventArgs> SetZeroClicked;

        private void SetZeroButtonClick(object sender, RoutedEventArgs e)
        {
            SetZeroClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
