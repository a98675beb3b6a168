/*
 * Hands frames to an AMK2000SKU plugin loaded by name, which does the decoding. The constructor
 * loads the plugin and switches it to horizontal mode, and Init passes it the parsed AC offset. If
 * loading fails the plugin stays null: ProcessData then ignores frames and FrameReady always
 * returns false.
 */
using Brideno;

namespace Brideno.HorizProcessors
{
    public class MAK9SKU : HorizDataProcessor
    {
        protected IAMK2000SKUProcessorPlugin AMK_Plugin;

        int WaveCount = 10;

        int AcByteOffset = 10;

        public MAK9SKU()
        {
            AMK_Plugin = PluginCreator.CreatePluginFromAssembly("Brideno.Plugins", "Brideno.Plugins.AMK2000SKU") as IAMK2000SKUProcessorPlugin;
           if(AMK_Plugin != null)
            {
                AMK_Plugin.DataStart = 0;
                AMK_Plugin.HrzMode = true;
            }
        }

        public override int GetGainCode(byte[] data, HorizDeviceSettings s)
        {
            // Takes the high nibble of the byte chosen by the settings, masked by AcGainCodeMax.
            return ((data[s.AcGainByte] >> 4) & s.AcGainCodeMax);
        }

        public override void Init(HorizDeviceSettings s, int frameCicleFromTask)
        {
            var prms = this.GetParams(s.ProcessingClassParams);
            if (prms.ContainsKey("wavecount"))
                int.TryParse(prms["wavecount"], out WaveCount);
            if (prms.ContainsKey("acoffset"))
                int.TryParse(prms["acoffset"], out AcByteOffset);
            // Passes the offsets to the plugin when it is loaded, like the other members.
            if (AMK_Plugin != null)
            {
                AMK_Plugin.AcByteOffset = AcByteOffset;
                AMK_Plugin.WordsBeforeAC = AcByteOffset / 2;
            }
        }

        public override void ProcessData(RegData rd, HorizDeviceSettings s)
        {
            if (AMK_Plugin!=null)
            {
                AMK_Plugin.RegDataReceived(rd);
            }            
        }

        public override bool FrameReady(RegData rd)
        {
            // Ready on the last wave frame, which is frame number 9 with the default count of 10.
            return (AMK_Plugin != null && AMK_Plugin.GetFrameNum(rd.DataB) == WaveCount - 1);
        }
    }
}
