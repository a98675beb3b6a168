using System.ComponentModel;

namespace ZendaRo.CO73
{
    /// <summary>
    /// Enum TransmissSpeed - скорость передачи
    /// </summary>
    public enum TransmissSpeed
    {
        /// <summary>
        /// 42 КБод
        /// </summary>
        [Description("42 КБод")]
        Kbod42 = 0,

        /// <summary>
        /// 21 КБод
        /// </summary>
        [Description("21 КБод")]
        Kbod21 = 1
    }
    /// <summary>
    /// Enum TransmissPack - размер пакета
    /// </summary>
    public enum TransmissPack
    {
        /// <summary>
        /// Большой - 512 каналов на спектр
        /// </summary>
        [Description("512 каналов/спектр")]
        Large = 0,

        /// <summary>
        /// Средний - 256 каналов на спектр
        /// </summary>
        [Description("256 каналов/спектр")]
        Medium = 1,

        /// <summary>
        /// Маленький - 128 каналов на спектр
        /// </summary>
        [Description("128 каналов/спектр ")]
        Small = 2
    }

    /// <summary>
    /// Enum ToolCycle - частоты
    /// </summary>
    public enum ToolCycle
    {
        /// <summary>
        /// 10К
        /// </summary>
        [Description("10 КГц")]
        Hz10K = 0,

        /// <summary>
        /// 1000
        /// </summary>
        [Description("1000 Гц")]
        Hz1000 = 1,

        /// <summary>
        /// 400
        /// </summary>
        [Description("400 Гц")]
        Hz400 = 2
    }

    /// <summary>
    /// Enum WorkMode - режимы работы прибора
    /// </summary>
    public enum WorkMode
    {
        /// <summary>
        /// Тест
        /// </summary>
        [Description("Тест")]
        Test = 0,

        /// <summary>
        /// Рабочий
        /// </summary>
        [Description("Работа")]
        Work = 1,

        /// <summary>
        /// Генератор
        /// </summary>
        [Description("Генератор")]
        Generator = 2
    }
}
