/*
 * Turns received 16-bit words into payload words: they are written out as little-endian bytes,
 * Unwrapper undoes escape pairs, the first 23 unescaped bytes are skipped and the rest are paired
 * back into words.
 */
using System;
using System.IO;

namespace Brideno.Plugins
{
    public class aks_sap_proc : AksDataProc
	{
		public override ushort[] ProcData(ushort[] dataB, int teleDataCount)
		{
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter br = new BinaryWriter(ms))
            {
                foreach (ushort i in dataB)
                    br.Write(i);
                
                return DecodeBlocks(ms.ToArray());
            }
		}

		private ushort[] DecodeBlocks(BinaryReader br)
		{
            byte[] frame = Unwrapper(br.ReadBytes(Convert.ToInt32(br.BaseStream.Length)));

            // Each remaining byte pair gives one word and an odd trailing byte is dropped; for
            // example, 30 bytes give 3 words, and 23 bytes or fewer give an empty array.
            ushort[] dataBlocks = new ushort[Math.Max(0, frame.Length - 23) / 2];
            int k = 0;

            for (int i = 23; i + 1 < frame.Length; i +=2)
            {
                // Low byte comes first, the same little-endian order used when writing.
                dataBlocks[k++] = (ushort)((uint)(frame[i + 1] << 8) | frame[i]);

            }

            return dataBlocks;
		}
		private ushort[] DecodeBlocks(byte[] br)
		{

            return DecodeBlocks(new BinaryReader(new MemoryStream(br)));

		}

		/// <summary>
		/// Rekonstruira čisti paket iz enkriptiranog primljenog paketa
		/// </summary>
		/// <param name="inputBuffer"> Primljeni paket s dodatnim bajtovima</param>
		/// <returns></returns>
		private static byte[] Unwrapper(byte[] inputBuffer)
		{
			int counter = 0, scanPoint = 0, sumOfXorBits = 0x00;
			// Output never exceeds input, since an escape pair yields one byte.
			byte[] resultBuffer = new byte[inputBuffer.Length];
            byte b;

			while (scanPoint < inputBuffer.Length)
			{
                b = inputBuffer[scanPoint++];
				// 0xB6 escapes the next byte, which is stored 0x10 higher (B6 A6 becomes B6); a
				// lone trailing 0xB6 is dropped.
				if (b == 0xB6)
				{
                    if (scanPoint >= inputBuffer.Length)
                        break;
                    b = inputBuffer[scanPoint++];
					sumOfXorBits ^= b;
                    resultBuffer[counter++] = (byte)(b + 0x10);
				}
				else
				{
					sumOfXorBits ^= b;
                    resultBuffer[counter++] = b;
				}
			}

			byte[] result = new byte[counter];
			Buffer.BlockCopy(resultBuffer, 0, result, 0, counter);
			
            return result;
		}
	}
}
