/*
 * Builds a request frame made of the tool address, BSI address, command code, a 16-bit data
 * length, the data, a checksum over all of those bytes, and a trailing 0xFF. CalcSum folds the
 * bytes through XOR, a one-bit right rotation and a conditional XOR with 0x3C.
 */
using System;
using System.IO;
using System.Linq;

namespace PrivaVio
{
    public class BSIRequest
    {
        #region Методы
        public byte[] MakeRequest(byte toolAdr, byte bsiAdr, byte cmd, byte[] data)
        {
            MemoryStream buffer = new MemoryStream();
            // BinaryWriter writes the UInt16 length little-endian, low byte first.
            BinaryWriter binWriter = new BinaryWriter(buffer);
            //адрес модуля
            binWriter.Write(toolAdr);
            //Адрес БСИ
            binWriter.Write(bsiAdr);
            //Код команды
            binWriter.Write(cmd);
            //Длина данных
            binWriter.Write((UInt16)data.Length);
            //Данные
            binWriter.Write(data);
            //Контрольная сумма
            binWriter.Write(BSIRequest.CalcSum(buffer.ToArray()));
            // The terminator is written after the checksum is computed, so it is not covered by
            // the sum.
            binWriter.Write((byte)0xFF);
            return buffer.ToArray();
        }
        /// <summary>
        /// Расчет контрольной суммы
        /// </summary>
        /// <param name="data">Массив данных для расчета контрольной суммы</param>
        /// <returns>Значение контрольной суммы</returns>
        public static byte CalcSum(Byte[] data)
        {
            Byte sum = 0;

            for (int i = 0; i < data.Length; ++i)
            {
                sum ^= data[i];
                // Example: after XOR the sum is 0x01; rotating gives 0x80, which exceeds 127, so
                // it becomes 0x80 ^ 0x3C = 0xBC.
                sum = ShiftRightRoll(sum, 1);
                if (sum > 127)
                {
                    sum ^= 0x3c;
                }
            }

            return sum;
        }

        private static Byte ShiftRightRoll(Byte value, Int32 count)
        {
            Int32 r;

            if (count == 0)
                return value;

            r = value >> 1;

            if (count > 1)
                r &= 0x7F;

            r >>= (count - 1);

            // For count 1, value << 7 moves the low bit to the top, and the byte cast drops the
            // bits shifted past bit 7.
            return (Byte)((value << (8 - count)) | r);
        }
        #endregion
    }
}
