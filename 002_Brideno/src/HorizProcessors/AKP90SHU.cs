/*
 * Assembles four consecutive packets of packed 12-bit samples into one output word array. Each
 * packet's code, taken from bits 0 and 2 of word 4, picks which quarter of the wave area it fills.
 * FrameReady reports a full set when code 3 arrives. ProcessData reuses the single OutPutData
 * buffer created in Init, so Init must run first, and every frame's DataB ends up referring to
 * that same accumulating array.
 */
using System;
using System.Runtime.InteropServices;

namespace Brideno.HorizProcessors
{
    public class AKP90SHU : HorizDataProcessor
    {
        int WaveCount = 8;
        int PackedWavesCount = 2;
        int AcByteOffset = 48;
        int AcArraySize = 1000;
        int WaveSize = 1024;

        int OutputWavesStartWords = 2000;

        int AcWaveLength = 1024;

        ushort[] OutPutData;

        public override int GetGainCode(byte[] data, HorizDeviceSettings s)
        {
            return ((data[8] >> 4) & 0x0F);
        }

        public override void Init(HorizDeviceSettings s, int frameCicleFromTask)
        {
            base.Init(s, frameCicleFromTask);
            OutPutData = new ushort[OutputWavesStartWords + WaveSize * WaveCount + 1000];
        }

        public override bool FrameReady(RegData rd)
        {
            return GetPrmCode(rd.DataB) == 3;
        }

        unsafe byte[] GetACRawData(ushort[] d)
        {
            // 1024 samples at 12 bits take 1536 bytes, and two packed waves take 3072.
            int bytesPerDataSet = AcWaveLength * 3 / 2;
            bytesPerDataSet *= PackedWavesCount;//3072
            fixed (ushort* x = d)
            {
                byte[] bytes = new byte[bytesPerDataSet];
                var ip = (IntPtr)((byte*)x + AcByteOffset);
                // Copies only when the frame is longer than (48 + 3072) / 2 = 1560 words.
                // Otherwise the zero-filled array is returned, and every sample decodes to (2048 -
                // 0) * 4 = 8192.
                if (d.Length > (AcByteOffset + bytesPerDataSet) / 2)
                {
                    Marshal.Copy(ip, bytes, 0, bytesPerDataSet);
                }
                return bytes;
            }
        }

        ushort[] UnpackFrame(ushort[] d)
        {
            byte[] bytes = GetACRawData(d);
            ushort[] src = new ushort[AcWaveLength * PackedWavesCount];
            for (int i = 0; i < AcWaveLength * PackedWavesCount; i++)
            {
                // Every three bytes hold two samples: byte 0 plus the low nibble of byte 1 for the
                // even one, and byte 2 plus the high nibble of byte 1 for the odd one. Bytes 34 12
                // 56 hex give 0x234 = 564 and 0x156 = 342.
                int j = i / 2;
                j *= 3;
                if (i % 2 == 0)
                {
                    src[i] = (ushort)(bytes[j] + ((bytes[j + 1] & 0x0F) << 8));
                }
                else
                {
                    src[i] = (ushort)(bytes[j + 2] + ((bytes[j + 1] >> 4) << 8));
                }
                // Samples are inverted around 2048 and scaled by 4, so 564 becomes (2048 - 564) *
                // 4 = 5936. Values above 2048 wrap through the ushort cast.
                var val = (ushort)(2048 - src[i]);
                src[i] = (ushort)(val * 4);
            }
            return src;
        }

        int GetPrmCode(ushort[] d)
        {
            int pc; int wmp; int wpk;
            // Bit 0 of pc becomes bit 0 of the result and bit 2 becomes bit 1, so the code is 0 to
            // 3; pc = 0x05 gives 3.
            pc = d[4] & 0xFF;
            wmp = pc & 0x01;
            wpk = (pc >> 2) & 0x01;
            return wmp | (wpk << 1);
        }

        public override void ProcessData(RegData rd, HorizDeviceSettings s)
        {
            ushort[] data = rd.DataB;
            // The header, the first AcByteOffset / 2 words, is carried over from the current
            // packet.
            for (int i = 0; i < AcByteOffset / 2; i++)
            {
                OutPutData[i] = data[i];
            }
            int prmCode = GetPrmCode(data);
            if (prmCode > 3)
            {
                return;
            }

            var d = UnpackFrame(data);
            for (int i = 0; i < d.Length; i++)
            {
                // Each code's 2048 samples start at 2000 + code * 2048; code 2 starts at 6096 and
                // code 3 ends at 10191.
                OutPutData[OutputWavesStartWords + i + prmCode * WaveSize * PackedWavesCount] = d[i];
            }
            rd.DataB = OutPutData;
        }
    }
}
