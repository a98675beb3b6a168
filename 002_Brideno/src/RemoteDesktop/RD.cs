/*
 * Splits a screen image into a 20 by 16 grid of blocks and serializes only the changed blocks, as
 * PNG images. A block is marked unchanged when it equals the same block of the previous frame.
 * RemoteDesktopCapture keeps the previous SendFrame between calls, so each frame is compared with
 * the last one it produced. Pixel data is an int array indexed [x, y].
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Brideno.RemoteDesktop
{
    public class RemoteDesktopCapture
    {
        /// <summary>
        /// These match the 20 columns and 16 rows that SendFrame uses as literals.
        /// </summary>
        public const int RowCount = 16;
        public const int ColCount = 20;

        public int MaxPictureWidth { get; set; } = 1600;
        public double ImageResizeAspect { get; set; } = 1;
        public double DpiAspect { get; set; } = 1;

        SendFrame PrevFrame;
        /// <summary>
        /// When alfa is set, every block is marked changed so the whole picture is sent; the frame
        /// is still kept for the next comparison.
        /// </summary>
        public SendFrame MakeSendFrame(int[,] data, int width, int heigth, bool alfa)
        {
            SendFrame f = new SendFrame();
            f.AddFrame(data, width, heigth, PrevFrame);
            if (alfa)
            {
                FrameBlock[,] arr = f.Blocks;
                int cMax = arr.GetUpperBound(0);
                int rMax = arr.GetUpperBound(1);
                for (int c = arr.GetLowerBound(0); c <= cMax; c++)
                {
                    for (int r = arr.GetLowerBound(1); r <= rMax; r++)
                    {
                        arr[c, r].NotChanged = false;
                    }
                }
            }
            PrevFrame = f;
            return f;
        }
    }

    public class FrameBlock
    {
        public bool NotChanged { get; set; } = false;
        public FrameBlock(int[,] image)
        {
            Image = image;
        }

        public int Width { get { return Image.GetLength(0); } }
        public int Height { get { return Image.GetLength(1); } }

        public int[,] Image { get; set; }
        public override string ToString()
        {
            return String.Format("W={0}, H={1} {2}", Image.GetLength(0), Image.GetLength(1),NotChanged);
        }
        
        /// <summary>
        /// Copies the [x, y] array into row-major order, pins it so its address stays fixed while
        /// SkiaSharp reads it, and encodes a PNG. Pixels are read as BGRA bytes with premultiplied
        /// alpha; on a little-endian machine that is an int of the form 0xAARRGGBB.
        /// </summary>
        public byte[] ToPngImage()
        {
            int w = Width;
            int h = Height;
            var arr = new int[w * h];
            for (int r = 0; r < h; r++)
            {
                for (int c = 0; c < w; c++)
                {
                    arr[r * w + c] = Image[c, r];
                }
            }
            var hPin = System.Runtime.InteropServices.GCHandle.Alloc(arr, System.Runtime.InteropServices.GCHandleType.Pinned);
            try
            {
                var address = hPin.AddrOfPinnedObject();

                using (var bitmap = new SkiaSharp.SKBitmap(new SkiaSharp.SKImageInfo(w, h, SkiaSharp.SKColorType.Bgra8888, SkiaSharp.SKAlphaType.Premul)))
                {
                    bitmap.InstallPixels(bitmap.Info, address, bitmap.Info.RowBytes);
                    using (var image = SkiaSharp.SKImage.FromBitmap(bitmap))
                    using (var encoded = image.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100))
                        return encoded.ToArray();
                }
            }
            finally
            {
                // Unpinning waits until encoding is done, because the bitmap only borrows the
                // array's memory.
                if (hPin.IsAllocated)
                    hPin.Free();
            }
        }
        
    }

    public class SendFrame
    {
        public FrameBlock[,] Blocks { get; set; }

        public int Width { get; private set; }
        public int Height { get; private set; }

        int[,] GetImageData(int[,] data, int x, int y, int width, int height)
        {
            // Writes one console line per block, which is 320 lines per frame.
            Console.WriteLine(String.Format("GetImageData x={0}, y = {1}, width={2} height={3}", x, y, width, height));            

            int[,] result = new int[width, height];
            for (int w = 0; w < width; w++)
            {
                for (int h = 0; h < height; h++)
                {
                    result[w, h] = data[x + w, y + h];
                }
            }
            return result;
        }

        /// <summary>
        /// Runs AddFrame on a thread-pool thread.
        /// </summary>
        public async Task AddFrameAsync(int[,] data, int w, int h, SendFrame prevFrame)
        {
            await Task.Run(()=> {
                AddFrame(data, w, h, prevFrame);
            });
        }
            
        public void AddFrame(int[,] data, int width, int heigth, SendFrame prevFrame)
        {
            Blocks = new FrameBlock[20, 16];
            Width = width;
            Height = heigth;
            // Leftover pixels go to the last column and row. A width of 1366 gives 68-pixel
            // columns and a last column of 1366 - 19*68 = 74.
            var sourceWidth = width / 20;
            var sourceHeight = heigth / 16;
            for (int i = 0; i < 20; i++)
            {
                for (var j = 0; j < 16; j++)
                {
                    int x = i * sourceWidth;
                    int y = j * sourceHeight;
                    int w = sourceWidth;
                    int h = sourceHeight;
                    if (i == 19) w = Width - x;
                    if (j == 15) h = Height - y;

                    //Блок картинки
                    FrameBlock block = new FrameBlock(GetImageData(data, x, y, w, h));
                    if (prevFrame != null)
                    {
                        // Without a previous frame, NotChanged stays false, so the first frame
                        // sends every block.
                        block.NotChanged = prevFrame.HasEqualBlock(i, j, block.Image);
                    }
                    Blocks[i, j] = block;
                }
            }
        }

        /// <summary>
        /// Сравнивает данный блок с блоком в предыдущем кадре
        /// </summary>
        /// <param name="col">Номер столбца</param>
        /// <param name="row">Номер строки</param>
        /// <param name="image">Данные картинки</param>
        /// <returns>True, если она идентична</returns>
        public bool HasEqualBlock(int col, int row, int[,] image)
        {
            var cMax = this.Blocks.GetLength(0);
            var rMax = this.Blocks.GetLength(1);
            // A position outside the previous grid, or a block of a different size, counts as
            // changed.
            if (col >= cMax || row >= rMax) return false;
            int[,] block = this.Blocks[col, row].Image;
            if (block.GetLength(0) != image.GetLength(0) ||
                block.GetLength(1) != image.GetLength(1)) return false;
            for (int r = 0; r < block.GetLength(0); r++)
            {
                for (int c = 0; c < block.GetLength(1); c++)
                {
                    if (block[r, c] != image[r, c]) return false;
                }
            }
            return true;
        }

        public async Task<byte[] > ToArrayAsync()
        {
            return await Task.Run(() =>
            {
                return this.ToArray();
            });
        }

        /// <summary>
        /// The layout is width and height as Int32 and the bytes 20 and 16. Each changed block then
        /// adds its column byte, row byte, an Int32 PNG length and the PNG bytes, all
        /// little-endian. No block count is written, so a reader reads entries until the data ends.
        /// </summary>
        public byte[] ToArray()
        {
            var ms = new System.IO.MemoryStream();
            var bw = new System.IO.BinaryWriter(ms);
            bw.Write(Width);
            bw.Write(Height);
            bw.Write((byte)20);
            bw.Write((byte)16);
            for (int i = 0; i < 20; i++)
            {
                for (var j = 0; j < 16; j++)
                {
                    if (!Blocks[i,j].NotChanged)
                    {
                        var b = Blocks[i, j].ToPngImage();
                        bw.Write((byte)i);
                        bw.Write((byte)j);
                        bw.Write(b.Length);
                        bw.Write(b);
                    }
                }
            }
            return ms.ToArray();
        }
    }

}
