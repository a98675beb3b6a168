/*
 * Holds a wave-shape mode and four wave descriptors, and builds the device command from them as
 * seven integers. The first integer is a format code chosen by the mode, followed by 0 and 4, then
 * each descriptor packed by its ToInt. ToString writes the mode's name and then one line per
 * descriptor.
 */
using System.ComponentModel;
using Brideno;

namespace Brideno.Plugins
{
    /// <summary>
    /// Временная форма АКЦ “МАК-100-4-16-1С-РК”
    /// </summary>
    public class AKC_MAK_100CK_WavesCfg
    {
        private AKC_MAK_100CK_WavesCfgType m_WavesCfgType;
        /// <summary>
        /// Starts with four null slots, and GetCmd reads all four, so each slot must be filled
        /// before a command is built. An array set through the property must also hold at least
        /// four elements.
        /// </summary>
        private AKC_MAK_100CK_WaveDescriptor[] m_Waves = new AKC_MAK_100CK_WaveDescriptor[4];

        /// <summary>
        /// Сформировать команду
        /// </summary>
        public int[] GetCmd()
        {
            AKC_MAK_100CK_WaveDescriptor[] waves = AKC_MAK_100CK_WaveDescriptors;
            int format;
            // Any mode value other than the three named ones gives format 0.
            switch (WavesCfgType)
            {
                default:
                    format = 0;
                    break;
                case AKC_MAK_100CK_WavesCfgType.Two:
                    format = 26587;
                    break;
                case AKC_MAK_100CK_WavesCfgType.One:
                    format = 26588;
                    break;
                case AKC_MAK_100CK_WavesCfgType.Four:
                    format = 35802;
                    break;
            }

            // Layout is [format, 0, 4, wave0, wave1, wave2, wave3]. For example, a descriptor with
            // IzlNum 1 and ReceiverNum 2 is placed as 258.
            return new int[7]
            {
                format,
                0,
                4,
                waves[0].ToInt(),
                waves[1].ToInt(),
                waves[2].ToInt(),
                waves[3].ToInt()
            };
        }

        public AKC_MAK_100CK_WavesCfgType WavesCfgType
        {
            get => m_WavesCfgType;
            set { m_WavesCfgType = value; }
        }

        public AKC_MAK_100CK_WaveDescriptor[] AKC_MAK_100CK_WaveDescriptors
        {
            get => m_Waves;
            set { m_Waves = value; }
        }

        public override string ToString() 
        {
            string result = Brideno.EnumTypeConverter.GetEnumName(WavesCfgType) + "\n";
            // The loop count is the mode's numeric value: One runs once, Two twice and Four four
            // times. The array therefore needs at least that many filled entries.
            for (int count = 0; count < (int)WavesCfgType; count++)
            {
                AKC_MAK_100CK_WaveDescriptor akc = AKC_MAK_100CK_WaveDescriptors[count];
                if (count != 3)
                {
                    // Each line shows the one-based position and the emitter name looked up from
                    // IzlNum. The parentheses hold the descriptor's ToString, which is its
                    // one-based receiver number.
                    result += string.Format("{0}. ТИП ИЗЛ: {2} ({3}) ", count + 1, akc, AKC_MAK_100CK_WaveDescriptor.GetIzlName(akc.IzlNum), akc);
                }
            }
            return result;
        }

        /// <summary>
        /// These numeric values set the ToString loop count. Two is 2 because it follows One = 1.
        /// </summary>
        public enum AKC_MAK_100CK_WavesCfgType
        {
            [Description("НЧСК")]
            One = 1,
            [Description("ВЧСК")]
            Two,
            [Description("Пять волн")]
            Four = 4
        }
    }
}
