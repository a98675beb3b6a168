namespace ZedGraph {
  /// <summary>
  /// Тип единиц измерения по оси аргументов
  /// </summary>
  public enum SampleType {

    /// <summary>
    /// Измерения по времени
    /// </summary>
    Time,

    /// <summary>
    /// Измерения по глубине
    /// </summary>
    Position,

    /// <summary>
    /// Измерения значений скорости
    /// </summary>
    VelocityInst,

    /// <summary>
    /// Автоматическое измерение скорости движения по принятию решения о разнице 
    /// последнихизмеренных глубин и частоты вывода
    /// </summary>
    TimeDiff,

    /// <summary>
    /// Вычисление средней скорости
    /// </summary>
    VelocityAvg
  }

}
