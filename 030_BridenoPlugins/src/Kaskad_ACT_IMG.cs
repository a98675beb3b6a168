/*
 * Handles one acoustic imaging tool: each received frame is split into 128 short waves, and their
 * peaks and raw samples are repacked into a 20000-word buffer that replaces the frame's data.
 * Technical parameters taken from the frame are kept in TecParams, and ChannelsCalculated later
 * pushes them into the computed data. WritingInterval also writes each recorded interval to a
 * separate LIS file and lists that file among the interval's other formats.
 */
using Brideno.Registration;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Kaskad_ACT_IMG : Kaskad_ACT_Base
    {
        /// <summary>
        /// Static, so every instance shares one side panel.
        /// </summary>
        private static KaskadACT_IMG_Control control = new KaskadACT_IMG_Control();

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.WritingInterval(fileName, info, session);
            string dir = RegPaths.RecordedDataPath + "\\LIS_ACT_IMG_GAIN";

            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            // Name joins the date string, Planshet.Name and the normalized well description.
            var file = dir + "\\" + StringExtentions.GetDateString(true) +
                "(acoustics " + Planshet.Name + " date " + info.Well.Description.NormalizeFileName() + ").lis";

            KaskadLISWriter kaskadWriter = new KaskadLISWriter();
            string dev = Path.Combine(RegPaths.ConstPath, Mnem + ".dev");
            kaskadWriter.WriteLIS_ACT(file, dev, session, info, DeadTimeWF, DeadTimeWFC, Gain, HeaderType, Mnem);
            info.OtherFormatFiles.Add(file);
        }

        public override object GetSidePanelControl()
        {
            return control;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.SetTecChannels(TecParams, data);
        }

        public override void RegDataReceived(RegData raw)
        {
            // Frames shorter than 9280 words are ignored, which leaves TecParams and DataB
            // unchanged.
            if (raw.DataB.Length < 8 * 1160)
                return;

            int start = 546;
            ushort[] data = raw.DataB;
            for (int i = 0; i < TecParams.Length; i++)
            {
                TecParams[i] = data[4906 + i];
            }

            List<ACT_ImgWave> waves = new List<ACT_ImgWave>();
            List<ushort> wave = new List<ushort>();
            // Each of the 8 blocks takes 512 samples, read both as raw samples and as 16 waves of
            // 32 words, and then skips one word. The blocks span words 546 to 4649.
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 512; j++)
                {
                    wave.Add(data[start + j]);
                }
                for (int j = 0; j < 16; j++)
                {
                    waves.Add(new ACT_ImgWave(data, start));
                    start += 32;
                }
                start++;
            }

            Acoustic acoust = Planshet.Acoustics.FirstOrDefault(ac => ac.Name == "Кониус");
            if (acoust != null)
            {
                int ch = acoust.WaveStartChannel - 1;
                int maxChan = ch + acoust.WaveLengthChannel;
                // The ushort subtraction wraps: 2100 becomes 52, and 2000 becomes 65488.
                for (int i = ch; i < maxChan; i++)
                {
                    ushort w = data[i];
                    w -= 2048;
                    data[i] = w;
                }
            }

            // Layout of the new buffer: the original frame starts at 0, the 4096 samples at 10000,
            // MaxA values at 15000 and MaxT values at 16000.
            ushort[] rdata = new ushort[20000];
            for (int i = 0; i < data.Length; i++)
            {
                rdata[i] = data[i];
            }

            for (int i = 0; i < wave.Count; i++)
            {
                rdata[i + 10000] = wave[i];
            }

            for (int i = 0; i < 128; i++)
            {
                rdata[i + 15000] = (ushort)waves[i].MaxA;
                rdata[i + 16000] = (ushort)waves[i].MaxT;
            }

            raw.DataB = rdata;

            if (control == null)
                return;

            control.SetData(waves.Select(w => w.MaxT).ToArray());

            control.SetWaves(waves);
        }
    }
}
