/*
 * Units a depth can be given in, metre (0) or foot (1), with Russian display texts.
 */
using System.ComponentModel;

namespace Brideno
{
  public enum DepthUnits
  {
    [Description("Метр")] М,
    [Description("Фут")] Ft,
  }
}
