/*
 * External power mode for V3: Aktor_Gekat (0) or Kairos (1).
 */
using System.ComponentModel;

namespace Brideno
{
  public enum V3ExtPowerMode
  {
    [Description("Актор / Гекат")] Aktor_Gekat,
    [Description("Кайрос")] Kairos,
  }
}
