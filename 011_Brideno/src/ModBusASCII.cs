/*
 * Exchanges Modbus ASCII frames with a device over the shared CommonA485Exchange channel. It
 * builds read-registers (function 3) and write-single-register (function 6) requests, writes them,
 * then reads a reply of fixed length and checks it. Each request is ':' followed by the hex
 * address, function, register and count or value, then an LRC and CR LF, so Adress must be set
 * before any call. Reads check the byte-count field, parse each value and verify the LRC, while
 * writes require the reply to match the request exactly.
 */
using Brideno.Registrators;
using System;
using System.Text;



namespace Brideno
{
    public class ModBusASCII
    {
        private ushort Adr;
        public ushort Adress
        {
            get { return Adr; }
            set { Adr = value; }
        }

        private byte[] ReadBytes(int count)
        {
            return CommonA485Exchange.ReadBytes(count);
        }

        private void Write(byte[] buffer)
        {
            CommonA485Exchange.Write(buffer);
        }

        /// <summary>
        /// Выполняет запись параметра по адресу
        /// </summary>
        public void WriteParam(int prmAdress, int val)
        {

            byte[] cmd = GetWriteParamRequest(prmAdress, val);


            Write(cmd);


            // A write frame is 17 ASCII bytes: colon, 2+2+4+4 hex digits, 2 LRC digits, then CR
            // LF.
            string receivedStr = System.Text.Encoding.ASCII.GetString(ReadBytes(17));
            if (receivedStr != System.Text.Encoding.ASCII.GetString(cmd))
                throw new Exception($"Неверный ответ при попытке записи параметра {prmAdress} со значением {val}");
        }

        public int ReadParam(int prmAdress)
        {
            return ReadParams(prmAdress, 1)[0];
        }
        public int[] ReadParams(int prmAdress, int prmCount)
        {

            byte[] reqBuffer = GetParamRequest(prmAdress, prmCount);
            Write(reqBuffer);

            // The reply is a colon, then 2 characters each for address, function and byte count, 4
            // hex digits per register, 2 LRC digits and CR LF; for 2 registers that is 11 + 8 = 19
            // bytes.
            int pckgLength = 11 + 4 * prmCount;

            byte[] pckgBytes = ReadBytes(pckgLength);

            string str = System.Text.Encoding.ASCII.GetString(pckgBytes);

            // The byte count sits at characters 5–6 and must equal two bytes per register.
            string lengthStr = str.Substring(5, 2);

            if (!Utils.TryParseDecHexInt32("0x" + lengthStr, out int length))
                throw new Exception("Неверный ответ на запрос параметров. Длина посылки = " + lengthStr + " не является числом");

            if (length != prmCount * 2)
                throw new Exception("Неверный ответ на запрос параметров. Неверная длина посылки");

            int[] result = new int[prmCount];
            for (int i = 0; i < prmCount; i++)
            {
                // Values start at index 7, and each is 4 hex digits, so the result lies in
                // 0..65535.
                string val = str.Substring(7 + 4 * i, 4);

                if (!Utils.TryParseDecHexInt32("0x" + val, out int valInt))
                    throw new Exception($"Неверное значение для {i}-го параметра. Значение = {val}");

                result[i] = valInt;
            }

            // The LRC is computed over the characters between the colon and the received LRC
            // digits.
            if (str.Substring(pckgLength - 4, 2) != LRC(pckgBytes, 1, pckgLength - 4).ToString("X2"))
                throw new Exception("Неверная контрольная сумма");


            return result;
        }
        private byte[] GetParamRequest(int a, int b)
        {
            string reqStr = $":{Adress:X2}{3:X2}{a:X4}{b:X4}";
            byte crcStr = LRC(System.Text.Encoding.ASCII.GetBytes(reqStr), 1, reqStr.Length);
            reqStr += $"{crcStr:X2}\r\n";
            return System.Text.Encoding.ASCII.GetBytes(reqStr);
        }
        private byte[] GetWriteParamRequest(int a, int b)
        {
            string reqStr = $":{Adress:X2}{6:X2}{a:X4}{b:X4}";
            byte crcStr = LRC(System.Text.Encoding.ASCII.GetBytes(reqStr), 1, reqStr.Length);
            reqStr += $"{crcStr:X2}\r\n";
            return System.Text.Encoding.ASCII.GetBytes(reqStr);
        }

        /// <summary>
        /// Контрольная сумма
        /// </summary>
        /// <param name="str">Строка выполняемой команды</param>
        /// <param name="start">Начинать с этого символа</param>
        /// <param name="length">Длина команды</param>
        /// <returns>Возвращает контрольную сумму сообщения</returns>
        public static byte LRC(byte[] str, int start, int length)
        {
            int x = 0;
            // Hex digits are taken in pairs starting at start, and each pair's byte is subtracted
            // from the total, which is then truncated to a byte. For ":0103000A0002" the bytes sum
            // to 0x10, and -0x10 gives 0xF0.
            for (int i = start; i < length - 1; i += 2)
            {
                x = x - ((LrcCharToByte(str[i]) << 4) | LrcCharToByte(str[i + 1]));
            }

            return (byte)x;
        }

        private static byte LrcCharToByte(byte b)
        {
            // Maps an ASCII hex digit to its value: '0'..'9' give 0..9, 'A' gives 17-7=10 and 'a'
            // gives 49-39=10.
            b -= 0x30;
            if (b > 41)
                return (byte)(b - 39);
            if (b > 9)
                return (byte)(b - 7);
            return b;
        }
    }
}
