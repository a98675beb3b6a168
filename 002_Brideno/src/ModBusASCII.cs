/*
 * Talks to a device through the shared CommonA485Exchange port using Modbus ASCII frames. A frame
 * is ':', then address, function, register and value or count in hex, then an LRC byte as two hex
 * digits, then CR LF. WriteParam sends function 6 and expects the device to echo the frame
 * exactly. ReadParams sends function 3 and parses a reply holding a byte count, four hex digits
 * per register and an LRC. Any mismatch throws.
 */
using Brideno;
using Brideno.Registrators;
using System;
using System.Text;

namespace Brideno
{
    public class ModBusASCII
    {
        public ModBusASCII(ushort adress)
        {
            Adress = adress;
        } 
        public ushort Adress { get; set; }
        
        private byte[] Read(int count)
        {
            return CommonA485Exchange.ReadBytes(count);
        }

        private void Write(byte[] arr)
        {
            CommonA485Exchange.Write(arr);
        }

        public void WriteParam(int prmAdress,int val)
        {
            var cmd = GetWriteCmdArr(prmAdress, val);
            Write(cmd);

            // The write frame is 1 + 2 + 2 + 4 + 4 + 2 + 2 = 17 characters, and a successful write
            // returns it unchanged.
            var responseStringLenght = 17;                        
            var responseArr = Read(responseStringLenght);

            if(Encoding.ASCII.GetString(responseArr) != Encoding.ASCII.GetString(cmd))
            {
                throw new Exception($"Не удалось установить параметр prmAdress = {prmAdress:X4}, val = {val}");
            }
        }

        public int ReadParam(int prmAdress)
        {
            return ReadParams(prmAdress, 1)[0];
        }

        public int[] ReadParams(int prmAdress, int prmCount)
        {
            var cmd = GetReadCmdArr(prmAdress, prmCount);
            Write(cmd);

            var responseStringLenght = 11 + 4 * prmCount;
            //Без LRC                             ----               -----------          -----------           ------
            //11 + 4*prmCount = всего             первых 5            LRC и CR LF           контрольная 
            //прибавка - 4 * count                   байт                В КОНЦЕ                строка              
            //количество параметров                                
            var responseArr = Read(responseStringLenght);
            var responseString = Encoding.ASCII.GetString(responseArr);
            // Characters 5 and 6 give the byte count, two bytes per register, so reading 3
            // registers expects "06".
            var hexValue1 = responseString.Substring(5, 2);
            if(!("0x" + hexValue1).TryParseDecHexInt32(out var prmNeededInResponseString))
            {
                throw new Exception($"Не удалось разобрать количество параметров '{hexValue1}'");
            }
            if(prmNeededInResponseString != prmCount * 2)
            {
                throw new Exception($"Неверное число параметров");
            }

            var result = new int[prmCount];
            for (int i = 0; i < prmCount; i++)
            {
                // Register i starts at character 7 + 4 * i, so two registers sit at 7 and 11.
                var hexWordParam = responseString.Substring(7 + i * 4, 4);
                if (!("0x" + hexWordParam).TryParseDecHexInt32(out var param))
                {
                    throw new Exception($"Не удалось разобрать параметр № {i} '{hexWordParam}'");
                }
                result[i] = param;
            }
            //Проверка LRC
            var lrcStr = responseString.Substring(responseStringLenght - 4, 2);
            // For one register the reply has 15 characters: the LRC covers characters 1 to 10, and
            // its two digits are at 11 and 12.
            var lrc = LRC(responseArr, 1, responseStringLenght - 4);
            if (lrcStr != lrc.ToString("X2"))
            {
                throw new Exception("Не совпадает LRC");
            }
            return result;
        }

        private byte[] GetReadCmdArr(int prmAdress, int prmCount)
        {
            byte func = 3;
            var cmdStr = $":{Adress:X2}{func:X2}{prmAdress:x4}{prmCount:X4}";
            // Example: address 1 reading one register at 0 gives bytes 01 03 00 00 00 01, which
            // sum to 5, so the LRC is -5 as a byte, FB.
            var lrc = LRC(Encoding.ASCII.GetBytes(cmdStr), 1, cmdStr.Length);
            cmdStr += $"{lrc:X2}\r\n";
            return Encoding.ASCII.GetBytes(cmdStr);
        }

        private byte[] GetWriteCmdArr(int prmAdress, int val)
        {
            byte func = 6;
            var cmdStr = $":{Adress:X2}{func:X2}{prmAdress:X4}{val:X4}";
            var lrc = LRC(Encoding.ASCII.GetBytes(cmdStr), 1, cmdStr.Length);
            cmdStr += $"{lrc:X2}\r\n";
            return Encoding.ASCII.GetBytes(cmdStr);
        }

        public static byte LRC(byte[] str, int start, int length)
        {
            int _LRC = 0;

            // Takes digit pairs as bytes from start while both digits lie below index length,
            // subtracts each from the total and keeps the low 8 bits.
            for (int i = start; i < length - 1; i += 2)
            {
                int a = (digchar(str[i]) << 4) | digchar(str[i + 1]);                
                _LRC -= a;
            }

            return (byte)_LRC;
        }

        private static byte digchar(byte v)
        {
            // Maps '0'-'9' to 0-9, 'A'-'F' (17-22 after subtracting '0') to 10-15 and 'a'-'f'
            // (49-54) to 10-15, so either case gives the same LRC.
            v -= (byte)'0';
            if (v > 41) return (byte)((v) - 39);
            if (v > 9) return (byte)(v - 7);
            return v;
        }
    }
}
