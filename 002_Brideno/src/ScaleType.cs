/*
 * Scale kind, Linear (0) or Logarithmic (1), with Russian display texts.
 */
using System.ComponentModel;

namespace Brideno
{
  public enum ScaleType
  {
    [Description("Линейный")] Linear,
    [Description("Логарифмический")] Logarithmic,
  }
}
