/*
 * A processor for module code 7 whose data codes 0 to 11 map to twelve channels through the base
 * SetData table.
 */
using System.Collections.Generic;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class Sova_S9VL6 : SovaAsmProc
    {
        public override string Mnemonic
        {
            get { return "vl"; }
        }
        public override string ModuleName
        {
            get { return "Сова-С9ВЛ6"; }
        }
        public override int ModuleCode
        {
            get { return 7; }
        }
        /// <summary>
        /// Codes 0 to 4 also fill the header fields from the head's upper bits, while the channel
        /// gets the separate value word.
        /// </summary>
        public override void FillChannels(Dictionary<int, string> ch)
        {
            ch.Add(0, "k_vl_v1");
            ch.Add(1, "k_vl_v2");
            ch.Add(2, "k_vl_v3");
            ch.Add(3, "k_vl_v4");
            ch.Add(4, "k_vl_v5");
            ch.Add(5, "k_vl_v6");
            ch.Add(6, "k_vl_e1");
            ch.Add(7, "k_vl_e2");
            ch.Add(8, "k_vl_x");
            ch.Add(9, "k_vl_y");
            ch.Add(10, "k_vl_z");
            ch.Add(11, "k_vl_t");
        }
    }
}
