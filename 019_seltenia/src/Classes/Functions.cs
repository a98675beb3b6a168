/*
 * Converts between second counts since 1970 and fractional day serial numbers, decodes a
 * 12-element char buffer into a DateTime, formats bytes as two hex digits, and builds unsigned
 * values from char buffers whose elements hold byte values. bytestodate adds a big-endian integer
 * seconds field to a day serial converted back to seconds by DobleTimeToLongTime.
 */
using System;

namespace seltenia.Classes
{
    class Functions
    {
        const int SecPerDay = 60 * 60 * 24;
        const int Offset1970 = 25569; // Дата 00:00:00 01.01.1970 в экселе 

        public static double LongTimeToTimeDoble(long LongTime)
        {
            // Example: 43200 seconds is half a day, giving 25569.5.
            return LongTime * 1.0 / SecPerDay + Offset1970;
        }
        public static long DobleTimeToLongTime(double DobleTime)
        {
            // Truncation drops fractions of a second, so 25569.5 gives back 43200.
            return (long)Math.Truncate((DobleTime - Offset1970) * SecPerDay);
        }
        public static DateTime bytestodate(char[] tmc)
        {

            byte[] mi = new byte[8];
            int i;
            for (i = 0; i < 8; i++)
                mi[i] = (byte)tmc[4 + i];

            byte[] ll = new byte[4];
            for (i = 0; i < 4; i++)
                ll[i] = (byte)tmc[i];
            // Needs at least 12 elements; chars 0–3 are read high byte first, so {0,0,1,0} gives
            // 256.
            int cou = ll[3] + ll[2] * 256 + ll[1] * 256 * 256 + ll[0] * 256 * 256 * 256;
            // Chars 4–11 are read as a double in the machine's byte order.
            double par = BitConverter.ToDouble(mi, 0);
            DateTime TIME1 = new DateTime(1970, 1, 1);
            return TIME1.AddSeconds(cou + DobleTimeToLongTime(par));
        }
        public static string bth(byte x)
        {
            switch (x)
            {
                case 10: return "A";
                case 11: return "B";
                case 12: return "C";
                case 13: return "D";
                case 14: return "E";
                case 15: return "F";
                default: return Convert.ToString(x);
            }
        }
        public static string bytetohex(byte x)
        {
            // Example: 60 splits into 3 and 12, giving "3C".
            return bth((byte)(x / 16)) + bth((byte)(x % 16));
        }
        public static uint GetValueLH(char[] p, int start, int kount)
        {
            ushort l = 0;
            // Low byte first: {0x34,0x12} with kount 2 gives 0x1234; the ushort accumulator keeps
            // every result within 0–65535.
            for (int i = 0; i < kount; i++) l += (ushort)((byte)p[start + i] << (8 * i));
            return l;
        }
        public static uint GetValueHL(char[] p, int start, int kount)
        {
            ushort l = 0;
            // High byte first: {0x12,0x34} with kount 2 gives 0x1234.
            for (int i = 0; i < kount; i++) l += (ushort)((byte)p[start + kount - 1 - i] << (8 * i));
            return l;
        }
        public static ushort PreobrHLunsigned(byte a, byte b)
        {
            // Bits 0–6 come from b, bit 8 from b's bit 1 and bits 9–13 from a's bits 0–4; a=1, b=2
            // gives 770.
            return (ushort)(((byte)(a << 1) & 0x3f) * 0x100 + ((b << 7) & 0x100) + (b & 0x7F));
        }
    }
}
