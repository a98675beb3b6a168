/*
 * Rebuilds a device frame into a larger word array in which each wave has its own fixed slot.
 * Frames come in two halves, A and B, chosen by the low nibble of word 1. ProcessData unpacks that
 * half's waves into the shared waves dictionary, and FrameReady reports a complete set only on B
 * frames. Because waves persists across calls, each output also carries the waves kept from the
 * last frame of the other half. Init may override the layout numbers from the device's parameter
 * string.
 */
using System.Collections.Generic;

namespace Brideno.HorizProcessors
{
    public class AKP108P : HorizDataProcessor
    {
        /// <summary>
        /// Keyed by wave code from 0 to 2 * WaveCount - 1, A waves first; entries survive between
        /// frames.
        /// </summary>
        Dictionary<int, ushort[]> waves = new Dictionary<int, ushort[]>();

        int WaveCount = 5;
        int AcByteOffset = 24;
        int AcArraySize = 1000;
        int WaveSize = 640;

        int OutputWavesStartWords = 2000;

        public override int GetGainCode(byte[] data, HorizDeviceSettings s)
        {
            // The high nibble of byte 2, so the gain code is always 0 to 15.
            return ((data[2] >> 4) & 0x0F);
        }

        public override void Init(HorizDeviceSettings s, int frameCicleFromTask)
        {
            var prms = this.GetParams(s.ProcessingClassParams);
            // Absent keys keep the defaults. A value that fails to parse sets the field to 0,
            // since int.TryParse writes its out argument either way.
            if (prms.ContainsKey("wavecount"))
                int.TryParse(prms["wavecount"], out WaveCount);
            if (prms.ContainsKey("acoffset"))
                int.TryParse(prms["acoffset"], out AcByteOffset);
            if (prms.ContainsKey("arraysize"))
                int.TryParse(prms["arraysize"], out AcArraySize);
            if (prms.ContainsKey("wavesize"))
                int.TryParse(prms["wavesize"], out WaveSize);
            if (prms.ContainsKey("outwavestart"))
                int.TryParse(prms["outwavestart"], out OutputWavesStartWords);
        }

        public override bool FrameReady(RegData rd)
        {
            return ((rd.DataB[1] & 0x0F) == 1);
        }

        public override void ProcessData(RegData rd, HorizDeviceSettings s)
        {
            ushort[] data = rd.DataB;

            ushort[] newData = new ushort[OutputWavesStartWords + WaveSize * 2 * AcArraySize + 1000];
            // When the input fits, it is copied to the start of the output so its header words
            // keep their places; the wave slots beyond it start zeroed.
            if (data.Length < newData.Length)
                data.CopyTo(newData, 0);
            int x = data[1] & 0x0F;
            var start = AcByteOffset / 2;
            // A или В
            if (x == 0 || x == 1)
            {
                for (int i = 0; i < WaveCount; i++)
                {
                    // Example with the defaults: x = 1 and i = 2 give wave code 7, source words
                    // from 12 + 2 * 640 / 2 = 652, and an output slot starting at 2000 + 7 * 1000
                    // = 9000.
                    var waveCode = i + x * WaveCount;
                    var wordStart = start + i * WaveSize / 2;
                    var wave = new ushort[WaveSize];
                    for (int w = 0; w < WaveSize / 2; w++)
                    {
                        // Each source word holds two 8-bit samples, low byte first, so WaveSize /
                        // 2 words fill one wave.
                        var word = data[wordStart + w];
                        var val1 = (ushort)(word & 0xFF);
                        var val2 = (ushort)(word >> 8);
                        wave[w * 2] = val1;
                        wave[w * 2 + 1] = val2;
                    }
                    waves[waveCode] = wave;
                }
                foreach (var item in waves.Keys)
                {
                    var wave = waves[item];
                    for (int i = 0; i < wave.Length; i++)
                    {
                        // Starts at OutputWavesStartWords, set by the "outwavestart" parameter.
                        newData[OutputWavesStartWords + item * AcArraySize + i] = wave[i];
                    }
                }
            }
            rd.DataB = newData;
        }
    }
}
