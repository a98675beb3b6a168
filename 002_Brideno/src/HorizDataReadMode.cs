/*
 * Four data read modes valued 0 to 3 in order. Their names carry the sizes 64, 128, 256 and 4096.
 */
using System.ComponentModel;

namespace Brideno
{
  public enum HorizDataReadMode
  {
    [Description("Стандарт-64")] Standard64,
    [Description("Стандарт-128")] Standard128,
    [Description("Стандарт-256")] Standard256,
    [Description("Акустика")] Acoustic4096,
  }
}
