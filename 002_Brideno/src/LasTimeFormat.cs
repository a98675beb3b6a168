/*
 * Two ways of writing time in LAS output: Standart (0) and GeoService (1).
 */
namespace Brideno
{
  public enum LasTimeFormat
  {
    Standart,
    GeoService,
  }
}
