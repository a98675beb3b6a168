/*
 * Models a cable mode as three slots that must hold 1, 2 and 3 in some order, and converts it to
 * and from a three-digit integer such as 231 or a "1;2;3" string. V6Utils adds static helpers: one
 * looks up a hexadecimal value in a fixed pinout table, and one reorders the low three 3-bit
 * groups of a value by one of the six permutation codes. FromInt validates its input before
 * changing any slot. ToInt and ToString read the slots as they currently are.
 */
using System;

namespace Brideno
{
    public class V6CableMode
    {
        /// <summary>
        /// These defaults form mode 123, which is the same state that SetDefault and IsDefault use.
        /// </summary>
        int input1 = 1;
        int input2 = 2;
        int input3 = 3;

        public int Input1 { get { return input1; } set { input1 = value; } }
        public int Input2 { get { return input2; } set { input2 = value; } }
        public int Input3 { get { return input3; } set { input3 = value; } }

        /// <summary>
        /// Goes through FromInt rather than assigning the slots directly, so the default also
        /// passes the permutation check.
        /// </summary>
        public void SetDefault()
        {
            FromInt(123);
        }

        public bool IsDefault
        {
            get { return ToInt() == 123; }
        }

        public int ToInt()
        {
            // Joins the decimal text of the three slots and parses the result, so 2, 3, 1 gives
            // 231. The setters do not check their values, so the result matches FromInt only when
            // each slot holds one digit.
            return int.Parse(string.Format("{0}{1}{2}", Input1, Input2, Input3));
        }

        public override string ToString()
        {
            return string.Format("{0};{1};{2}", Input1, Input2, Input3);
        }

        public bool FromInt(int v)
        {
            var ss = v.ToString();
            int in1 = 1;
            int in2 = 2;
            int in3 = 3;
            // A length other than three rejects the value and leaves the slots unchanged. For
            // example, -12 has three characters, but '-' fails to parse, becomes 0, and is then
            // rejected by the validation below.
            if (ss.Length != 3)
            {
                return false;
            }

            var x = ss[0];
            int.TryParse(x.ToString(), out in1);
            x = ss[1];
            int.TryParse(x.ToString(), out in2);
            x = ss[2];
            int.TryParse(x.ToString(), out in3);
            // The slots are written only after all three digits pass validation, so a bad value
            // never leaves a partly updated mode.
            if (IsValidValue(in1, in2, in3))
            {
                Input1 = in1;
                Input2 = in2;
                Input3 = in3;
                return true;
            }

            return false;
        }

        bool IsValidValue(int a)
        {
            if (a < 1)
            {
                return false;
            }

            return a <= 3;
        }

        /// <summary>
        /// Each value must be in the range 1 to 3, and the three values must all differ. Only the
        /// six permutations of 1, 2, 3 pass.
        /// </summary>
        bool IsValidValue(int a, int b, int c)
        {
            if (!IsValidValue(a))
            {
                return false;
            }

            if (!IsValidValue(b))
            {
                return false;
            }

            if (!IsValidValue(c))
            {
                return false;
            }

            if (a == b)
            {
                return false;
            }

            if (a == c)
            {
                return false;
            }

            if (b == c)
            {
                return false;
            }

            return true;
        }

        public bool IsValid()
        {
            return IsValidValue(Input1, Input2, Input3);
        }
    }

    public abstract class V6Utils
    {
        /// <summary>
        /// ConvertRele removes the spaces from each entry and splits it on commas. An entry can
        /// match only if it gives exactly two hexadecimal fields.
        /// </summary>
        static string[] pinout = new string[]
        {
            "1 - 0000000000 (3,4,5,6,7,8,9,10,11,12,13,14,15 - connections for digital counters),",
            "2 - NULL",
            "3 - 500 (0101 00 00 0000)",
            "4 - NULL",
            "5 - NULL",
            "6 - NULL",
            "7 - 900 (1001 00 00 0000)",
            "8 - 300 (0011 00 00 0000)",
            "9 - 70001 0 (0 0 0 0 0 1110000000) - MS5v0 / MS3v3",
            "10 - 140001 0 (0 0 0 0 1110000000 0)",
            "11 - 700007 00 (0 0 1110000000 0 000) - объединены выводы 11 и 12",
            "12 - 700007 00 (0 0 1110000000 0 000) - объединены выводы 11 и 12",
            "13 - 1400014 00 (0 1110000000 0 0 000) - объединены выводы 13 и 14",
            "14 - 1400014 00 (0 1110000000 0 0 000) - объединены выводы 13 и 14",
            "15 - 2800028 00 (1110000000 0 000 0 00)"
        };

        /// <summary>
        /// These are the same six codes that FromInt accepts.
        /// </summary>
        public static int[] GetRelePermutations = new int[] { 123, 132, 231, 213, 312, 321 };

        public static long ConvertRele(int releV3)
        {
            var style = System.Globalization.NumberStyles.HexNumber;
            var ss = pinout;
            for (int i = 0; i < ss.Length; i++)
            {
                var parts = ss[i].Replace(" ", "").Split(new char[] { ',' });
                if (parts.Length == 2)
                {
                    int x;
                    long v;
                    if (int.TryParse(parts[0].Trim(), style, null, out x) && long.TryParse(parts[1].Trim(), style, null, out v))
                    {
                        if (x == releV3)
                        {
                            return v;
                        }
                    }
                }
            }

            // Returns 0 when no entry matches releV3.
            return 0;
        }

        public static long GetRelePermutation(long rele, int permutation)
        {
            // Splits bits 0–2, 3–5 and 6–8 into three groups. Each branch below clears those nine
            // bits with ~511 and refills them in a new order, leaving higher bits untouched.
            long low6 = rele & 7;
            long mid6 = (rele >> 3) & 7;
            long high = (rele >> 6) & 7;
            // Example with rele = 83 (binary 001 010 011): low6 = 3, mid6 = 2 and high = 1. Code
            // 132 gives (2<<6)|(1<<3)|3, which is 139.
            if (permutation == 132)
            {
                rele &= ~511;
                rele |= mid6 << 6;
                rele |= high << 3;
                rele |= low6;
            }
            else if (permutation == 213)
            {
                rele &= ~511;
                rele |= high << 6;
                rele |= low6 << 3;
                rele |= mid6;
            }
            else if (permutation == 231)
            {
                rele &= ~511;
                rele |= low6 << 6;
                rele |= high << 3;
                rele |= mid6;
            }
            else if (permutation == 312)
            {
                rele &= ~511;
                rele |= mid6 << 6;
                rele |= low6 << 3;
                rele |= high;
            }
            else if (permutation == 321)
            {
                rele &= ~511;
                rele |= low6 << 6;
                rele |= mid6 << 3;
                rele |= high;
            }


            // Code 123, or any code not handled above, returns rele unchanged.
            return rele;
        }
    }
}
