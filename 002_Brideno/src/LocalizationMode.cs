/*
 * Holds one process-wide flag, AZ, that any code can read or set; it starts false.
 */
namespace Brideno
{
  public static class LocalizationMode
  {
    public static bool AZ { get; set; }
  }
}
