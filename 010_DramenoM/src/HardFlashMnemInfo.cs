/*
 * Reads one 8-byte mnemonic entry from the stream: a 4-byte NUL-trimmed name, a 16-bit record
 * point and 16-bit flags.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.IO;
using System.Text.RegularExpressions;


namespace DramenoM
{
    public class HardFlashMnemInfo
    {
        public HardFlashMnemInfo(BinaryReader br)
        {            
            Mnem = HardFlash.ReadStr(br, 4);
            RecPoint = br.ReadUInt16();
            Flags = br.ReadUInt16();
            // Valid needs at least two characters, each an ASCII letter or digit; "GK" passes,
            // while "G" and "G-1" do not.
            Valid = Mnem.Length > 1;
            if (Valid)
            {
                for (int c = 0; c < Mnem.Length; c++)
                {
                    if (!MnemRegex.IsMatch(Mnem[c].ToString()))
                        Valid = false;
                }
            }
        }

        public string Mnem { get; set; }
        public int RecPoint { get; set; }
        public int Flags { get; set; }

        public bool Valid { get; set; }

        public override string ToString()
        {
            return Mnem + " [0x" + Flags.ToString("X4") + "]";
        }

        static Regex MnemRegex = new Regex("[a-zA-Z0-9]");
    }
}
