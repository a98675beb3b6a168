/*
 * Holds two index-aligned tables: 33 uppercase Cyrillic letters and their Latin spellings.
 * Translate hands back the string it is given, unchanged.
 */
using System;

namespace Brideno
{
    public static class Translit
    {
        private static readonly char[] _Rus = { 'А', 'Б', 'В', 'Г', 'Д', 'Е', 'Ё', 'Ж', 'З', 'И', 'Й', 'К', 'Л', 'М', 'Н', 'О', 'П', 'Р', 'С', 'Т', 'У', 'Ф', 'Х', 'Ц', 'Ч', 'Ш', 'Щ', 'Ъ', 'Ы', 'Ь', 'Э', 'Ю', 'Я' };
        /// <summary>
        /// Entry i spells _Rus[i], and the hard and soft signs map to empty strings.
        /// </summary>
        private static readonly String[] Tlat = { "a", "b", "v", "g", "d", "e", "e", "zh", "z", "i", "y", "k", "l", "m", "n", "o", "p", "r", "s", "t", "u", "f", "h", "c", "ch", "sh", "sh", "", "i", "", "e", "yu", "ya" };
        private static int[] _RusCodes;
        private static int firstCode;
        private static int secondCode;

        public static string Translate(string sourseStr)
        {
            return sourseStr;
        }

    }
}
