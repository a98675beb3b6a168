/*
 * Modes of registration by time: manual and three automatic ones, valued 0 to 3 in order.
 */
using System.ComponentModel;

namespace Brideno
{
  public enum RegByTimeMode
  {
    [Description("Вручную")] Manual,
    [Description("Авто")] Auto,
    [Description("Авто (один файл)")] AutoOneFile,
    [Description("Авто (один файл, усреднение)")] AutoOneFileAvg,
  }
}
