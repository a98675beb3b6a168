namespace Brideno.Registration {

  /// <summary>
  /// Источник значениий калибровочной формулы, 
  /// </summary>
  public enum ClbDataSourceType {
    /// <summary>
    /// Обычное значение из кривой
    /// </summary>
    [System.ComponentModel.Description("Значение кривой")]
    Curve = 0,

    /// <summary>
    /// Дополнительная формула
    /// </summary>
    [System.ComponentModel.Description("Доп. формула")]
    AdditionalExpression = 1,

    /// <summary>
    /// Использовать в качестве аргумента иное значение канала
    /// </summary>
    [System.ComponentModel.Description("Канал данных")]
    DataChannel = 2
  }

  /// <summary>
  /// Тип шкалы
  /// </summary>
  public enum ScaleType {
    /// <summary>
    /// Линейный тип шкалы
    /// </summary>
    [System.ComponentModel.Description("Линейный")]
    Linear = 0,

    /// <summary>
    /// логарифмический тип шкалы
    /// </summary>
    [System.ComponentModel.Description("Логарифмический")]
    Logarithmic = 1
  }

}
