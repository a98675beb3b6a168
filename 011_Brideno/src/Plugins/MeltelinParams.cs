/*
 * Serializable device settings: the list of exchange items, the overall poll cycle in
 * milliseconds, and a flag hidden from the grid that suppresses the power notification.
 */
using Brideno.Registration;
using Brideno.Plugins.Meltelin;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brideno.Plugins
{
    /// <summary>
    /// Параметры работы приборов АСП, ПЛК.
    /// </summary>
    public class MeltelinParams : XmlSerrializedObject
    {
        private MeltelinAsmItemParams m_asmItemParams;
        private int m_cycle;
        private bool m_notShowPowerNotyfy;

        [GDisplayName("Параметры обмена")]
        public MeltelinAsmItemParams AsmItemParams
        {
            get { return m_asmItemParams; }
            set { m_asmItemParams = value; }
        }

        [GDisplayName("Общий цикл опроса, мс")]
        public int Cycle
        {
            get { return m_cycle; }
            set { m_cycle = value; }
        }

        [Browsable(false)]
        public bool NotShowPowerNotyfy
        {
            get { return m_notShowPowerNotyfy; }
            set { m_notShowPowerNotyfy = value; }
        }

        /// <summary>
        /// Only Cycle is set, to 5 ms, so AsmItemParams stays null until assigned and
        /// NotShowPowerNotyfy starts false.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            MeltelinParams item = new MeltelinParams();
            item.Cycle = 5;
            return item;
        }
    }
}
