/*
 * Two helpers. One copies a file in 5 MB chunks, showing a progress window for larger files. The
 * other renders a QualityMask's 256-entry array as a 16×16 bitmap. The copy reports its position
 * against the file length after each chunk and closes the window in finally. The image method
 * returns a new Bitmap decoded from the mask's cached PNG bytes when they exist; otherwise it
 * builds the image, stores its PNG bytes on the mask and returns it.
 */
using System;
using System.Linq;

namespace Brideno.Registration
{
    public static class QualityMaskExtentions
    {
        public static void CopyFileProgress(string from, string to)
        {
            int bs = 5 * 1024 * 1024;
            byte[] data = new byte[bs]; // 5MB
            bool progress = false;
            System.IO.FileInfo fi = new System.IO.FileInfo(from);
            // The window is shown only for files larger than bs / 5, which is 1 MB. SetValue is
            // called for every chunk either way.
            if (fi.Length > bs / 5 )
            {
                progress = Progress.Show("Копирование файла",false,false);
            }
            try
            {
                using (System.IO.FileStream f = new System.IO.FileStream(from, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    using (System.IO.FileStream t = new System.IO.FileStream(to, System.IO.FileMode.Create))
                    {
                        while (f.Position < f.Length)
                        {
                            // Read can return fewer than bs bytes, and only count bytes are
                            // written.
                            int count = f.Read(data, 0, bs);
                            t.Write(data, 0, count);
                            Progress.SetValue(f.Position, f.Length);



                        }
                    }
                }
            }
            finally
            {
                if ( progress) Progress.Close();
            }
        }

        public static System.Drawing.Bitmap GetMaskImage(this QualityMask q)
        {
            if (q.MaskImageCashe != null)
            {
               return new System.Drawing.Bitmap(new System.IO.MemoryStream(q.MaskImageCashe));
            }

            System.Drawing.Bitmap bmm = new System.Drawing.Bitmap(16, 16);
            if (q.Array != null && q.Array.Length == 256)
            {
                for (int x = 0; x < 16; x++)
                    for (int y = 0; y < 16; y++)
                    {
                        // The array is row-major, with z = y * 16 + x, so Array[17] is pixel (1,
                        // 1).
                        int z = y * 16 + x;
                        // Only positive entries get MaskColor, and the other pixels are left
                        // unset.
                        if (q.Array[z] > 0)
                        {
                            bmm.SetPixel(x, y, q.MaskColor);
                        }
                    }
            }

            System.IO.MemoryStream ms;
            ms = new System.IO.MemoryStream();
            bmm.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            // Once cached, the image is taken from these bytes. Later changes to Array or
            // MaskColor show only after MaskImageCashe is cleared.
            q.MaskImageCashe = ms.ToArray();
            return bmm;
        }
    }
}
