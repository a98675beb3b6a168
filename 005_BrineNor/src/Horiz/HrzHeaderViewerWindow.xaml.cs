/*
 * Shows a header's grouped values beside a Skia-drawn image of its asm, and lets the user save
 * that image as PNG or copy it to the clipboard. The constructor renders the image into a
 * WriteableBitmap and fills Items from the header. It then makes the window its own DataContext,
 * so bindings read Header, Items and AsmImageSource. The save and copy handlers draw the asm again
 * from Header instead of reusing the displayed bitmap.
 */
using Brideno;
using Brideno.Registration;
using Brideno.Registrators.Horiz;
using Microsoft.Win32;
using SkiaSharp;
using System.ComponentModel;
using System.IO;
using System.Collections.ObjectModel;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace BrineNor.Horiz
{
    public partial class HrzHeaderViewerWindow : Window, INotifyPropertyChanged
    {
        WriteableBitmap AsmWriteableBitmap;

        public event PropertyChangedEventHandler? PropertyChanged;


        /// <summary>
        /// Called by the AsmImageSource setter; CallerMemberName supplies the property name.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public HrzHeader Header { get; }
        public ObservableCollection<GroupedValueItems> Items { get; set; } = new ObservableCollection<GroupedValueItems>();
        public HrzHeaderViewerWindow(HrzHeader header)
        {
            InitializeComponent();
            Header = header;
            // Must come after Header is assigned, because UpdateAsm reads Header.GetCurrentTool().
            UpdateAsm(header.Asm);
            foreach(var item in header.GetValuesList())
            {
                Items.Add(item);
            }
            DataContext = this;
        }

        ImageSource _AsmImageSource;
        public ImageSource AsmImageSource 
        {
            get
            {
                return _AsmImageSource;
            }
            set
            {
                _AsmImageSource = value;
                // Notifies the binding so the displayed image follows each new bitmap.
                OnPropertyChanged();
            } 
        }


        private void UpdateAsm(HorizAsm asm)
        {
            var sc = Brideno.Registration.UnitConvert.ScaleFactor;
            // Scales the 96 dpi base by the unit scale factor; for example, a factor of 1.5 gives
            // 144 dpi.
            var dpi = 96d * (double)sc;

            asm.UpdateItemsMethods();
            var bitmap = HorizAsmDrawSkia.DrawAsm(Header.GetCurrentTool(), asm);

            
            // Sized to the drawn bitmap so the pixel copy below fills it one to one.
            AsmWriteableBitmap = new WriteableBitmap(bitmap.Width, bitmap.Height, dpi, dpi, PixelFormats.Bgra32, null);

            
            SkBitmapSplitter.CopySkBitmapToWriteableBitmap(bitmap, AsmWriteableBitmap);

            AsmImageSource = AsmWriteableBitmap;
        }

        private async void SaveAsmImageMenuItem_Click(object sender, RoutedEventArgs e)
        {
            string s = "Изображение png";
            // Builds a dialog filter of the form "name (*.png) | *.png".
            string filter = string.Format("{0} (*{1}) | *{1}", s, ".png");
            var fileName = await Brideno.GlobalUI.UI.SaveFileAsync(null, filter, null, null);
            
            // A null name means no file was chosen, so nothing is drawn or written.
            if (fileName != null)
            {
                Brideno.Registration.PlanshetDrawExtentions.SaveToPng(HorizAsmDrawSkia.DrawAsm(Header.GetCurrentTool(), Header.Asm), fileName, 100);
            }
        }
        public static BitmapSource SKBitmapToBitmapSource(SKBitmap skBitmap)
        {
            return BitmapSource.Create(
                skBitmap.Width,
                skBitmap.Height,
                96,
                96,
                PixelFormats.Bgra32,
                null,
                skBitmap.GetPixels(),
                skBitmap.ByteCount,
                skBitmap.RowBytes);
        }

        private void CopyAsmImageMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var s = SKBitmapToBitmapSource(HorizAsmDrawSkia.DrawAsm(Header.GetCurrentTool(), Header.Asm));
            System.Windows.Clipboard.SetImage(s);
        }

    }

}
