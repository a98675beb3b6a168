/*
 * Rewrites the received register block in place: the first 87 words, or fewer if the block is
 * shorter, go to the start of a 1000-word buffer. Words 14–21 are split into 4-bit nibbles at
 * offset 200, and words 22–52 and 53–85 into bytes at offsets 300 and 400, low part first. The
 * buffer then replaces raw.DataB.
 */
using System.Collections.Generic;

namespace Brideno.Plugins
{
    public class AINK_PROTON : BasePlugin
    {
        public override void RegDataReceived(RegData raw)
        {
            // Отработка чтения данных
            ushort[] mem = (ushort[])raw.DataB;
            ushort[] data = new ushort[1000];
            List<ushort> line1 = new List<ushort>();
            List<ushort> line2 = new List<ushort>();
            List<ushort> line3 = new List<ushort>();

            // The length check leaves the remaining slots zero when the block is short.
            for (int j = 0; j < 87; j++)
            {
                if (j < mem.Length)
                    data[j] = mem[j];
            }

            // 8 words give 32 nibbles (200–231); 0x1234 yields 4, 3, 2, 1.
            for (int j = 14; j < 22; j++)
            {
                ushort w = mem[j];
                line1.Add((ushort)((w >> 0) & 0xf));
                line1.Add((ushort)((w >> 4) & 0xf));
                line1.Add((ushort)((w >> 8) & 0xf));
                line1.Add((ushort)((w >> 12) & 0xf));
            }

            // 31 words give 62 bytes (300–361); 0xABCD yields 0xCD, then 0xAB.
            for (int j = 22; j < 53; j++)
            {
                ushort w = mem[j];
                line2.Add((ushort)((w >> 0) & 0xff));
                line2.Add((ushort)((w >> 8) & 0xff));
            }

            // 33 words give 66 bytes (400–465).
            for (int j = 53; j < 86; j++)
            {
                ushort w = mem[j];
                line3.Add((ushort)((w >> 0) & 0xff));
                line3.Add((ushort)((w >> 8) & 0xff));
            }

            for (int j = 0; j < line1.Count; j++)
            {
                data[j + 200] = line1[j];
            }

            for (int j = 0; j < line2.Count; j++)
            {
                data[j + 300] = line2[j];
            }

            for (int j = 0; j < line3.Count; j++)
            {
                data[j + 400] = line3[j];
            }

            raw.DataB = data;
        }
    }
}
