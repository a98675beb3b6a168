using System.ComponentModel;

namespace Brideno
{
  /// <summary>
  /// The values are sparse and not in order. Add new types with unused numbers, because stored
  /// configurations hold these codes.
  /// </summary>
  [TypeConverter(typeof (EnumTypeConverter))]
  public enum RegistratorType
  {
    [Description("Гектор")] Gektor = 1,
    /// <summary>
    /// GDescription gives a key, a Russian name and an alternative name, which may be null.
    /// </summary>
    [GDescription("Vulcan3", "Вулкан-3", "VEBER-3")] Vulcan3 = 2,
    [GDescription("Vulcan6", "Вулкан-6", "VEBER-6")] Vulcan6 = 11, // 0x0000000B
    [GDescription("Vulcan7", "Вулкан-7", null)] Vulcan7 = 14, // 0x0000000E
    [GDescription("Vulcan8", "Вулкан-8", null)] Vulcan8 = 15, // 0x0000000F
    [Description("Спектр БГ-03")] Spectr = 3,
    [Description("Спектр БГ-06")] Spectr6 = 4,
    [Description("Файл")] File = 5,
    [Description("Сервер")] Server = 6,
    [Description("ЭЦН")] ECN = 7,
    [Description("Интерфейс A485")] Lannolix2Test = 8,
    [Description("Горизонталь")] Horiz = 9,
    [GDescription("Vulcan 3 Train", "Тренажёр 'Вулкан'", "Simulyator VEBER")] Vulcan3Train = 10, // 0x0000000A
    [Description("Горизонталь-Мини")] HorizMini = 13, // 0x0000000D
    // The types the WPF main window names (its fallback and its unsupported list); no registrator of them is in this code.
    [Description("Talrezo")] Talrezo = 16,
    [Description("SimKNA")] SimKNA = 17,
    [Description("GDK")] GDK = 18,
    [Description("GIS")] GIS = 19,
  }
}
