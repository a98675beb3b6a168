/*
 * Twelve tool complexes, valued 0 to 11 in declared order, each shown by a Russian display text.
 */
using System.ComponentModel;

namespace Brideno
{
  /// <summary>
  /// Conversion through TypeDescriptor, as in a property grid or a string conversion, uses
  /// EnumTypeConverter instead of the default enum converter.
  /// </summary>
  [TypeConverter(typeof (EnumTypeConverter))]
  public enum HorizComplex
  {
    [Description("Горизонталь - 1")] G_1,
    [Description("Горизонталь - 2")] G_2,
    [Description("Цементомер Автономный - 1")] CA_1,
    [Description("Цементомер Автономный - 2")] CA_2,
    [Description("Цементомер Автономный - 3")] CA_3,
    [Description("Цементомер Автономный - 4")] CA_4,
    [Description("ЦА интегрально-сканирующий")] CA_SKU,
    [Description("АМК-2000СКУ")] AMK2000_CKU,
    [Description("ТОПАЗ")] Topaz,
    [Description("РУБИН-110")] Rubin110,
    [Description("САПФИР-КА")] MeltelinKA,
    [Description("РУБИН-64")] Rubin64,
  }
}
