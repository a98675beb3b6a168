/*
 * Packs an emitter number and a receiver number into one int, with the emitter in the bits above
 * the low byte and the receiver in the low byte. The int constructor splits such a value and ToInt
 * joins the parts again. ToString shows the emitter's name from GetIzlName and the receiver as a
 * one-based antenna number. GetIzlList returns either two fixed enum members or every value of the
 * enum.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class AKC_MAK_MP_WaveDescriptor
    {
        //Номер излучателя
        private int _izlNum;
        public int IzlNum
        {
            get { return _izlNum; }
            set { _izlNum = value; }
        }

        //Номер приемника   
        private int _receiverNum;
        public int ReceiverNum
        {
            get { return _receiverNum; }
            set { _receiverNum = value; }
        }
        /// <summary>
        /// Список излучателей (Лучей сектора лоцирования)
        /// </summary>
        public static AKC_MAK_MP_IZL[] GetIzlList(bool onlyMON)
        {
            // With onlyMON set, only VCH_MON and NCH_MON are returned, in that order.
            if (onlyMON)
                return new[] { AKC_MAK_MP_IZL.VCH_MON, AKC_MAK_MP_IZL.NCH_MON };
            return Enum.GetValues(typeof(AKC_MAK_MP_IZL)).Cast<AKC_MAK_MP_IZL>().ToArray();
        }

        /// <summary>
        /// Список излучателей (Лучей сектора лоцирования)
        /// </summary>
        public static string GetIzlName(int num)
        {
            switch (num)
            {
                case 0: return "Не образуется";
                case 1: return "Секторное МОн (НЧ)";
                case 2: return "Секторное МОн (ВЧ)";
                case 3: return "Секторное МОц (НЧ)";
                case 4: return "Секторное МОц (ВЧ)";
                case 5: return "Опорный";
            }
            // Any number outside 0..5 gets an empty name.
            return "";
        }

        public AKC_MAK_MP_WaveDescriptor()
        {
        }

        public AKC_MAK_MP_WaveDescriptor(int mode)
        {
            // Example: mode 0x0203 gives IzlNum 2 and ReceiverNum 3.
            IzlNum = mode >> 8;
            ReceiverNum = mode & 0xFF;
        }

        public int ToInt()
        {
            // Matches the int constructor only while ReceiverNum fits in one byte.
            return IzlNum << 8 | ReceiverNum;
        }

        public override string ToString()
        {
            // ReceiverNum counts from zero, so receiver 0 is shown as antenna 1.
            return string.Format("{0}, прием на {1} антенну", GetIzlName(IzlNum), ReceiverNum + 1);
        }

    }
}
