/*
 * Tool power: direct current (0), or alternating current at 50, 200, 300 or 400 Hz (1 to 4).
 */
using System.ComponentModel;

namespace Brideno
{
  public enum ToolPowerMode
  {
    [Description("Постоянный ток")] DC,
    [Description("Перемнный ток 50Гц")] AC_50HZ,
    [Description("Перемнный ток 200Гц")] AC_200HZ,
    [Description("Перемнный ток 300Гц")] AC_300HZ,
    [Description("Перемнный ток 400Гц")] AC_400HZ,
  }
}
