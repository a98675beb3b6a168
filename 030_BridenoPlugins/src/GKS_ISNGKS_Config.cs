/*
 * Holds plugin settings; SendComand sends them to Registrator as seven words, each setting's low
 * byte placed in bits 8–15 beside a fixed low-byte code.
 */
using Brideno;

namespace Brideno.Plugins
{
    public class GKS_ISNGKS_Config : PluginConfig
    {
        public bool GKSTest { get; set; }

        public int Time { get; set; } = 5;
        public int GksGain { get; set; }

        public bool ISGKS_Test { get; set; }

        public bool ISNGKS_Generator { get; set; }

        public int ISNGKS_Koef { get; set; }

        public int ISNGKS_Porog { get; set; }

        public int ISNGKS_Dalay { get; set; }

        public void SendComand()
        {
            // With the default Time of 5 this sends 200.
            Registrator.SendParam(Time * 40, 0, 0);
            int gain = (this.GksGain & 0xFF) | (GKSTest ? 1 : 0) << 8;
            // GksGain 0x12 gives 0x1201; values above 255 keep only their low byte.
            int addr = (gain & 0xFF) << 8 | 1;
            // Carries only the GKSTest flag: 0x0103 when set, 0x0003 otherwise.
            int delay = (((gain >> 8) & 0xFF) << 8) | 3;
            Registrator.SendParam(addr, 0, 0);
            Registrator.SendParam(delay, 0, 0);
            // Bit 0 is the generator flag, bit 1 the test flag.
            var mode = (ISNGKS_Generator ? 1 : 0) | ((ISGKS_Test ? 1 : 0) << 1);
            int ISKOEF = ISNGKS_Koef;
            int ISPOROG = ISNGKS_Porog;
            int ISDELAY = ISNGKS_Dalay;
            Registrator.SendParam((mode & 0xFF) << 8 | 5, 0, 0);
            Registrator.SendParam((ISKOEF & 0xFF) << 8 | 7, 0, 0);
            Registrator.SendParam((ISPOROG & 0xFF) << 8 | 9, 0, 0);
            Registrator.SendParam((ISDELAY & 0xFF) << 8 | 11, 0, 0);
        }
    }
}
