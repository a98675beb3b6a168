/*
 * The values are code page numbers: 1251 for Windows and 866 for Dos.
 */
namespace Brideno
{
  public enum TextEncoding
  {
    Windows = 1251, // 0x000004E3
    Dos = 866, // 0x00000362
  }
}
