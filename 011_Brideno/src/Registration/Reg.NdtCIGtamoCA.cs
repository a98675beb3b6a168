namespace Brideno.Registration {

  /// <summary>
  /// Единицы измерения аргумента (глубина, временя, номер нетрона)
  /// </summary>
  public enum SamplingType {

    /// <summary>
    /// Измерения на глубине
    /// </summary>
    [System.ComponentModel.Description("По глубине")]
    Depth = 0,

    /// <summary>
    /// Измерение по времени
    /// </summary>
    [System.ComponentModel.Description("По времени")]
    Time = 1,

    /// <summary>
    /// Измерение по номеру нейтрона
    /// </summary>
    [System.ComponentModel.Description("По счётчику")]
    Counter = 2
  }

  /// <summary>
  /// Кривая или канал, откуда берётся случайная величина для усреднения или СКО
  /// </summary>
  public enum ValueSourseType {

    /// <summary>
    /// любой доступный канал
    /// </summary>
    [System.ComponentModel.Description("Канал")]
    Channel = 0,

    /// <summary>
    /// любая доступная кривая
    /// </summary>
    [System.ComponentModel.Description("Кривая")]
    Curve = 1,

    /// <summary>
    /// любой спект, поступающий от спектрометрического детектора
    /// </summary>
    [System.ComponentModel.Description("Спектр")]
    Spectr = 2

  }

  /// <summary>
  /// Формат представления данных в регистраторе
  /// </summary>
  public enum ValueFormat {

    /// <summary>
    /// целое беззнаковое 16 разрядное
    /// </summary>
    [System.ComponentModel.Description("Беззнаковое 16-бит")]
    UInt16 = 1,

    /// <summary>
    /// целое знаковое 16 разрядное
    /// </summary>
    [System.ComponentModel.Description("Знаковое 16-бит")]
    Int16 = 2,

    /// <summary>
    /// целое беззнаковое 32 разрядное
    /// </summary>
    [System.ComponentModel.Description("Беззнаковое 32-бит")]
    UInt32 = 11,

    /// <summary>
    /// целое знаковое 32 разрядное
    /// </summary>
    [System.ComponentModel.Description("Знаковое 32-бит")]
    Int32 = 12,

    /// <summary>
    /// плавающая точка 32 разрядная
    /// </summary>
    [System.ComponentModel.Description("Плав. точка 32-бит")]
    Float = 13,

    /// <summary>
    /// плавающаю точка 64 разрядная
    /// </summary>
    [System.ComponentModel.Description("Плав. точка 64-бит")]
    Double = 21

  }

  /// <summary>
  /// Режим записи данных пользователя
  /// </summary>
  public enum UserDataRocordMode {
    /// <summary>
    /// Записывать данные пользователя только в ШК
    /// </summary>
    [System.ComponentModel.Description("На ШК")]
    Sk = 0,

    /// <summary>
    /// Записывать данные пользователя для каждого кадра (START+...+STOP)
    /// </summary>
    [System.ComponentModel.Description("Каждый кадр")]
    EveryFrame = 1
  }

  /// <summary>
  /// Направление измерения
  /// </summary>
  public enum RecDirection {
    /// <summary>
    /// Up is 1 and Down is 0, so an unset direction reads as Down. Values do not follow declaration
    /// order.
    /// </summary>
    [System.ComponentModel.Description("Подъём")]
    Up = 1,
    [System.ComponentModel.Description("Спуск")]
    Down = 0,
    /// <summary>
    /// ByTime is 2; it marks recording against time rather than an up or down pass.
    /// </summary>
    [System.ComponentModel.Description("По времени")]
    ByTime = 2
  }

}
