/*
 * Widens incoming register data to 512 words, keeping the first 256 in place and copying two
 * gathered 64-word runs to offsets 300 and 400 before the base handler runs.
 */
using System.Collections.Generic;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    public class AINK_43 : AINK4350
    {
        public override void RegDataReceived(RegData raw)
        {
            ushort[] data = raw.DataB;
            // Inputs shorter than 256 words are dropped without reaching the base handler.
            if (data.Length < 0x100)
                return;
            ushort[] mapped = new ushort[512];
            for (int i = 0; i < 0x100; i++)
                mapped[i] = data[i];

            List<ushort> part300 = new List<ushort>();
            List<ushort> part400 = new List<ushort>();
            // Each loop takes 32 words, skipping indices 0, 33–35, 68–70 and 103–105, so part300
            // fills 300–363 and part400 fills 400–463.
            for (int i = 1; i < 33; i++)
                part300.Add(data[i]);
            for (int i = 36; i < 68; i++)
                part300.Add(data[i]);
            for (int i = 71; i < 103; i++)
                part400.Add(data[i]);
            for (int i = 106; i < 138; i++)
                part400.Add(data[i]);

            for (int i = 0; i < part300.Count; i++)
                mapped[i + 300] = part300[i];
            for (int i = 0; i < part400.Count; i++)
                mapped[i + 400] = part400[i];

            raw.DataB = mapped;
            base.RegDataReceived(raw);
        }

        protected override string FilePrefix => "HMI_AINK_43_";
    }
}
