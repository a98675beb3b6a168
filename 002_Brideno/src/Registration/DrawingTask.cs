using Brideno.Registration;
using SkiaSharp;
using System.Collections.Generic;

using System.Linq;

namespace Brideno.Registration
{
    /// <summary>
    /// A drawing step applied to a bitmap. The base implementation draws nothing.
    /// </summary>
    public abstract class DrawingTask
    {
        public virtual void Draw(SKBitmap skBitmap)
        { }
    }
    public class DrawingTaskAcoustic : DrawingTask
    {
        public int StartX { get; }
        public int EndX { get; }

        public List<Dictionary<int, uint[]>> Data { get; } = new List<Dictionary<int, uint[]>>();

        /// <summary>
        /// Инициализация данных для рисования АК График
        /// </summary>
        /// <param name="startX">Координата где нужно нарисовать волну, по оХ левая часть</param>
        /// <param name="endX">Координата где нужно нарисовать волну, по оХ правая часть</param>
        public DrawingTaskAcoustic(int startX, int endX)
        {
            StartX = startX;
            EndX = endX;
        }

        /// <summary>
        /// The dictionary is copied and then the caller's dictionary is cleared, so the caller can
        /// refill the same instance for the next batch.
        /// </summary>
        public void AddData(Dictionary<int, uint[]> data)
        {
            var d = new Dictionary<int, uint[]>(data);
            Data.Add(d);
            data.Clear();
        }

        public override void Draw(SKBitmap skBitmap)
        {
            foreach (var data in Data)
            {
                Draw(skBitmap, data);
            }
        }

        /// <summary>
        /// Присвоение указателю, массива пикселей
        /// </summary>
        /// <param name="ptr">Указатель, массив пикселей, куда нужно записать</param>
        /// <param name="index">Индекс куда от нужно записать</param>
        /// <param name="line">Значения пикселей, которе нужно записать</param>
        public unsafe void FillAcLine(uint* ptr, int index, uint[] line)
        {
            fixed (uint* p = line)
            {
                for (int i = 0; i < line.Length; i++)
                {
                    if (line[i] == 0)
                        continue;
                    ptr[index + i] = p[i];
                }
            }
        }

        /// <summary>
        /// Зачение ширины одной волны
        /// </summary>
        public int WaveWidth => EndX - StartX;



        /// <summary>
        /// Рисует волны АКГрафика
        /// </summary>
        /// <param name="skBitmap">Биммар куда мы будем рисовать</param>
        /// <param name="data">Данные с каналами и их значениями для каждой где нужно нарисовать</param>
        private unsafe void Draw(SKBitmap skBitmap, Dictionary<int, uint[]> data)
        {
            // Rows are keys from min to max. A row with no entry repeats the last line above it. A
            // row that would run past the bitmap width or the pixel buffer is skipped; line length
            // is assumed to be no more than WaveWidth.
            if (data.Count == 0)
                return;
            var width = skBitmap.Width;
            var count = width * skBitmap.Height;
            var ptr = (uint*)skBitmap.PeekPixels().GetPixels().ToPointer();
            var min = data.Keys.Min();
            var max = data.Keys.Max();
            uint[] lastLine = null;

            for (int i = min; i <= max; i++)
            {
                if (data.ContainsKey(i))
                {
                    lastLine = data[i];
                }

                if (lastLine == null)
                {
                    continue;
                }

                if (StartX + WaveWidth >= width)
                {
                    continue;
                }

                var index = width * i + StartX;

                if (index < 0 || index + WaveWidth >= count)
                {
                    continue;
                }

                FillAcLine(ptr, index, lastLine);
            }
        }
    }
}
