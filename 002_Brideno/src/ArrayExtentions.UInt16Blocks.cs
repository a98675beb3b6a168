using System;
using System.IO;

namespace Brideno
{
    public static partial class ArrayExtentions
    {
        /// <summary>
        /// Writes the values as one block of little-endian words.
        /// </summary>
        static void WriteUInt16Array(UInt16[] array, BinaryWriter bw)
        {
            byte[] b = new byte[array.Length * 2];
            Buffer.BlockCopy(array, 0, b, 0, b.Length);
            bw.Write(b);
        }

        /// <summary>
        /// Reads up to size little-endian words; fewer when the stream ends first.
        /// </summary>
        static UInt16[] ReadUInt16Array(BinaryReader br, int size)
        {
            byte[] b = br.ReadBytes(size * 2);
            UInt16[] res = new UInt16[b.Length / 2];
            Buffer.BlockCopy(b, 0, res, 0, res.Length * 2);
            return res;
        }
    }
}
