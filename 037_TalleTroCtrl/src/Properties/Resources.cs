using System.Drawing;
using System.Drawing.Drawing2D;

namespace TalleTro.Ctrl.Properties
{
    /// <summary>
    /// Button images of the controls, drawn at first use (16x16).
    /// </summary>
    internal static class Resources
    {
        private static Bitmap _fft, _bulletWrench, _colorSwatch;

        /// <summary>
        /// Spectrum bars.
        /// </summary>
        internal static Bitmap fft => _fft ?? (_fft = Draw(g =>
        {
            int[] heights = { 12, 6, 9, 3, 5, 2 };
            for (int i = 0; i < heights.Length; i++)
                g.FillRectangle(Brushes.SteelBlue, 1 + i * 2.5f, 15 - heights[i], 2, heights[i]);
        }));

        /// <summary>
        /// Wrench over a bullet: settings.
        /// </summary>
        internal static Bitmap bullet_wrench => _bulletWrench ?? (_bulletWrench = Draw(g =>
        {
            g.FillEllipse(Brushes.Goldenrod, 1, 1, 10, 10);
            using (var pen = new Pen(Color.DimGray, 2.5f))
                g.DrawLine(pen, 6, 9, 14, 15);
        }));

        /// <summary>
        /// Color squares.
        /// </summary>
        internal static Bitmap color_swatch => _colorSwatch ?? (_colorSwatch = Draw(g =>
        {
            g.FillRectangle(Brushes.Red, 1, 1, 7, 7);
            g.FillRectangle(Brushes.Lime, 8, 1, 7, 7);
            g.FillRectangle(Brushes.Blue, 1, 8, 7, 7);
            g.FillRectangle(Brushes.Yellow, 8, 8, 7, 7);
        }));

        private static Bitmap Draw(System.Action<Graphics> paint)
        {
            var bmp = new Bitmap(16, 16);
            using (var g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                paint(g);
            }
            return bmp;
        }
    }
}
