/*
 * Special parameter kinds with Cyrillic member names, valued consecutively from zero to four.
 */
namespace Brideno.Plugins
{
    /// <summary>
    /// Тип специального параметра
    /// </summary>
    public enum SpecParamType
    {
        Время_накопления = 0,
        Усиление = 1,
        Вызов_окна_настроек = 2,
        Вызов_справки = 3,
        Команда_в_прибор = 4
    }
}
