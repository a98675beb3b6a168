// Stand-in for the AnomalFounder AVI library (AviWriter over the Windows AVIFile API, with its
// compression-options dialog): only the members the video recorder plug-ins call. It writes an
// uncompressed (24-bit DIB) AVI file itself; with no codec dialog here, a writer opened without
// options takes uncompressed frames as its compression choice.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using AnomalFounder.Avi;

namespace AnomalFounder.Avi
{
    /// <summary>The compression choice (stream type and codec FourCC) kept in the plug-in's config.</summary>
    public class AVICOMPRESSOPTIONS_CLASS
    {
        public uint fccType { get; set; }
        public uint fccHandler { get; set; }
    }
}

namespace AnomalFounder
{
    public class AviWriter
    {
        /// <summary>Compression options; null until chosen.</summary>
        public AVICOMPRESSOPTIONS_CLASS Options { get; set; }

        /// <summary>Owner window of the writer's dialogs.</summary>
        public IntPtr HWnd { get; set; }

        BinaryWriter file;
        uint rate;
        int width, height, frameBytes;
        long moviStart;
        readonly List<long> frameOffsets = new List<long>();

        public void Open(string fileName, uint frameRate)
        {
            Close();
            file = new BinaryWriter(File.Create(fileName));
            rate = frameRate == 0 ? 1 : frameRate;
            width = height = 0;
            frameOffsets.Clear();
        }

        public void AddFrame(Bitmap bmp)
        {
            if (file == null)
                throw new InvalidOperationException("AVI file is not open");
            if (Options == null)
                Options = new AVICOMPRESSOPTIONS_CLASS { fccType = FourCC("vids"), fccHandler = FourCC("DIB ") };
            if (frameOffsets.Count == 0)
            {
                // The first frame fixes the picture size; later frames are scaled to it.
                width = bmp.Width;
                height = bmp.Height;
                frameBytes = ((width * 3 + 3) & ~3) * height;
                WriteHeaders();
            }
            using (var frame = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (var g = Graphics.FromImage(frame))
                    g.DrawImage(bmp, 0, 0, width, height);
                var data = frame.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                int stride = (width * 3 + 3) & ~3;
                var row = new byte[stride];
                frameOffsets.Add(file.BaseStream.Position);
                file.Write(FourCC("00db"));
                file.Write(frameBytes);
                // DIB rows run bottom-up.
                for (int y = height - 1; y >= 0; y--)
                {
                    System.Runtime.InteropServices.Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, stride);
                    file.Write(row);
                }
                frame.UnlockBits(data);
            }
        }

        public void Close()
        {
            if (file == null)
                return;
            if (frameOffsets.Count > 0)
            {
                long moviEnd = file.BaseStream.Position;
                file.Write(FourCC("idx1"));
                file.Write(frameOffsets.Count * 16);
                foreach (long offset in frameOffsets)
                {
                    file.Write(FourCC("00db"));
                    file.Write(0x10);                                   // key frame
                    file.Write((int)(offset - moviStart));
                    file.Write(frameBytes);
                }
                long end = file.BaseStream.Position;
                Patch(4, (int)(end - 8));                               // RIFF size
                Patch(48, frameOffsets.Count);                          // avih total frames
                Patch(140, frameOffsets.Count);                         // strh length
                Patch(moviStart - 4, (int)(moviEnd - moviStart));       // movi list size
            }
            file.Close();
            file = null;
        }

        void Patch(long position, int value)
        {
            file.Seek((int)position, SeekOrigin.Begin);
            file.Write(value);
            file.Seek(0, SeekOrigin.End);
        }

        void WriteHeaders()
        {
            var w = file;
            w.Write(FourCC("RIFF")); w.Write(0); w.Write(FourCC("AVI "));
            w.Write(FourCC("LIST")); w.Write(4 + 64 + 12 + 64 + 48); w.Write(FourCC("hdrl"));
            // avih
            w.Write(FourCC("avih")); w.Write(56);
            w.Write((int)(1000000 / rate)); w.Write(frameBytes * (int)rate); w.Write(0); w.Write(0x10);
            w.Write(0); w.Write(0); w.Write(1); w.Write(frameBytes); w.Write(width); w.Write(height);
            w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            w.Write(FourCC("LIST")); w.Write(4 + 64 + 48); w.Write(FourCC("strl"));
            // strh
            w.Write(FourCC("strh")); w.Write(56);
            w.Write(Options.fccType); w.Write(Options.fccHandler); w.Write(0); w.Write((short)0); w.Write((short)0);
            w.Write(0); w.Write(1); w.Write((int)rate); w.Write(0); w.Write(0); w.Write(frameBytes); w.Write(-1); w.Write(0);
            w.Write((short)0); w.Write((short)0); w.Write((short)width); w.Write((short)height);
            // strf: BITMAPINFOHEADER
            w.Write(FourCC("strf")); w.Write(40);
            w.Write(40); w.Write(width); w.Write(height); w.Write((short)1); w.Write((short)24); w.Write(0);
            w.Write(frameBytes); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            w.Write(FourCC("LIST")); w.Write(0); w.Write(FourCC("movi"));
            moviStart = w.BaseStream.Position - 4;
        }

        static uint FourCC(string s) => BitConverter.ToUInt32(Encoding.ASCII.GetBytes(s), 0);
    }
}
