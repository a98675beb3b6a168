using System.ComponentModel;

namespace Brideno.Registration {
  /// <summary>
  /// Формат представления данных в регистраторе
  /// </summary>
  public enum ArrayValueType {

    /// <summary>
    /// два байта без знака (Мл-Ст)
    /// </summary>
    [System.ComponentModel.Description("Два байта")]
    TwoBytes = 0,

    /// <summary>
    /// два байта со знаком (Мл-Ст)
    /// </summary>
    [System.ComponentModel.Description("Два байта (знак)")]
    TwoBytesSig = 1,

    /// <summary>
    /// четыре байта со знаком (Мл-Ст)
    /// </summary>
    [System.ComponentModel.Description("Четыре байта (Мл-Ст)")]
    FourBytesLoHi = 2,

    /// <summary>
    /// Один байт со знаком (Мл-Ст)
    /// </summary>
    [System.ComponentModel.Description("1 байт со знаком (мл-ст)")]
    OneByteSing = 3,

    /// <summary>
    /// Один байт без знака (Мл-Ст)
    /// </summary>
    [System.ComponentModel.Description("1 байт без знака (мл-ст)")]
    OneByteUnSing = 4,

    /// <summary>
    /// Один байт без знака (Ст-Мл)
    /// </summary>
    [System.ComponentModel.Description("1 байт без знака (ст-мл)")]
    OneByteUnSingRevers = 5
  }

}
