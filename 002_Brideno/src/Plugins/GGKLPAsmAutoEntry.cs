/*
 * Expands a compressed block of samples in each registration frame and moves the start of matching
 * Spectr entries by StartWord. PrepareAsmPlt adjusts the assembled planshet, while ProcessData
 * runs per frame after the base processing. ProcessData reads a mode from the frame and repeats
 * each stored sample to fill 512 words. It then swaps raw.DataB for a longer array, with the
 * header and tail copied around the expanded block.
 */
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using System.Linq;

namespace Brideno.Plugins
{
    public class GGKLPAsmAutoEntry : AsmAutoDetectEntry
    {
        /// <summary>
        /// For each Spectr in PltEntry's own planshet, finds the same-named Spectr in asmPlt and
        /// moves its start by StartWord; unmatched names are skipped, and nothing changes without
        /// an entry planshet.
        /// </summary>
        public override void PrepareAsmPlt(Brideno.Registration.Planshet asmPlt)
        {
            if (PltEntry == null || PltEntry.Planshet == null) return;

            foreach (Spectr spName in PltEntry.Planshet.Spectrs)
            {
                Spectr asmSp = asmPlt.Spectrs.FirstOrDefault(sp => sp.Name == spName.Name);

                if (asmSp != null)
                {
                    asmSp.SpectrStart += StartWord;
                }
            }
        }

        public override void ProcessData(RegData raw)
        {
            base.ProcessData(raw);

            int len;
            ushort[] data = raw.DataB;
            int repeatCount;
            // The low byte of the word at StartWord selects the mode; mode 2 and flash-read mode
            // leave the frame untouched.
            int mode = data[StartWord] & 255;
            if (mode == 2) return;
            if (FlashReadMode) return;
            switch (mode)
            {
                case 0:
                    repeatCount = 4;
                    break;
                case 1:
                    repeatCount = 2;
                    break;
                case 2:
                default:
                    repeatCount = 1;
                    break;
            }

            len = 11;

            // Expands only when the frame holds the StartWord words, the len header words and
            // every stored sample; for example, mode 0 with StartWord 5 needs at least 5 + 11 +
            // 128 = 144 words.
            if (data.Length >= StartWord + len + 512 / repeatCount)
            {
                ushort[] expanded = new ushort[512];

                // Each stored sample is repeated repeatCount times to rebuild 512 samples. Mode 0 expands
                // 128 samples by 4, and mode 1 expands 256 samples by 2.
                for (int j = 0; j < 512 / repeatCount; j++)
                {
                    for (int k = 0; k < repeatCount; k++)
                    {
                        expanded[j * repeatCount + k] = data[StartWord + len + j];
                    }
                }

                ushort[] result;
                // The frame grows by 512 - 512/repeatCount words. Mode 0 adds 384 words, and mode 1 adds
                // 256.
                result = new ushort[data.Length + (expanded.Length - 512 / repeatCount)];

                if (mode != 0 && mode != 1) return;
                 
                for (int l = 0; l < len + StartWord; l++)
                    result[l] = data[l]; 
                
                for (int m = 0; m < 512; m++)
                    result[StartWord + len + m] = expanded[m]; 
                
                // Words after the stored samples shift forward by 512 - 512/repeatCount (384 in
                // mode 0), so the tail keeps its order behind the expanded block.
                for (int n = StartWord + len + 512 / repeatCount; n < data.Length; n++)
                    result[n - (512 / repeatCount - 512)] = data[n];

                // Callers that read DataB after this see the longer frame.
                raw.DataB = result;
                return;
            }
        }
    }
}
