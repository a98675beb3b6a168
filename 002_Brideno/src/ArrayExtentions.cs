/*
 * Extension methods that write and read UInt16 arrays through BinaryWriter and BinaryReader by
 * delegating to WriteUInt16Array and ReadUInt16Array. An overload can also pass each element read
 * through LIS.Swap.
 */
using System;
using System.IO;

namespace Brideno
{
    public static partial class ArrayExtentions
    {
        public static void FastWrite(this UInt16[] array, BinaryWriter bw)
        {
            WriteUInt16Array(array, bw);
        }
        public static UInt16[] ReadArrayUint16(this BinaryReader br, int size)
        {
            return ReadUInt16Array(br, size);
        }
        public static UInt16[] ReadArrayUint16(this BinaryReader br, int size, bool swap)
        {
            UInt16[] ar = ReadUInt16Array(br, size);
            UInt16[] res;
            // Without swap, the array just read is returned as is. With swap, a second array
            // receives the converted values and the first is left unchanged.
            if (swap)
            {
                res = new UInt16[ar.Length];
                for (int i = 0; i < size; i++)
                {
                    res[i] = LIS.Swap(ar[i]);
                }
                return res;
            }
            return ar;


        }
    }
}
