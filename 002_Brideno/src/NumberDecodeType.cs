/*
 * Sources a number is decoded from, valued 0 to 7 in declared order, each with a Russian display
 * text. Four of them are forms of Sova3.
 */
using System.ComponentModel;

namespace Brideno
{
  public enum NumberDecodeType
  {
    [Description("Канал данных")] Channel,
    [Description("Канал DataB")] DataB,
    [Description("Сова")] Sova3,
    [Description("Сова (Кедр)")] Sova3_Drameno,
    [Description("Сова Расх (Кедр)")] Sova3_DramenoRas,
    [Description("Сова-Осн")] Sova3Osn,
    [Description("Имя")] Name,
    [Description("Поиск ТР")] TRFinder,
  }
}
