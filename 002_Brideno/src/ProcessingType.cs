/*
 * Channel processing methods with explicit values from 0 to 18. Each value is used once, the
 * members are declared out of numeric order, and each has a Russian display text.
 */
using System.ComponentModel;

namespace Brideno
{
  public enum ProcessingType
  {
    [Description("Значение")] Val = 0,
    [Description("Среднее")] Average = 1,
    /// <summary>
    /// AverageExeption is 4 although it is declared third. Enum.GetValues returns members sorted by
    /// value, so it comes after Tau (3) there.
    /// </summary>
    [Description("Среднее c исключением")] AverageExeption = 4,
    [Description("Абс. максимум")] AbsMaximum = 2,
    [Description("Tau (усреднение и пересчет в имп/мин)")] Tau = 3,
    [Description("Tau c переменным циклом")] TauFloat = 7,
    [Description("Без Tau (пересчет в имп/мин)")] NoTau = 8,
    [Description("Стоянка")] Delay = 5,
    [Description("Сумма")] Sum = 6,
    [Description("Максимальное")] Maximum = 9,
    [Description("Минимальное")] Minimum = 13,
    [Description("Чётное среднее")] Even = 10,
    [Description("Скользящее среднее")] MovingAvg = 11,
    [Description("Скользящее среднее c накоплением")] MovingAvgAcum = 12,
    [Description("Разница по счётчику")] DiffByCounter = 14,
    [Description("Угол")] Inkl = 17,
    [Description("Счетчик")] Counter = 15,
    [Description("Скоростное усреднение")] Sk_Osr = 16,
    /// <summary>
    /// Complex, with value 18, is the highest value, so a new member needs 19 or more to stay
    /// unique.
    /// </summary>
    [Description("Комплексная")] Complex = 18,
  }
}
