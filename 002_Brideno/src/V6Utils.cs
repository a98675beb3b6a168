/*
 * Static helpers for relay values: one looks a relay number up in a built-in string table, and
 * another reorders three 3-bit fields of a relay value according to one of the six digit codes
 * listed in GetRelePermutations. Each code names, from low bits to high, which original field goes
 * into each slot, and GetRelePermutation applies it.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Brideno
{
    /// <summary>
    /// Набор полезных функций
    /// </summary>
    public abstract class V6Utils
    {
        #region Для расчета отложенной работы реле
        static string[] reles = new string[] {"rele0: 0x",
                                            "rele1: 0x",
                                            "rele2: 0x",
                                            "rele3: 0x",
                                            "rele4: 0x" ,
                                            "rele5: 0x" ,
                                            "rele6: 0x" ,
                                            "rele7: 0x" ,
                                            "rele8: 0x" ,
                                            "rele9: 0x" ,
                                            "rele10: 0x" ,
                                            "rele11: 0x" ,
                                            "rele12: 0x" ,
                                            "rele13: 0x" ,
                                            "rele14: 0x" ,
                                            "rele15: 0x" ,
                                            "rele16: 0x" ,
                                            "rele17: 0x" ,
                                            "rele18: 0x" ,
                                            "rele19: 0x" ,
                                            "rele20: 0x" ,
                                            "rele21: 0x"
                                            };

        /// <summary>
        /// Each code matches a case in GetRelePermutation; 123 leaves the value unchanged.
        /// </summary>
        public static int[] GetRelePermutations = { 123, 132, 213, 231, 312, 321 };
        /// <summary>
        /// Возвращает значение реле из таблицы по его номеру.
        /// Если номер не найден - возвращает 0
        ///  </summary>
        /// <param name="releV3"></param>
        /// <returns></returns>
        public static long ConvertRele(int releV3)
        {
            // Both the relay number and its value are parsed as hexadecimal, so a number written
            // "10" matches releV3 16.
            NumberStyles numberStyles = NumberStyles.HexNumber;
            for (int ii = 0; ii < reles.Length; ii++)
            {
                // After the "rele" prefix is removed, an entry is used only if a comma splits it
                // into exactly two parts, a number and a value; other entries are skipped.
                string p1 = reles[ii].Replace("rele", "");
                string[] p = p1.Split(',');
                if (p.Length == 2)
                {
                    int val1;
                    if (int.TryParse(p[0].Trim(), numberStyles, null, out val1))
                    {
                        long lvalue;
                        if (long.TryParse(p[1].Trim(), numberStyles, null, out lvalue))
                        {
                            if (val1 == releV3)
                            {
                                return lvalue;
                            }
                        }
                    }
                }
            }
            // Returned when no entry matches releV3.
            return 0;
        }

        /// <summary>
        /// Для расчета перестановочной таблицы
        /// Входной параметр - это цельное значение
        /// </summary>
        /// <param name="rele"></param>
        /// <param name="permutation"></param>
        /// <returns></returns>
        public static long GetRelePermutation(long rele, int permutation)
        {
            // Bits 0–2, 3–5 and 6–8 are read into p2, p3 and d, so field 1 is p2, field 2 is p3
            // and field 3 is d; bits above 8 are kept as they are.
            long d = 0, p2 = 0, p3 = 0;
            // Code 123 and any value not listed here return rele unchanged.
            switch (permutation)
            {
                case 123://0   //в таком порядке
                    break;
                // Example: rele 209 holds fields 1, 2, 3 from low to high (1 + 2·8 + 3·64); this
                // case gives 1 + 3·8 + 2·64 = 153.
                case 132://1   //разделены 3ей ячейкой;
                    {
                        p2 = rele & 7; p3 = rele >> 3 & 7; d = rele >> 6 & 7;
                        // Clearing the low nine bits first is needed, otherwise the OR steps would
                        // mix old bits with the moved fields.
                        rele &= ~0x1FF;
                        rele |= p2;
                        rele |= d << 3;
                        rele |= p3 << 6;
                    }
                    break;
                // Example: 209 becomes 2 + 1·8 + 3·64 = 202.
                case 213://2   2 и 1 местами
                    {
                        p2 = rele & 7; p3 = rele >> 3 & 7; d = rele >> 6 & 7;
                        rele &= ~0x1FF;
                        rele |= p3;
                        rele |= p2 << 3;
                        rele |= d << 6;
                    }
                    break;
                // Example: 209 becomes 2 + 3·8 + 1·64 = 90.
                case 231://3   2 и 1 местами, 2 и 3 местами
                    {
                        p2 = rele & 7; p3 = rele >> 3 & 7; d = rele >> 6 & 7;
                        rele &= ~0x1FF;
                        rele |= p3;
                        rele |= d << 3;
                        rele |= p2 << 6;
                    }
                    break;
                // Example: 209 becomes 3 + 1·8 + 2·64 = 139.
                case 312://4   3 и 2 местами, 1 и 3 местами
                    {
                        p2 = rele & 7; p3 = rele >> 3 & 7; d = rele >> 6 & 7;
                        rele &= ~0x1FF;
                        rele |= d;
                        rele |= p2 << 3;
                        rele |= p3 << 6;
                    }
                    break;
                // Example: 209 becomes 3 + 2·8 + 1·64 = 83; the middle field keeps its place.
                case 321://5   3 и 1 местами
                    {
                        p2 = rele & 7; p3 = rele >> 3 & 7;
                        d = rele >> 6 & 7;
                        rele &= ~0x1FF;
                        rele |= d;
                        rele |= p3 << 3;
                        rele |= p2 << 6;
                    }
                    break;
            }
            return rele;
        }
        #endregion
    }
}
