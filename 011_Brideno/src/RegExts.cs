/*
 * File-extension constants, each with its leading dot; most have a matching filter in RegFilters,
 * such as Refer ".rf" for the "*.rf" pattern.
 */
namespace Brideno
{
  public static class RegExts
  {
    //Расширения файлов
    public const string Refer = ".rf";
    public const string Assmenbly = ".asmbl";
    public const string Cfg = ".pcfg";
    public const string Plansh = ".planshet";
    public const string Const = ".constants";
    public const string Calibrations = ".calibration";
    /// <summary>
    /// Mixed case here matches the "*.Palett" pattern in RegFilters.Palett.
    /// </summary>
    public const string Palett = ".Palett";
    public const string LAS = ".las";
    public const string LIS = ".lis";
    public const string Interval = ".interval";
  }
}
