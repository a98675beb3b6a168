/*
 * Expands packed sections of a word array. The first teleDataCount words pass through unchanged.
 * Eleven blocks follow, each with two header words kept as is and 640 packed words unpacked into
 * 1024 sign-extended 10-bit samples, and any trailing words are copied unchanged. Arrays too short
 * for all eleven blocks come back as the same array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class aks_sap_proc : AksDataProc
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override ushort[] ProcData(ushort[] dataB, int teleDataCount, Planshet plt)
        {
            List<ushort> newBData = new List<ushort>();
            // 7062 is 11 blocks times (2 header + 640 packed words). Each block grows to 1026
            // words, so the result is 4224 words longer than the input.
            if (dataB.Length >= teleDataCount + 7062) {
                MemoryStream memoryStream = new MemoryStream();//поток памяти
                BinaryWriter writer = new BinaryWriter(memoryStream);//писатель файла

                for (int i = 0; i < dataB.Length; i++) {
                    writer.Write(dataB[i]);
                }

                memoryStream.Position = 0;
                BinaryReader reader = new BinaryReader(memoryStream);//ридер файла

                // ProcData and DecodeBlock share one reader, so the pass-through run, header words
                // and blocks must be consumed in exactly this order.
                for (int i = 0; i < teleDataCount; i++) {
                    newBData.Add(reader.ReadUInt16());
                }

                ushort[] dataArr;
                for (int i = 0; i < 11; i++) {
                    newBData.Add(reader.ReadUInt16());
                    newBData.Add(reader.ReadUInt16());
                    dataArr = DecodeBlock(reader);
                    if (i == 0) {
                        string strData = "";
                        for (int j = 0; j < dataArr.Length; j++) {
                            strData += (short)dataArr[j] + "; ";
                        }
                        Console.WriteLine(strData);
                    }
                    newBData.AddRange(dataArr);
                }

                // The stream holds exactly two bytes per input word, so copying the tail ends on a
                // word boundary.
                while (memoryStream.Position < memoryStream.Length) {
                    newBData.Add(reader.ReadUInt16());
                }
                return newBData.ToArray();
            }
            return dataB;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ushort[] DecodeBlock(BinaryReader reader)
        {
            MemoryStream memoryStream = new MemoryStream();//поток памяти
            BinaryWriter writer = new BinaryWriter(memoryStream);//писатель файла

            for (int j = 0; j < 640; j++) {
                // Each of the 640 words goes through LIS.Swap before being written, giving the
                // 1280 bytes Unpack10Bit consumes.
                writer.Write(LIS.Swap(reader.ReadUInt16()));
            }

            ushort[] result = Unpack10Bit(memoryStream.ToArray());
            for (int j = 0; j < result.Length; j++) {
                ushort tmpValue = result[j];
                // Bit 9 is the sign of the 10-bit value and is copied into bits 10-15: 0x200
                // becomes 0xFE00 (-512 as short), while 0x1FF stays 511.
                ushort setBit = (ushort)((tmpValue >> 9) & 1);
                for (int z = 10; z < 16; z++) {
                    tmpValue |= (ushort)(setBit << z);
                }
                result[j] = tmpValue;
            }

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ushort[] Unpack10Bit(byte[] src)
        {
            ushort[] dst = new ushort[1024];
            ushort[] reg = new ushort[4];
            byte[] byta = new byte[5];

            // Each 5-byte group yields four 10-bit values, most significant bit first. 256 groups
            // fill the 1024 outputs; for example, bytes FF C0 00 00 00 give 0x3FF, 0, 0, 0.
            for (int i = 0; i < 1280; i += 5) {
                Buffer.BlockCopy(src, i, byta, 0, 5);

                reg[0] = (ushort)((byta[0] << 2 & 0x3FC) | (byta[1] >> 6 & 0x03));
                reg[1] = (ushort)((byta[1] << 4 & 0x3F0) | (byta[2] >> 4 & 0x0F));
                reg[2] = (ushort)((byta[2] << 6 & 0x3C0) | (byta[3] >> 2 & 0x3F));
                reg[3] = (ushort)((byta[3] << 8 & 0x300) | (byta[4] & 0xFF));

                // BlockCopy counts bytes, so the 8 bytes of reg land at ushort index (i / 5) * 4.
                Buffer.BlockCopy(reg, 0, dst, (i / 5) * 8, 8);
            }

            return dst;
        }
    }
}
