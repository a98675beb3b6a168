/*
 * Turns one parameter command into text: a word joining the command code with an address byte that
 * also carries a size code, then the value split into hex words according to that size.
 */
using Brideno;

namespace DramenoM
{
    public class DramenoCmd
    {
        public DramenoCmd(int code, int argSize, int adr, int val)
        {
            Adress = adr;
            ArgSize = argSize;
            Code = code;
            Val = val;
        }

        public string GetStringCmd()
        {
            // ArgSize is in bytes; halving maps 1, 2 and 4 to size codes 0, 1 and 2, while 6 or
            // more matches no branch and adds no value words.
            int argSize = ArgSize / 2;
            int addressByte = Adress;
            // Example: Code 0x12, Adress 3 and ArgSize 2 give size code 1, address byte 0x23 and
            // the prefix "cmd_prm 0x1223 ".
            addressByte |= (argSize << 5);
            string cmd = "cmd_prm 0x" + Code.ToString("X2") + addressByte.ToString("X2") + " ";

            if (argSize == 0)
            {
                cmd += "0x" + Val.ToString("X2") + "FF";
            }
            else if (argSize == 1)
            {
                // Bits 16 to 23 of Val go, with an FF filler, into the word after the swapped low
                // word.
                byte crc = (byte)((Val >> 16) & 0xFF);
                ushort lowWord = (ushort)(Val & 0xFFFF);
                lowWord = LIS.Swap(lowWord);
                cmd += "0x" + lowWord.ToString("X4") + " 0x" + crc.ToString("X2") + "FF";
            }
            else if (argSize == 2)
            {
                ushort highWord = (ushort)((Val >> 16) & 0xFFFF);
                ushort lowWord = (ushort)(Val & 0xFFFF);
                lowWord = LIS.Swap(lowWord);
                highWord = LIS.Swap(highWord);
                cmd += "0x" + lowWord.ToString("X4") + " 0x" + highWord.ToString("X4") + " 0x00FF";
            }

            return cmd;
        }

        public int Adress { get; set; }

        public int Code { get; set; }
        public int ArgSize { get; set; }

        /// <summary>
        /// значение. размер зависит от ArgSize
        /// </summary>
        public int Val { get; set; }
    }
}
