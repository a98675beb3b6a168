using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    public partial class KP_310
    {
        /// <summary>
        /// Called on VIDEO_EOF with the frame's compressed bytes: as POS_SVK does for the same
        /// camera, the mvp5 decoder gives one 16-bit RGB565 word a pixel; the frame gets the
        /// watermark and, while recording, goes to the video file.
        /// </summary>
        private unsafe void StartAvi(byte[] input)
        {
            int w = FrameSize.Width, h = FrameSize.Height;
            byte[] image = new byte[w * 2 * h];
            int res;
            fixed (byte* inPtr = input)
            fixed (byte* outPtr = image)
                res = decompress_mvp5(inPtr, input.Length, outPtr);
            if (res != 0)
            {
                if (m_Ctrl != null)
                    m_Ctrl.SetError("mvp5 decode error " + res);
                return;
            }

            using (var bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb))
            {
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

                WatermarkWriter(bmp);
                if (m_Record)
                    Avi.WriteVideoFrame(bmp);
            }
        }
    }
}
