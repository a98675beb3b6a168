/*
 * Config holding GKS and MSPG test switches, time, gain, MSPG range and auto mode; SendComand
 * packs the gain into a three-byte command and logs it.
 */
using System.Text;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class GKS_MSPG_Config : PluginConfig
    {
        public bool GKSTest { get; set; }

        public bool MSPGTest { get; set; }

        public int Time { get; set; }

        public int GksGain { get; set; }

        public int MSPGDiapason { get; set; }

        public bool MSPGAuto { get; set; }

        public void SendComand()
        {
            var v3Cmd = 0xC0;  //команда для ВЗУ
            var gekAdr = v3Cmd + (0x30);
            // Gain is shifted to bit 2 and up: gain 3 gives 0xF0 + 12 = 0xFC.
            var GekCmd = gekAdr + ((byte)GksGain << 2);
            AddInLog(Encoding.Unicode.GetString(new byte[] { (byte)v3Cmd, (byte)gekAdr, (byte)GekCmd }));
        }
    }
}
