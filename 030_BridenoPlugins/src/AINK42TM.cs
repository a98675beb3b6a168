/*
 * Converts each incoming register block into a new data array. Words 0–15 and 16–31 of the block
 * are split into 4-bit values and scaled by a rate taken from word 59. The scaled values are
 * written at offsets 100 and 200 of the new array, which then replaces the block's data.
 */
using System.Collections.Generic;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class AINK42TM : BasePlugin
    {

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
        }

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
            raw.Counter = -1;
            ushort[] rdata = raw.DataB;
            var b = MakeNewDataB(raw, 300);
            var cpu = getBytes(rdata, 0);
            var vt = getBytes(rdata, 16);
            // Word 59 is the divisor, and 0 falls back to 100 so the division cannot fail. With
            // integer division, 100 gives a rate of 10 and 250 gives 4, while any value above 1000
            // gives 0 and zeroes every output.
            ushort rev = rdata[59];
            if (rev == 0)
                rev = 100;
            int rate = 1000 / rev;
            for (int i = 0; i < cpu.Length; i++)
                b[i + 100] = (ushort)(cpu[i] * rate);
            for (int i = 0; i < vt.Length; i++)
                b[i + 200] = (ushort)(vt[i] * rate);
            raw.DataB = b;
        }



        ushort[] getBytes(ushort[] src, int start)
        {
            List<ushort> lst = new List<ushort>();
            for (int i = 0; i < 16; i++)
            {
                ushort v = src[start + i];
                // Each source word yields four values, most significant nibble first, so 16 words
                // give 64 entries; for example 0x1234 gives 1, 2, 3, 4.
                lst.Add((ushort)((v >> 12) & 0xf));
                lst.Add((ushort)((v >> 8) & 0xf));
                lst.Add((ushort)((v >> 4) & 0xf));
                lst.Add((ushort)(v & 0xf));
            }
            return lst.ToArray();
        }
    }
}
