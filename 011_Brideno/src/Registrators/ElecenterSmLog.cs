using System.ComponentModel;

namespace Brideno.Registrators {
  /// <summary>
  /// Источник опорного сигнала
  /// </summary>
  public enum TalrezoSignalSourceType {
    /// <summary>
    /// Internal is 0, so an unset signal source reads as Internal.
    /// </summary>
    [Description("Свои датчики")]
    Internal = 0,
    [Description("Внешний источник")]
    External = 1
  }

  /// <summary>
  /// Тип датчика глубины
  /// </summary>
  public enum TalrezoDepthSensorType {
    [Description("ДШК")]
    DSK = 0,
    [Description("Энкодер")]
    Encode = 1
  }

  /// <summary>
  /// Тип датчика индукции и длины муфт
  /// </summary>
  public enum TalrezoDmgType {
    /// <summary>
    /// DMG4 has value 2, not 4; the value does not follow the model number.
    /// </summary>
    [Description("ДММ")]
    DMM = 0,
    [Description("ДМГ-1")]
    DMG1 = 1,
    [Description("ДМГ-4")]
    DMG4 = 2
  }

  /// <summary>
  /// Тип трансформатора
  /// </summary>
  public enum TalrezoTransType {
    /// <summary>
    /// None is 0, so an unset transformer type reads as absent.
    /// </summary>
    [Description("Отсутствует")]
    None = 0,
    [Description("Вариант 1")]
    Tans1 = 1,
    [Description("Вариант 2")]
    Trans2 = 2,
    [Description("Вариант 3")]
    Trans3 = 3,
    [Description("Вариант 4")]
    Trans4 = 4
  }

}
