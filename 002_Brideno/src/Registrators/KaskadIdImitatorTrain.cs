/*
 * Fills identification fields into received frames for tools listed in a static table, as
 * controlled by a pending command set through SetIdCmd. The command, answer code and offset are
 * static state shared by all callers. SetIdData does nothing until SetIdCmd stores a nonzero
 * command matching an item's IdCmd, and ClearCmd turns it off again.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Registrators
{
    public static class KaskadIdImitatorTrain
    {
        static KaskadIdImitatorTrain()
        {
            Items = new List<KaskadIdImitatorItem>();
            Items.Add(new KaskadIdImitatorItem() { Mnem = "RADK", Num = 123, IdCmd = 0x1502});
        }

        static List<KaskadIdImitatorItem> Items;

        static ushort Cmd, AnsCode;
        static int Offset;

        /// <summary>
        /// Requires more than Offset + 0x43 (67) words so that the last write, at Offset + 66,
        /// fits. Writes the answer code, the item's number and a zero word, then packs a
        /// four-character mnemonic two characters per word, low byte first; a mnemonic of any other
        /// length is skipped.
        /// </summary>
        public static void SetIdData(ushort[] dataB)
        {
            var idSetting = Items.FirstOrDefault(i => i.IdCmd == Cmd);
            if (Cmd != 0 && idSetting != null && dataB.Length > Offset + 0x43)
            {
                dataB[Offset] = AnsCode;
                dataB[Offset + 27] = idSetting.Num;
                dataB[Offset + 66] = 0;
                var ch = idSetting.Mnem.ToArray();
                if (ch.Length == 4)
                {
                    dataB[Offset + 18] = (ushort)(((byte)ch[0]&0xFF) | (((byte)ch[1]&0xFF) << 8));
                    dataB[Offset + 19] = (ushort)(((byte)ch[2]&0xFF) | (((byte)ch[3]&0xFF) << 8));
                }
            }
        }
        public static void SetIdCmd(ushort cmd, ushort ansCode, int offset)
        {
            Cmd = cmd;
            AnsCode = ansCode;
            Offset = offset;
        }
        public static void ClearCmd()
        {
            Cmd = 0;
        }
        
    }

    public class KaskadIdImitatorItem
    {
        public string Mnem { get; set; }
        public ushort Num { get; set; }
        public ushort IdCmd { get; set; }
        public ushort AnsCode { get; set; }
    }
}
