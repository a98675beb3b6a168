/*
 * Plugin that overrides BasePlugin's record start, record stop, raw-data and channels-calculated
 * hooks. It holds the same recording flag, packet list, packet count and file index as EMDST_MP.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Imaging;
namespace Brideno.Plugins
{
    public class EMDST_MP_2013 : BasePlugin
    {
        private bool isRecording;
        private List<byte[]> packets;
        private int packetCount;
        private int fileIndex;

        public override void StartRecord()
        {
        }

        /// <summary>
        /// Receives the calculated channel data together with the raw registration data it came
        /// from.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        public override void StopRecord()
        {
        }

        public override void RegDataReceived(RegData raw)
        {
        }
    }
}
