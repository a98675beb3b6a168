using System.Drawing;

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

            using (var bmp = POS_SVK.Rgb565ToBitmap(image, w, h))
            {
                WatermarkWriter(bmp);
                if (m_Record)
                    Avi.WriteVideoFrame(bmp);
            }
        }
    }
}
