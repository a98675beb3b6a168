/*
 * Three data kinds with explicit values 79, 65 and 68, which are not sequential.
 * default(CLSDataType) is 0, and no member has that value.
 */
using System.ComponentModel;

namespace Brideno
{
  public enum CLSDataType
  {
    [Description("Целый 16-бит")] Int16 = 79, // 0x0000004F
    [Description("Символьный")] ASCII = 65, // 0x00000041
    [Description("Вещественный")] Single = 68, // 0x00000044
  }
}
