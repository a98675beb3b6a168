/*
 * Holds an address and a KU value for the work mode. It emits them as a five-integer command, and
 * formats them as an emitter name followed by "КУ: " and the value.
 */
using System.Linq;
using Brideno;

namespace Brideno.Plugins
{
    /// <summary>
    /// Режим работы АКЦ “МАК-100-4-16-1С-РК”
    /// </summary>
    public class AKC_MAK_100CK_WorkMode
    {
        public enum WorkMode
        {
            На1,
            На2,
            На3,
            На4,
            На5,
            На6,
        }

        private int m_Adress;
        private int m_KU;

        /// <summary>
        /// The command is the address, then KU, then three zeros. For example, Adress 4 and KU 10
        /// give [4, 10, 0, 0, 0].
        /// </summary>
        public int[] ToCmd() => new int[]
        {
            Adress,
            KU,
            0,
            0,
            0
        };

        public int Adress
        {
            get => m_Adress;
            set { m_Adress = value; }
        }

        public int KU
        {
            get => m_KU;
            set { m_KU = value; }
        }

        /// <summary>
        /// Maps addresses 1, 2, 4 and 8 to names. Addresses 1, 4 and 8 use the same text as
        /// AKC_MAK_100CK_WaveDescriptor.GetIzlName.
        /// </summary>
        public static string GetIzlTypeName(int adr)
        {
           
           
            if (adr == 1)
            {
                return "АКГ С1-СК";
            }
            if (adr == 2)
            {
                return "АКГ С2-СК";
            }
            if (adr == 3)
            {
                return "";
            }
            if (adr == 4)
            {
                return "АКГ Р-СК";
            }
            if (adr == 8)
            {
                return "Сообщения МАК";
            }
            
            return "";

        }


        private string KU_String() => string.Format("КУ: {0}", KU);

        /// <summary>
        /// For example, Adress 1 and KU 3 give "АКГ С1-СК    КУ: 3", with four spaces between the
        /// name and the KU part.
        /// </summary>
        public override string ToString() => string.Concat(GetIzlTypeName(Adress), "    ", KU_String());
    }
}
