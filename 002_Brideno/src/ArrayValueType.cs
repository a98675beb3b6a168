/*
 * Byte layouts a value array can be read in: two- and four-byte words, signed or unsigned single
 * bytes, four-byte floats and one packed form, each with a Russian display text and valued 0 to 8
 * in declared order.
 */
using System.ComponentModel;

namespace Brideno
{
  public enum ArrayValueType
  {
    [Description("Два байта")] TwoBytes,
    [Description("Два байта (знак)")] TwoBytesSig,
    [Description("Два байта (мл-ст)")] TwoBytesLoHi,
    [Description("Четыре байта (Мл-Ст)")] FourBytesLoHi,
    [Description("1 байт со знаком (мл-ст)")] OneByteSing,
    [Description("1 байт без знака (мл-ст)")] OneByteUnSing,
    [Description("1 байт без знака (ст-мл)")] OneByteUnSingRevers,
    [Description("Четыре байта (Float)")] Float,
    /// <summary>
    /// The display text of this packed layout says that eight points fit in five words.
    /// </summary>
    [Description("Упаковка 8 точек в 5 слов (Сапфир)")] Pack8to5Meltelin,
  }
}
