using System;
using System.Collections.Generic;
using System.Drawing;

namespace Brideno
{
    /// <summary>
    /// Коллекция цветов - палитра
    /// </summary>
    public static class ColorCollection
    {
        /// <summary>
        /// Список цветов - палитра
        /// </summary>
        private static List<Color> colors;
        /// <summary>
        /// Генератор случайных чисел для выбора цвета из палитры
        /// </summary>
        private static Random random;

        /// <summary>
        /// Статический конструктор - вызывается создает список цветов
        /// </summary>
        static ColorCollection()
        {
            // Eleven colours; the indexes below wrap around this count.
            colors = new List<Color>();

            colors.Add(Color.Blue);
            colors.Add(Color.Red);
            colors.Add(Color.Yellow);
            colors.Add(Color.Green);
            colors.Add(Color.SeaGreen);
            colors.Add(Color.LightSeaGreen);
            colors.Add(Color.CadetBlue);
            colors.Add(Color.Violet);
            colors.Add(Color.SteelBlue);
            colors.Add(Color.Maroon);
            colors.Add(Color.DarkMagenta);

            random = new Random();
        }

        /// <summary>
        /// Возвращет цвет с указанным номером
        /// </summary>
        /// <param name="num">Номер цвета в палитре</param>
        /// <returns>Цвет с указанным номером в палитре</returns>
        /// <exception cref="ArgumentException">Issued when num out of range</exception>
        public static Color GetColor(int num)
        {
            // Wraps the index. Example: 13 % 11 gives 2, Yellow. A negative num gives a negative
            // remainder, so the list indexer throws ArgumentOutOfRangeException.
            return colors[num % colors.Count];
        }

        /// <summary>
        /// Возвращет случайный цвет из палитры
        /// </summary>
        /// <returns></returns>
        public static Color GetColor()
        {
            // Next() is never negative, so the index always falls inside the list.
            return colors[random.Next() % colors.Count];
        }
    }
}
