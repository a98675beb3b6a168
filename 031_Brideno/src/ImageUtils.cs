using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Brideno
{
  /// <summary>
  /// Утилиты для работы с изображениями
  /// </summary>
  public static class ImageUtils
  {
    /// <summary>
    /// Вырезает изображение из одного битмапа и вставляет в другой.
    /// </summary>
    public static void CopyImage(System.Drawing.Bitmap source, System.Drawing.Bitmap dest)
    {
      // Copies over the full size of the destination. Pixels beyond the source's pixel count are
      // skipped by the index check in the loop.
      CopyImage(source, dest, new Rectangle(0, 0, dest.Width, dest.Height));
    }

    /// <summary>
    /// Вырезает изображение из одного битмапа и вставляет в другой.
    /// </summary>
    public static unsafe void CopyImage(System.Drawing.Bitmap source, System.Drawing.Bitmap dest, Rectangle area)
    {
      // Pixels are moved as 32-bit ints at the same offset in both bitmaps, so both bitmaps must
      // use the same format.
      if (dest.PixelFormat != source.PixelFormat)
      {
        throw new ArgumentException("PixelFormat должен быть одинаковым");
      }

      BitmapData sourceData = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.WriteOnly, source.PixelFormat);
      BitmapData destData = dest.LockBits(new Rectangle(0, 0, dest.Width, dest.Height), ImageLockMode.WriteOnly, dest.PixelFormat);
      try
      {
        int length = source.Width * source.Height;
        IntPtr ptr = sourceData.Scan0;
        IntPtr ptr2 = destData.Scan0;
        int* pSrc = (int*)ptr.ToPointer();
        int* pDst = (int*)ptr2.ToPointer();
        int rowLength = source.Width;
        int dstRowLength = dest.Width;

        int ixBeg = area.X;
        int ixEnd = area.X + area.Width;
        int iyEnd = area.Y + area.Height;

        for (int iy = area.Y; iy < iyEnd; iy++)
        {
          for (int ix = ixBeg; ix < ixEnd; ix++)
          {
            // Each bitmap uses its own width as the row length. For example, with width 100,
            // pixel (3,2) has index 3 + 2*100 = 203.
            int index = ix + iy * rowLength;
            int dstIndex = ix + iy * dstRowLength;
            // Pixels outside the source or the destination are skipped rather than throwing or wrapping into the next row.
            if (index >= 0 && index < length && ix >= 0 && ix < rowLength && ix < dstRowLength && iy >= 0 && iy < dest.Height)
            {
              pDst[dstIndex] = pSrc[index];
            }
          }
        }
      }
      finally
      {
        // Both unlocks run even if the copy throws, so neither bitmap stays locked.
        source.UnlockBits(sourceData);
        dest.UnlockBits(destData);
      }
    }
  }
}
