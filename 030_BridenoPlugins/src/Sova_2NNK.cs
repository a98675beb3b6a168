/*
 * A processor for module code 5 that maps its own data codes instead of using the channel table.
 * Data codes 0 and 2 both feed k_nnk_mz, and 1 and 3 both feed k_nnk_bz, so the most recent of
 * each pair wins. Other codes only update the header fields.
 */
using System.Collections.Generic;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class Sova_2NNK : SovaAsmProc
    {
        public override string Mnemonic => "nnk";
        public override string ModuleName => "Сова-2ННК";
        public override int ModuleCode => 5;

        /// <summary>
        /// Data code 4 still sets Cicles through the header read but adds no channel; the table
        /// filled by the base stays empty.
        /// </summary>
        public override void SetData(int head, int val, RegistredData data)
        {
            int modCode = (head >> 4) & 0xF;
            int dataCode = head & 0xF;
            int extData = head >> 8;
            if (modCode == this.ModuleCode)
            {
                if (this.ReadHeader)
                {
                    ReadHeaderData(dataCode, extData);
                }
                string chName = "";
                if (dataCode == 0 || dataCode == 2)
                {
                    chName = "k_nnk_mz";
                }
                if (dataCode == 1 || dataCode == 3)
                {
                    chName = "k_nnk_bz";
                }
                if (chName.Length > 0)
                {
                    this.CurrentChannels.Set(chName, val);
                }

                foreach (string ch in this.CurrentChannels.Keys)
                {
                    data.Chanels.Set(ch, this.CurrentChannels[ch]);

                }

            }
        }

        /// <summary>
        /// The map is left empty because SetData picks channel names itself.
        /// </summary>
        public override void FillChannels(Dictionary<int, string> ch)
        {
            //in SetData
        }
    }
}
