using System.ComponentModel;

namespace ZendaRo.CO73
{
    /// <summary>
    /// Enum ToolRes типы встроенный источник ОС73
    /// </summary>
    public enum ToolResType
    {
        /// <summary>
        /// Нет
        /// </summary>
        [Description("Нет")]
        None = 0,

        /// <summary>
        /// Цезий (662 КэВ)
        /// </summary>
        [Description("Цезий (662 КэВ)")]
        Cs = 1,

        /// <summary>
        /// Водород (2240 КэВ)
        /// </summary>
        [Description("Водород (2240 КэВ)")]
        H = 2
    }

    /// <summary>
    /// Enum TransmissStatus - Статусы передачи данных
    /// </summary>
    public enum TransmissStatus
    {
        /// <summary>
        /// ОК
        /// </summary>
        [Description("ОК")]
        OK = 0,

        /// <summary>
        /// Неполный
        /// </summary>
        [Description("Неполный")]
        NotFull = 1,

        /// <summary>
        /// Ошибка CRC
        /// </summary>
        [Description("Ошибка CRC")]
        WrongCRC = 2,

        /// <summary>
        /// Нет ответа
        /// </summary>
        [Description("Нет ответа")]
        NoAnswer = 3
    }
}
