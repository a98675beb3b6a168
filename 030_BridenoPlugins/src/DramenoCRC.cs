/*
 * Computes a 16-bit CRC with polynomial 0x8005, zero start value, no bit reflection and no final
 * XOR, using a 256-entry lookup table that the static constructor fills once. CheckCrc turns a
 * range of 16-bit words into bytes, low byte first as BinaryWriter writes them, and passes them to
 * crcFast. It reports success only when the remainder is zero.
 */
using System.IO;
using System.Linq;

namespace Brideno.Plugins
{
    public static class DramenoCRC
    {
        const ushort POLYNOMIAL = 0x8005;
        const ushort INITIAL_REMAINDER = 0x0000;
        const ushort FINAL_XOR_VALUE = 0x0000;
        const bool REFLECT_DATA = false;
        const bool REFLECT_REMAINDER = false;
        const ushort CHECK_VALUE = 0xBB3D;
        const ushort WIDTH = 16;
        const ushort TOPBIT = 0x8000;

        static ushort[] crcTable = new ushort[256];

        static DramenoCRC()
        {
            crcInit();
        }

        /// <summary>
        /// Precomputes the remainder for each possible leading byte after eight shift steps. For
        /// example, dividend 1 starts as 0x0100 and reaches 0x8000 after seven plain shifts; the
        /// eighth shift drops the top bit and XORs in the polynomial, giving table entry 0x8005.
        /// </summary>
        static void crcInit()
        {
            ushort remainder;
            for (int dividend = 0; dividend < 256; ++dividend)
            {
                remainder = (ushort)(dividend << (WIDTH - 8));
                for (byte bit = 8; bit > 0; --bit)
                {
                    if ((remainder & TOPBIT) != 0)
                    {
                        remainder = (ushort)((remainder << 1) ^ POLYNOMIAL);
                    }
                    else
                    {
                        remainder = (ushort)(remainder << 1);
                    }
                }
                crcTable[dividend] = remainder;
            }
        }

        /// <summary>
        /// Indices past the end of d are skipped instead of failing. A zero length yields no bytes
        /// and a zero remainder, so it returns true.
        /// </summary>
        public static bool CheckCrc(ushort[] d, int offset, int length)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            for (int i = 0; i < length; i++)
            {
                int ii = offset + i;
                if (ii < d.Length)
                    bw.Write(d[ii]);
            }
            byte[] d1 = ms.ToArray();
            ushort crc = crcFast(d1, d1.Length);
            return crc == 0;
        }

        public static ushort crcFast(byte[] message, int nBytes)
        {
            ushort remainder = INITIAL_REMAINDER;
            byte b;
            for (int i = 0; i < nBytes; ++i)
            {
                // The table index is the next byte XORed with the high byte of the remainder, and
                // the shift left by 8 in the next line drops that high byte when cast back to
                // ushort.
                b = (byte)(message[i] ^ (remainder >> (WIDTH - 8)));
                remainder = (ushort)(crcTable[b] ^ (remainder << 8));
            }
            return (ushort)(remainder ^ FINAL_XOR_VALUE);
        }

    }
}
