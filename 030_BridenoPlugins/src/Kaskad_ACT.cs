/*
 * Handles an acoustic logging tool's data. When a raw packet arrives, technical parameters are
 * copied from a fixed offset into a shared static array, and each acoustic wave's samples are
 * shifted in place. After channels are calculated, those parameters are pushed into the registered
 * data. When an interval is written, a LIS file is also exported and its path is recorded on the
 * interval. MakeWaves builds the 32-wave layout that packet handling later reads through each
 * wave's start and length channels.
 */
using Brideno.Registration;
using System;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Kaskad_ACT : Kaskad_ACT_Base
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            // The base writer runs first, and the LIS export is added on top of it.
            base.WritingInterval(fileName, info, session);
            string outDirectory = RegPaths.RecordedDataPath + "LIS";
            if (!Directory.Exists(outDirectory)) { Directory.CreateDirectory(outDirectory); }
            // The name is built from a date string, the planshet name and the normalized well
            // description.
            string logFile = outDirectory + @"\Kaskad_U7" + StringExtentions.GetDateString(true) + "_" + base.Planshet.Name + "_" + StringExtentions.NormalizeFileName(info.Well.Description) + ".LIS";
            KaskadLISWriter actStudy = new KaskadLISWriter();


            actStudy.WriteLIS_ACT(logFile, Path.Combine(RegPaths.ConstPath, Mnem+"_Act.txt"), session, info,DeadTimeWF,DeadTimeWFC, Gain, HeaderType, Mnem);
            info.OtherFormatFiles.Add(logFile);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            return new Kaskad_ACT_Time_Control();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            SetTecChannels(Kaskad_ACT_Base.TecParams, data);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            // Packets shorter than 9727 elements are dropped before the base handler sees them.
            if (raw.DataB.Length < 9727) return;
            base.RegDataReceived(raw);
            // This is a reference cast, so the writes below change raw.DataB itself for every
            // later consumer.
            ushort[] regData = (ushort[])raw.DataB;

            for (int i = 0; i < Kaskad_ACT_Base.TecParams.Length; i++)
            {
                Kaskad_ACT_Base.TecParams[i] = regData[8754 + i];
            }
            foreach (Acoustic acc in this.Planshet.Acoustics)
            {
                // WaveStartChannel is 1-based.
                int start = acc.WaveStartChannel - 1;
                ushort val;
                int end = start + acc.WaveLengthChannel;
                bool isCal = acc.Name == "CAL";
                int i=start;

                while (i < end)
                {
                    if (i >= regData.Length) { break; }
                    val = regData[i];
                    // Unsigned arithmetic wraps here. For example, 2000 becomes 65488, which is
                    // the 16-bit pattern of -48.
                    val -= 2048;
                    // In the CAL wave, every sample from offset 108 onward is zeroed.
                    if (isCal && i - start >= 108)
                    {
                        val = 0;
                    }
                    regData[i] = val;
                    i++;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void MakeWaves(Planshet plt)
        {
            // Existing curves and roads are cleared so that repeated calls do not duplicate waves.
            plt.Curves.Clear();
            plt.Roads.Clear();
            int starchn = 547;
            for (int i = 0; i < 32; i++)
            {
                string mnemonic = String.Format("m{0}", i + 1);

                Acoustic acc = new Acoustic { Name = mnemonic, Mnemonic = mnemonic, WaveLengthChannel = 256, WaveStartChannel = starchn, Delta = (decimal)1, Road = i + 1, EndViewMks = 256 };
                plt.Roads.AddRoad(4);
                // The start steps alternate between 256 and 257: 547, 803, 1060, 1316 and so on.
                // The 32nd wave starts at 8498 and ends below index 8754, where the technical
                // parameters begin.
                if (i % 2 == 0)
                    starchn += 256;
                else
                    starchn += 257;
                plt.Curves.Add(acc);
            }
            plt.Roads.OrderRoads();
        }

    }
}
