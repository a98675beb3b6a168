using System;

namespace PrivaVio
{
    /// <summary>
    /// Number coding of the tool's registration parameters: a float travels as its IEEE-754 bits.
    /// </summary>
    public class IGN43
    {
        public uint EncodeFloat(float value)
        {
            return BitConverter.ToUInt32(BitConverter.GetBytes(value), 0);
        }
    }

    /// <summary>
    /// Conversions of the tool's time and value words: times count seconds from its reference date
    /// (the start of the year 2000, "ann"), and a 32-bit value takes two 16-bit words, low word first.
    /// </summary>
    public struct bsi_data_convertor
    {
        public enum convert_type
        {
            ann
        }

        public T custom_time<T>(convert_type type)
        {
            return (T)(object)new DateTime(2000, 1, 1);
        }

        public void convert_value_to_bivalve_without_swaping(int value, Span<ushort> words)
        {
            words[0] = (ushort)(value & 0xFFFF);
            words[1] = (ushort)((value >> 16) & 0xFFFF);
        }
    }
}
