/*
 * Device categories as byte codes from 0x80 to 0xF0 in steps of 16, each with a Russian display
 * text.
 */
using System.ComponentModel;

namespace Brideno
{
  public enum HorizDeviceCategory
  {
    [Description("Инклинометры")] INK = 128, // 0x00000080
    /// <summary>
    /// INK_LOW falls between those steps: it is INK (0x80) plus 8, which gives 0x88 (136).
    /// </summary>
    [Description("Инклинометр нижний")] INK_LOW = 136, // 0x00000088
    [Description("ГК")] GK = 144, // 0x00000090
    [Description("Радиоактивный каротаж")] RK = 160, // 0x000000A0
    [Description("Индукционного каротаж")] IK = 176, // 0x000000B0
    [Description("Акустический каротаж")] AK = 192, // 0x000000C0
    [Description("Электрический каротаж")] EK = 208, // 0x000000D0
    [Description("ГГК")] GGK = 224, // 0x000000E0
    [Description("Адаптеры")] Adap = 240, // 0x000000F0
  }
}
