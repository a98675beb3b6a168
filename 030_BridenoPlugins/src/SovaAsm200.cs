/*
 * Extends the base SovaAsm device by giving the module with code 0 a second display name and by
 * routing each new raw frame's word pairs to the module processors. In ChannelsCalculated, module
 * code 0 reads words 0 and 1, and any other module reads the pair that starts at code*2+11. It
 * then writes the low 12 bits of the k_info channel back into word 11.
 */
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using System.Linq;

namespace Brideno.Plugins
{
    public class SovaAsm200:SovaAsm
    {
        public override void Activate(string argument, Brideno.Registration.Planshet plt, Brideno.PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // Renaming runs after base activation because Procs is only searched once the base has
            // set it up; if no processor has code 0, nothing changes.
            var sova9 = Procs.FirstOrDefault(p => p.ModuleCode == 0);
            if (sova9 != null)
            {
                sova9.AltModuleName = "Сова-С9";
            }
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (!raw.HasNewData)
            {
                return;
            }
            ushort[] arr = raw.DataB;

            foreach (var p in this.Procs)
            {
                if (p.ModuleCode == 0)
                {
                    p.SetData(arr[0], arr[1], data);
                }
                else
                {
                    // Module code 5 gives index 21, so it reads words 21 and 22; the bound check
                    // skips modules whose pair would fall past the frame's end.
                    int index = p.ModuleCode * 2 + 11;
                    if (index + 1 < arr.Length)
                    {
                        p.SetData(arr[index], arr[index + 1], data);
                    }
                }
            }
            if (data.Chanels.ContainsKey("k_info"))
            {
                int dt = (int)data.Chanels["k_info"] & 0xFFF;
                raw.DataB[11] = (ushort)dt;
            }
        }
    }
}
