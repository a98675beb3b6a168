using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    public partial class POS_SVK
    {
        // ================= ВЫВОД КАДРА =================
        /// <summary>
        /// Called on VIDEO_EOF. The compressed frame gathered in ms by RenderLoadProgress goes
        /// through the mvp5 decoder, which was set up for rows of twice the frame width in bytes:
        /// one 16-bit RGB565 word a pixel. The frame is signed, shown on the panel and, while
        /// recording, written to the video file; ms then starts over for the next frame.
        /// </summary>
        private unsafe void PlayFrame()
        {
            if (ms == null)
                return;
            byte[] input = ms.ToArray();
            ms = null;
            if (!isCompressionInited || input.Length == 0)
                return;

            int w = FrameSize.Width, h = FrameSize.Height;
            byte[] image = new byte[w * 2 * h];
            int res;
            fixed (byte* inPtr = input)
            fixed (byte* outPtr = image)
                res = decompress_mvp5(inPtr, input.Length, outPtr);
            // As with init, 0 means the frame was decoded.
            bool ok = res == 0;
            if (uc != null && !uc.IsDisposed)
                uc.SetDecodeErrorState(ok);
            if (!ok)
                return;

            using (var bmp = Rgb565ToBitmap(image, w, h))
            {
                WriteToBmp(bmp);
                if (uc != null && !uc.IsDisposed)
                    uc.SetImage(bmp);
                if (isNeedStartRecord)
                {
                    vw.WriteVideoFrame(bmp);
                    saveFramesCounter++;
                }
            }
        }

        /// <summary>The decoded frame (one 16-bit RGB565 word a pixel, low byte first) as a 24-bit bitmap.</summary>
        internal static Bitmap Rgb565ToBitmap(byte[] image, int w, int h)
        {
            var bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb);
            var bd = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            var row = new byte[w * 3];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int v = image[(y * w + x) * 2] | (image[(y * w + x) * 2 + 1] << 8);
                    row[x * 3] = (byte)((v & 0x1F) << 3);
                    row[x * 3 + 1] = (byte)(((v >> 5) & 0x3F) << 2);
                    row[x * 3 + 2] = (byte)((v >> 11) << 3);
                }
                Marshal.Copy(row, 0, bd.Scan0 + y * bd.Stride, row.Length);
            }
            bmp.UnlockBits(bd);
            return bmp;
        }
    }
}
