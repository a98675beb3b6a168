/*
 * Unpacks 512 ten-bit values from a packed span of the received word array and writes them back,
 * sign-extended, into that same array. RegDataReceived serializes 320 words from index 8030 into
 * bytes, Decompress2 turns each 5 bytes into four values, and the results go to index 8999 onward.
 */
using System;
using System.IO;

namespace Brideno.Plugins
{
    public class AKC_SAP90AM : BasePlugin
    {

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);

            ushort[] dataD = (ushort[])raw.DataB;

            MemoryStream compressedStream = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(compressedStream);

            int offset = 8017 + 13;
            int length = 512;
            // 512 values at 10 bits each need 5120 bits, which is 320 sixteen-bit words.
            int packedWords = length / 8 * 5;
            ushort tb;

            for (int i = 0; i < packedWords; i++)
            {
                tb = dataD[i + offset];
                tb = LIS.Swap(tb);
                bw.Write(tb);
            }

            byte[] data = compressedStream.ToArray();
            ushort[] dAll = Decompress2(data, length);

            for (int i = 0; i < length; i++)
            {
                ushort tmp = dAll[i];
                // Bit 9 is the sign of a 10-bit value, so copying it into bits 10 to 15 turns
                // 0x3FF into 0xFFFF (-1).
                ushort bit10 = (ushort)((tmp >> 9) & 0b0001);

                for (int j = 10; j < 16; j++)
                {
                    tmp |= (ushort)(bit10 << j);
                }

                dataD[i + 9000 - 1] = tmp;
            }

        }

        private ushort[] Decompress2(byte[] bytes, int count)
        {
            ushort[] unpackedValues = new ushort[count];

            int offset = 0;

            int coordinatesLength = count / 4 * 5;

            ushort[] chunk = new ushort[4];
            byte[] sourceChunk = new byte[5];

            for (int i = 0; i < coordinatesLength; i += 5)
            {
                Buffer.BlockCopy(bytes, i, sourceChunk, 0, 5);

                // Each value takes the next 10 bits of the 5 bytes, most significant bit first.
                chunk[0] = (ushort)(((sourceChunk[0] << 2) & 0b1111111100) | ((sourceChunk[1] >> 6) & 0b0000000011));
                chunk[1] = (ushort)(((sourceChunk[1] << 4) & 0b1111110000) | ((sourceChunk[2] >> 4) & 0b0000001111));
                chunk[2] = (ushort)(((sourceChunk[2] << 6) & 0b1111000000) | ((sourceChunk[3] >> 2) & 0b0000111111));
                chunk[3] = (ushort)(((sourceChunk[3] << 8) & 0b1100000000) | (sourceChunk[4] & 0b0011111111));

                // BlockCopy counts bytes, so 8 moves the four ushorts and offset advances in
                // bytes, not elements.
                Buffer.BlockCopy(chunk, 0, unpackedValues, offset, 8);
                offset += 8;
            }

            return unpackedValues;
        }

    }
}
