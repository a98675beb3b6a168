/*
 * Packs one wave channel into a single integer and unpacks it again: the low byte holds the
 * receiver number and the bits above it hold the emitter (ИЗЛ) number. The int constructor splits
 * a packed value, and ToInt rebuilds it, so the two round-trip only while ReceiverNum stays within
 * 0–255, since ToInt does not mask it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Plugins
{
    /// <summary>
    /// Дескриптор временной формы для АКЦ МАК-100
    /// </summary>
    public class AKC_MAK_100CK_WaveDescriptor
    {
        private int m_IzlNum;
        private int m_Receiver;

        /// <summary>
        /// Returns every value of the AKC_MAK_100CK_IZL enum as an array, in the order
        /// Enum.GetValues gives them.
        /// </summary>
        public static AKC_MAK_100CK_IZL[] GetIzlList(bool onlyMON) => ((IEnumerable<AKC_MAK_100CK_IZL>)Enum.GetValues(typeof(AKC_MAK_100CK_IZL))).Cast<AKC_MAK_100CK_IZL>().ToArray<AKC_MAK_100CK_IZL>();

        /// <summary>
        /// Maps emitter numbers 1, 4 and 8 to display names.
        /// </summary>
        public static string GetIzlName(int num)
        {
            switch (num)
            {
                case 1:
                    return "АКГ С1-СК";
                case 2:
                    return "";
                case 3:
                    return "";
                case 4:
                    return "АКГ Р-СК";
                case 8:
                    return "Сообщения МАК";
            }
            return "";
        }

        public AKC_MAK_100CK_WaveDescriptor() { }

        public AKC_MAK_100CK_WaveDescriptor(int mode)
        {
            // For mode 1027 (0x0403), the mask keeps the low byte so ReceiverNum is 3, and the
            // shift by 8 gives IzlNum 4.
            this.ReceiverNum = mode & (int)byte.MaxValue;
            this.IzlNum = mode >> 8;
        }

        public int IzlNum
        {
            get => this.m_IzlNum;
            set
            {
                this.m_IzlNum = value;
            }
        }

        public int ReceiverNum
        {
            get => this.m_Receiver;
            set
            {
                this.m_Receiver = value;
            }
        }

        public int ToInt() => (this.IzlNum << 8) | this.ReceiverNum;

        /// <summary>
        /// Shows the receiver number one-based, so ReceiverNum 0 prints "1".
        /// </summary>
        public override string ToString() => string.Format("{0}", this.ReceiverNum + 1);
    }
}
