/*
 * Starting values for a CRC. All three fit in 16 bits.
 */
namespace Brideno
{
  public enum InitialCrcValue
  {
    Zeros = 0,
    NonZero1 = 65535, // 0x0000FFFF
    NonZero2 = 7439, // 0x00001D0F
  }
}
