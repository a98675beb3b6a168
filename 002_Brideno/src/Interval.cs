using System.Drawing;

namespace Brideno
{
    /// <summary>
    /// Интервал
    /// </summary>
    public class Interval
    {
        Color intervalColor;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public Interval(int start, int end, Color color)
        {
            this.SetIntervals(start, end);
            // Any alpha in the supplied colour is replaced by 128, so the interval is drawn
            // half-transparent over whatever lies beneath it.
            this.Color = Color.FromArgb(128, color);
        }

        /// <summary>
        /// Цвет интервала
        /// </summary>
        public Color Color 
        {
            get { return intervalColor; }
            set { intervalColor = value; } 
        }

        /// <summary>
        /// Задает начало и конец интервала
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public void SetIntervals(int start, int end)
        {
            // Start and End are stored as given; nothing ensures Start is not greater than End.
            this.Start = start;
            this.End = end;
        }

        /// <summary>
        /// Старт
        /// </summary>
        public int Start { get; set; }

        /// <summary>
        /// Конец
        /// </summary>
        public int End { get; set; }

        public static object Session { get; internal set; }
    }
}
