using System.Collections.Generic;

namespace Brideno.Plugins
{
    public partial class Ign_43 : IgnBase
    {
        /// <summary>
        /// Класс для парсинга полученных из архива данных Битовые 
        /// </summary>
        public class Bits
        {
            /// <summary>
            /// Очередь битов
            /// </summary>
            Queue<byte> Bitvector;

            /// <summary>
            /// Задаёт поток из битов на базе входного потока слов
            /// </summary>
            public Bits(ushort[] data, int start, int end)
            {
            }

            /// <summary>
            /// Возвращает из потока данных требуемое число бит
            /// </summary>
            public int GetVal(int bitCount)
            {
                int result = 0;
                return result;
            }
        }
    }
}
