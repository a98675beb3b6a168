/*
 * Stores on/off flags for indexes 0 to 511 as single bits in 64 bytes, so index 10 maps to bit 2
 * of byte 1.
 */
using System;

namespace Brideno.Registration
{
    public class ExtistIndexes
    {
        byte[] ExtistIndex = new byte[64];

        public bool this[long index]
        {
            get
            {
                // Byte index >> 3 holds the flag and index & 7 selects its bit.
                return (ExtistIndex[(int)index >> 3] & (1 << ((int)index & 7))) != 0;
            }
            set
            {
                if (value)
                    ExtistIndex[(int)index >> 3] |= (byte)(1 << (int)(index & 7));
                else
                    ExtistIndex[(int)index >> 3] &= (byte)~(1 << (int)(index & 7));
            }
        }

        public void Clear()
        {
            Array.Clear(ExtistIndex, 0, 64);
        }
    }
}
