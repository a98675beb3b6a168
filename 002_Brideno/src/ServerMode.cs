/*
 * Two server modes: RegData (0) and CurvesData (1).
 */
namespace Brideno
{
  public enum ServerMode
  {
    RegData,
    CurvesData,
  }
}
