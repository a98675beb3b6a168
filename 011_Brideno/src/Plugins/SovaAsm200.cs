/*
 * Extends SovaAsm: it renames the module with code 0 after activation, feeds each module a word
 * pair from every new raw frame, then writes the supply-voltage channel back into the raw buffer.
 */
using Brideno.Priboru;
using Brideno.Utils;
using System.Linq;

namespace Brideno.Plugins
{
    public class SovaAsm200 : SovaAsm
    {
        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            SovaAsmProc p = Procs.FirstOrDefault(x => x.ModuleCode == 0);
            if (p != null)
                p.AltModuleName = "Сова-2";
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (!raw.HasNewData)
                return;
            ushort[] d = (ushort[])raw.DataB;

            foreach (SovaAsmProc p in Procs)
            {
                if (p.ModuleCode == 0)
                {
                    p.SetData(d[0], d[1], data);
                    continue;
                }
                // Other modules take the words at ModuleCode*2+11 and the next one, e.g. code 1
                // reads 13 and 14; pairs past the buffer end are skipped.
                int i = p.ModuleCode * 2 + 11;
                if (i + 1 < d.Length)
                {
                    p.SetData(d[i], d[i + 1], data);
                }
            }

            if (data.Chanels.ContainsKey("Uпит,В"))
            {
                // Only the low 12 bits are kept, e.g. 0x1ABC becomes 0xABC, before being stored in
                // slot 11.
                int v = (int)data.Chanels["Uпит,В"] & 0xfff;
                ((char[])(object)raw.DataB)[11] = (char)(v);
            }
        }

    }
}
