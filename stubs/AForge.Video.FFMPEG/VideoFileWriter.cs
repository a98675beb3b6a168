// Stand-in for AForge.Video.FFMPEG (AForge.Video.FFMPEG.dll: VideoFileWriter): frames go as raw BGR24 to the
// ffmpeg program (Debian package ffmpeg), which encodes the file; Open fails when ffmpeg is not installed.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace AForge.Video.FFMPEG
{
    public enum VideoCodec
    {
        Default = -1,
        MPEG4 = 0,
        WMV1,
        WMV2,
        MSMPEG4v2,
        MSMPEG4v3,
        H263P,
        FLV1,
        MPEG2,
        Raw
    }

    public class VideoFileWriter : IDisposable
    {
        Process _ffmpeg;
        Stream _input;

        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool IsOpen => _ffmpeg != null;

        public void Open(string fileName, int width, int height, int frameRate, VideoCodec codec, int bitRate)
        {
            Close();
            if (width <= 0 || height <= 0 || frameRate <= 0)
                throw new ArgumentException("Video size and frame rate must be positive.");
            Width = width;
            Height = height;
            var args = $"-y -loglevel error -f rawvideo -pix_fmt bgr24 -s {width}x{height} -r {frameRate} -i - " +
                       $"-c:v {CodecName(codec)} -b:v {bitRate} \"{fileName}\"";
            try
            {
                _ffmpeg = Process.Start(new ProcessStartInfo("ffmpeg", args) { UseShellExecute = false, RedirectStandardInput = true, CreateNoWindow = true });
            }
            catch (Win32Exception e)
            {
                throw new IOException("Cannot start ffmpeg to write " + fileName + ": " + e.Message, e);
            }
            _input = _ffmpeg.StandardInput.BaseStream;
        }

        static string CodecName(VideoCodec codec)
        {
            switch (codec)
            {
                case VideoCodec.WMV1: return "wmv1";
                case VideoCodec.WMV2: return "wmv2";
                case VideoCodec.MSMPEG4v2: return "msmpeg4v2";
                case VideoCodec.MSMPEG4v3: return "msmpeg4";
                case VideoCodec.H263P: return "h263p";
                case VideoCodec.FLV1: return "flv";
                case VideoCodec.MPEG2: return "mpeg2video";
                case VideoCodec.Raw: return "rawvideo";
                default: return "mpeg4";
            }
        }

        /// <summary>Writes one frame; it must have the size given to Open.</summary>
        public void WriteVideoFrame(Bitmap frame)
        {
            if (_ffmpeg == null)
                throw new IOException("A video file was not opened yet.");
            if (frame.Width != Width || frame.Height != Height)
                throw new ArgumentException("Bitmap size must be of the same as video size, which was specified on opening video file.");
            var data = frame.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                var row = new byte[Width * 3];
                for (int y = 0; y < Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                    _input.Write(row, 0, row.Length);
                }
            }
            finally
            {
                frame.UnlockBits(data);
            }
        }

        /// <summary>Ends the file: ffmpeg writes what it has and exits.</summary>
        public void Close()
        {
            if (_ffmpeg == null) return;
            _input.Close();
            _ffmpeg.WaitForExit();
            _ffmpeg.Dispose();
            _ffmpeg = null;
            _input = null;
        }

        public void Dispose() => Close();
    }
}
