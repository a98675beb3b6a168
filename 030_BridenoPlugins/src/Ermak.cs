/*
 * Splits each record of Ermak data into a run of traces and returns them one call late.
 * ExtractRegData walks up to twelve 8-word blocks of DataB. ExtractOneResult matches each block's
 * header word against packed identifiers, writes the block's fields into the shared PrevData array
 * and returns a clone carrying a copy of it. The traces wait in DensityTraces until the next
 * record arrives, which supplies the end depth for their interpolation, so the first call returns
 * an empty list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    /// <summary>
    /// Этот класс отвечает за логику распаковки данных для прибора Ермак.
    /// </summary>
    public class Ermak : BasePlugin
    {
        private enum un_stein_byte1
        {
            Group1 = 1,
            Group2 = 2,
            Group3 = 3
        }

        private enum un_stein_4bit
        {
            Code0 = 0,
            Code6 = 6,
            Code7 = 7,
            Code8 = 8,
            Code9 = 9,
            Code10 = 10,
            Code11 = 11
        }

        /// <summary>
        /// Persists across blocks and records, so slots a block leaves alone keep their last values
        /// in every later snapshot.
        /// </summary>
        private ushort[] PrevData = new ushort[64];

        /// <summary>
        /// Start of the interpolation range; zero before the first call.
        /// </summary>
        private int LastDepth = 0;
        private List<Brideno.RegData> DensityTraces = new List<Brideno.RegData>();

        public override List<RegData> ExtractRegData(RegData rd)
        {
            int TargetDepth = rd.DepthCM;
            List<RegData> Result = new List<RegData>();

            // Линейная интерполяция глубин предыдущего интервала
            if (DensityTraces.Count > 0)
            {
                // Example: LastDepth 1000, TargetDepth 1120 and 12 traces give Step 10 and depths
                // 1000, 1010 … 1110. The int cast truncates fractional steps.
                decimal Step = (decimal)(TargetDepth - LastDepth) / DensityTraces.Count;
                for (int k = 0; k < DensityTraces.Count; k++)
                {
                    DensityTraces[k].DepthCM = LastDepth + (int)(Step * k);
                }
                Result.AddRange(DensityTraces);
            }
            
            // Result still holds the emitted objects; this only empties the pending list.
            DensityTraces.Clear();

            ushort[] pD = rd.DataB;
            // DataB needs at least 128 words. These two words are stored before any block is
            // decoded, so every snapshot of this record carries them.
            PrevData[62] = pD[126];
            PrevData[63] = pD[127];

            bool stop = false;
            // Цикл по 12 диапазонам распаковки структуры 
            for (int iRange = 0; iRange < 12; iRange++)
            {
                // The block that sets stop is still added; the blocks after it are skipped.
                DensityTraces.Add(ExtractOneResult(iRange, rd, ref stop));
                if (stop)
                    break;
            }

            LastDepth = rd.DepthCM;
            return Result;
        }

        /// <summary>
        /// The group goes at bit 10 and the code in the low bits, so Group1/Code7 gives 1024 | 7 =
        /// 1031.
        /// </summary>
        private ushort Pack(un_stein_byte1 m, un_stein_4bit b) { return (ushort)(((int)m << 10) | (int)b); }

        private RegData ExtractOneResult(int num, RegData rd, ref bool aStop)
        {
            // Block 11 starts at word 88; only words 0 to 5 of a block are read.
            int offset = num * 8;
            ushort[] data = rd.DataB;
            ushort[] prev = PrevData;

            ushort B0 = data[offset];
            int k;
            int m = 0;

            ushort id1_7 = Pack(un_stein_byte1.Group1, un_stein_4bit.Code7);
            ushort id1_8 = Pack(un_stein_byte1.Group1, un_stein_4bit.Code8);
            ushort id1_9 = Pack(un_stein_byte1.Group1, un_stein_4bit.Code9);
            ushort id1_10 = Pack(un_stein_byte1.Group1, un_stein_4bit.Code10);
            ushort id1_11 = Pack(un_stein_byte1.Group1, un_stein_4bit.Code11);
            ushort id2_6 = Pack(un_stein_byte1.Group2, un_stein_4bit.Code6);
            ushort id3_6 = Pack(un_stein_byte1.Group3, un_stein_4bit.Code6);
            ushort id2_0 = Pack(un_stein_byte1.Group2, un_stein_4bit.Code0);
            ushort id3_0 = Pack(un_stein_byte1.Group3, un_stein_4bit.Code0);

            if (B0 == id1_7)
            {
                prev[0] = data[offset + 1];
                // k is 24 bits: word 2 followed by the high byte of word 3, so 0x1234 and 0x56AB
                // give 0x123456. m puts word 3's low byte above word 4, giving 0xABCDEF with
                // 0xCDEF.
                k = (data[offset + 2] << 8) | (data[offset + 3] >> 8);
                PutInt(1, k);
                m = ((data[offset + 3] << 16) & 0xFF0000) | data[offset + 4];
                PutInt(3, m);
                prev[10] = data[offset + 5];
                Console.WriteLine(m);
            }
            else if (B0 == id1_8 || B0 == id1_10)
            {
                prev[0] = data[offset + 1];
                prev[5] = data[offset + 2];
                prev[6] = data[offset + 3];
                prev[18] = data[offset + 5];
                prev[7] = data[offset + 4];
            }
            else if (B0 == id1_9)
            {
                prev[0] = data[offset + 1];
                k = (data[offset + 2] << 8) | (data[offset + 3] >> 8);
                PutInt(1, k);
                m = ((data[offset + 3] << 16) & 0xFF0000) | data[offset + 4];
                PutInt(3, m);
                prev[9] = data[offset + 5];
            }
            else if (B0 == id1_11)
            {
                prev[0] = data[offset + 1];
                k = (data[offset + 2] << 8) | (data[offset + 3] >> 8);
                PutInt(1, k);
                m = ((data[offset + 3] << 16) & 0xFF0000) | data[offset + 4];
                PutInt(3, m);
                prev[11] = data[offset + 5];
                aStop = true;
            }
            else if (B0 == id2_6 || B0 == id2_0)
            {
                prev[12] = data[offset + 1];
                prev[13] = data[offset + 2];
                prev[14] = data[offset + 3];
                prev[19] = data[offset + 4];
                prev[21] = data[offset + 5];
            }
            else if (B0 == id3_6 || B0 == id3_0)
            {
                prev[15] = data[offset + 1];
                prev[16] = data[offset + 2];
                prev[17] = data[offset + 3];
                prev[20] = data[offset + 4];
            }

            // An unmatched header changes no slot but still yields a snapshot. The copy keeps
            // later blocks from altering this trace.
            ushort[] copy = new ushort[PrevData.Length];
            PrevData.CopyTo(copy, 0);

            RegData result = rd.Clone();
            result.DataB = copy;
            return result;
        }

        /// <summary>
        /// Writes the high word at index and the low word at index+1, so 0x123456 becomes 0x0012
        /// and 0x3456.
        /// </summary>
        private void PutInt(int index, int value)
        {
            PrevData[index] = (ushort)(value >> 16);
            PrevData[index + 1] = (ushort)(value & 0xFFFF);
        }
    }
}
