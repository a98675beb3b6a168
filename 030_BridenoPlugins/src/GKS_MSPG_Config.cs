/*
 * Holds the GKS and MSPG test settings loaded from the plugin's XML file. SendComand sends them to
 * the registrator as five parameter commands: the time, then a low and a high byte for each of two
 * packed settings words.
 */
using System;

namespace Brideno.Plugins
{
    public class GKS_MSPG_Config : PluginConfig
    {
        bool m_GKS;
        bool m_MSPG;
        int m_Time;
        int m_GksGain;
        int m_MSPGDiapason;
        bool m_Auto;

        public bool GKSTest
        {
            get => m_GKS;
            set
            {
                m_GKS = value;
            }
        }

        public bool MSPGTest
        {
            get => m_MSPG;
            set
            {
                m_MSPG = value;
            }
        }

        public int Time
        {
            get => m_Time;
            set
            {
                m_Time = value;
            }
        }

        public int GksGain
        {
            get => m_GksGain;
            set
            {
                m_GksGain = value;
            }
        }

        public int MSPGDiapason
        {
            get => m_MSPGDiapason;
            set
            {
                m_MSPGDiapason = value;
            }
        }

        public bool MSPGAuto
        {
            get => m_Auto;
            set
            {
                m_Auto = value;
            }
        }

        public GKS_MSPG_Config()
        {
            Time = 5;
        }

        public void SendComand()
        {
            // Time is scaled by 40, so the default of 5 sends 200.
            Registrator.SendParam((Decimal)(Time * 40), 0.0M, 0.0M);

            // Only the low 8 bits of the gain are kept, and the test flag sits at bit 8. For
            // example, gain 0x25 with test on gives 0x125, which is sent as 0x2501 and then
            // 0x0103, each byte moved to bits 8-15 beside its command code.
            int gksValue = GksGain & byte.MaxValue | (GKSTest ? 1 : 0) << 8;
            var gksLowCommand = (gksValue & byte.MaxValue) << 8 | 1;
            var gksHighCommand = (gksValue >> 8 & byte.MaxValue) << 8 | 3;
            Registrator.SendParam((Decimal)gksLowCommand, 0.0M, 0.0M);
            Registrator.SendParam((Decimal)gksHighCommand, 0.0M, 0.0M);

            // The range is masked to 0-31, so 40 becomes 8. Test goes to bit 8 and auto to bit 9,
            // and the word is split into codes 5 and 7 the same way.
            int mspgValue = MSPGDiapason & 31 | (MSPGTest ? 1 : 0) << 8 | (MSPGAuto ? 1 : 0) << 9;
            var mspgLowCommand = (mspgValue & byte.MaxValue) << 8 | 5;
            var mspgHighCommand = (mspgValue >> 8 & byte.MaxValue) << 8 | 7;
            Registrator.SendParam((Decimal)mspgLowCommand, 0.0M, 0.0M);
            Registrator.SendParam((Decimal)mspgHighCommand, 0.0M, 0.0M);
        }
    }
}
