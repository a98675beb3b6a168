/*
 * Holds four integer settings, the switch-on and switch-off voltage and current, as plain
 * properties with no validation, each defaulting to 0. Their PropertyOrder values run from 10 to
 * 40 and each carries a display name, for use by the PropertySorter type converter applied to the
 * class.
 */
using System.ComponentModel;

namespace Brideno
{
    [TypeConverter(typeof(Brideno.PropertySorter))]
    public class STIParams
    {
        /// <summary>
        /// Each setter stores any int as given, negative values included, with no range check and
        /// no change notification.
        /// </summary>
        private int m_OnU = 0;
        [PropertyOrder(10)]
        [GDisplayName("Напряжение включения")]
        public int OnU
        {
            get => m_OnU;
            set
            {
                m_OnU = value;
            }
        }



        private int m_OnI = 0;
        [PropertyOrder(20)]
        [GDisplayName("Ток включения")]
        public int OnI
        {
            set
            {
                m_OnI = value;
            }
            get => m_OnI;
        }

        private int m_OffU = 0;
        [PropertyOrder(30)]
        [GDisplayName("Напряжение выключения")]
        public int OffU
        {
            set
            {
                m_OffU = value;
            }
            get => m_OffU;
        }


        private int m_OffI = 0;
        [PropertyOrder(40)]
        [GDisplayName("Ток выключения")]
        public int OffI
        {
            set
            {
                m_OffI = value;
            }
            get => m_OffI;
        }

    }


}
