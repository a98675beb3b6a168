/*
 * Registrator modes valued 0 to 3: Standard, Acoustic and two Spectrum variants.
 */
using System.ComponentModel;

namespace Brideno
{
  public enum VulkanMode
  {
    [Description("Стандарт")] Standard,
    [Description("Акустика")] Acoustic,
    [Description("Спектр")] Spectrum,
    [Description("Спектр 2")] Spectrum2,
  }
}
