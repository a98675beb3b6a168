/*
 * When a device command is shown: always, only with V3, or only with V6.
 */
using System.ComponentModel;

namespace Brideno
{
  public enum PriborCommandVisibility
  {
    [Description("Всегда")] Always,
    [Description("Только с V3")] V3Only,
    [Description("Только с V6")] V6Only,
  }
}
