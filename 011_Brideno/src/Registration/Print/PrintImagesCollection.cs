/*
 * Keeps a tall picture as a stack of horizontal strips, each saved as a PNG in a PrintImages
 * folder under the registration data path, and rebuilds any vertical window from them. Clear
 * creates and empties that folder and resets the counters. Add writes to the folder without
 * creating it, so Clear has to run first, and Width must be set before Add pads each strip. Add
 * places each new strip at the running total height and records its top offset in imageOffsets.
 * GetBitmap finds the strip holding the window's start and draws that strip and the ones after it
 * into a new white bitmap.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.IO;
using System.Drawing.Imaging;


namespace Brideno.Registration.Print
{
    /// <summary>
    /// Класс, который содержит в себе куски картинок.
    /// Нужен для возможности отрисовки любого диапазона кусками.
    /// </summary>
    public class PrintImagesCollection
    {
        private int minX;
        private int maxX;
        private List<string> fileNames = new List<string>();
        /// <summary>
        /// Maps each strip's top offset in pixels to its index in fileNames.
        /// </summary>
        private Dictionary<int, int> imageOffsets = new Dictionary<int, int>();
        private int totalVertSize = 0;
        /// <summary>
        /// Высота картинки
        /// </summary>
        public int TotalVertSize
        {
            get { return totalVertSize; }
            set { totalVertSize = value; }
        }
        /// <summary>
        /// Ширина всей картинки
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// Очищает коллекцию для составления новой картинки
        /// </summary>
        public void Clear()
        {
            string dir = Path.Combine(RegPaths.RegistrationDataPath, "PrintImages");
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            foreach (string fileName in Directory.GetFiles(dir))
            {
                File.Delete(fileName);
            }

            TotalVertSize = 0;
            fileNames.Clear();
            imageOffsets.Clear();
            minX = int.MaxValue;
            maxX = int.MinValue;
        }
        /// <summary>
        /// Добавляет картинку в коллекцию
        /// </summary>
        public void Add(Bitmap img)
        {
            string dir = Path.Combine(RegPaths.RegistrationDataPath, "PrintImages");
            // The name joins the top offset and the strip index, so a third strip added at height
            // 300 is saved as "300_2.png".
            string path = Path.Combine(dir, TotalVertSize + "_" + fileNames.Count + ".png");
            fileNames.Add(path);
            // A zero-height strip leaves TotalVertSize unchanged, so the next Add reuses the same
            // key and Dictionary.Add throws.
            imageOffsets.Add(TotalVertSize, fileNames.Count - 1);
            TotalVertSize += img.Height;
            // The canvas is always Width wide: a narrower strip is padded with white on the right,
            // and a wider one is cropped.
            using (Bitmap myImage = new Bitmap(Width, img.Height, img.PixelFormat))
            {
                using (Graphics graphics = Graphics.FromImage(myImage))
                {
                    graphics.Clear(Color.White);
                    Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
                    graphics.DrawImage(img, rect, rect, GraphicsUnit.Pixel);
                }
                myImage.Save(path, ImageFormat.Png);
            }
        }
        /// <summary>
        /// Возвращает картинку из коллекции, которая есть пересечение с запрошенным диапазоном
        /// </summary>
        public Bitmap GetBitmap(int vPos, int heigth)
        {
            // Returns null when the window is empty or lies wholly outside 0..TotalVertSize.
            if (heigth <= 0 || vPos >= TotalVertSize || vPos + heigth <= 0)
            {
                return null;
            }

            // A negative vPos is clamped to 0 for the lookup, so the rows above 0 stay white.
            int index = FindImageIndex(Math.Max(vPos, 0));
            Bitmap result = new Bitmap(Width, heigth);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.Clear(Color.White);
                while (index >= 0 && index < fileNames.Count)
                {
                    int offset = GetImageOffset(index);
                    // Stops at the first strip that starts at or below the window's end. With
                    // strips at 0 and 100, each 100 high, vPos 50 and height 100, both strips are
                    // drawn: at y -50 and at y 50.
                    if (offset < 0 || offset >= vPos + heigth)
                    {
                        break;
                    }
                    using (Bitmap piece = LoadImage(index))
                    {
                        Rectangle source = new Rectangle(0, 0, Width, piece.Height);
                        // A negative y crops off the strip's top part that lies above the window.
                        Rectangle destination = new Rectangle(0, offset - vPos, Width, piece.Height);
                        graphics.DrawImage(piece, destination, source, GraphicsUnit.Pixel);
                    }
                    index++;
                }
            }
            return result;
        }

        private Bitmap LoadImage(int index)
        {
            return new Bitmap(fileNames[index]);
        }

        /// <summary>
        /// Finds the offset for an index by a linear scan of the dictionary, or returns -1.
        /// </summary>
        private int GetImageOffset(int index)
        {
            foreach (KeyValuePair<int, int> item in imageOffsets)
            {
                if (item.Value == index)
                {
                    return item.Key;
                }
            }
            return -1;
        }

        /// <summary>
        /// Picks the largest top offset that is not greater than position, which is the strip
        /// containing that row.
        /// </summary>
        private int FindImageIndex(int position)
        {
            if (position < 0 || position >= TotalVertSize)
            {
                return -1;
            }
            int bestOffset = int.MinValue;
            int result = -1;
            foreach (KeyValuePair<int, int> item in imageOffsets)
            {
                if (item.Key <= position && item.Key > bestOffset)
                {
                    bestOffset = item.Key;
                    result = item.Value;
                }
            }
            return result;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public PrintImagesCollection()
        {
        }
    }
}
