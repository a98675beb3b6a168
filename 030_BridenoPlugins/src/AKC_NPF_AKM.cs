/*
 * Names four wave channels at activation, then on each calculation caches their arrays in two
 * pairs. A pair is copied into PrevAcData only when its second channel arrives. Any stored channel
 * missing from the current data is added back, so frames without wave data still carry the last
 * values. Activate must run first, since the names are unset until then.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Brideno.Plugins;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class AKC_NPF_AKM : AKC_NPF_AK
    {
        string zpdWaveName;
        string udoaWaveName;
        string aoctzpWaveName;
        string oztzpWaveName;

        Dictionary<string, ushort[]> Hist13Data = new Dictionary<string, ushort[]>();
        Dictionary<string, ushort[]> Hist13Ku2Data = new Dictionary<string, ushort[]>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            zpdWaveName = GetWaveName(1, false);
            udoaWaveName = GetWaveName(2, false);
            aoctzpWaveName = GetWaveName(1, true);
            oztzpWaveName = GetWaveName(2, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual string GetWaveName(int num, bool ku2)
        {
            //*Вейвлет в точке фильтрации
            string res = string.Format("ACU_WC{0}", num);
            if (ku2) res += "_KU2"; //с выравниванием по КУ2
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StoreChannel(Dictionary<string, ushort[]> dic, string name, ushort[] ac)
        {
            // Replaces an existing entry instead of letting Add throw on a duplicate key; the
            // array itself is stored, not copied.
            if (dic.ContainsKey(name)) dic[name] = ac;
            else dic.Add(name, ac);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (data.AcData.ContainsKey(zpdWaveName))
                StoreChannel(Hist13Data, zpdWaveName, data.AcData[zpdWaveName]);
            // The second channel of the pair triggers the copy, so a first channel cached in an
            // earlier frame is pushed together with it.
            if (data.AcData.ContainsKey(udoaWaveName))
            {
                StoreChannel(Hist13Data, udoaWaveName, data.AcData[udoaWaveName]);

                foreach (string nm in Hist13Data.Keys)
                {
                    StoreChannel(PrevAcData, nm, Hist13Data[nm]);
                }
            }

            if (data.AcData.ContainsKey(aoctzpWaveName))
                StoreChannel(Hist13Ku2Data, aoctzpWaveName, data.AcData[aoctzpWaveName]);
            if (data.AcData.ContainsKey(oztzpWaveName))
            {
                StoreChannel(Hist13Ku2Data, oztzpWaveName, data.AcData[oztzpWaveName]);

                foreach (string nm in Hist13Ku2Data.Keys)
                {
                    StoreChannel(PrevAcData, nm, Hist13Ku2Data[nm]);
                }
            }

            foreach (string nm in PrevAcData.Keys)
            {
                // Only fills gaps; channels present in this frame are never replaced by older
                // arrays.
                if (!data.AcData.ContainsKey(nm)) data.AcData.Add(nm, PrevAcData[nm]);
            }
        }
    }
}
