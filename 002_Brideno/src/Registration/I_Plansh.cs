/*
 * Calibration data sources valued 0 to 2, and an interface whose Clone method returns that same
 * interface type.
 */
using System.ComponentModel;

namespace Brideno.Registration
{
  public enum ClbDataSourceType
  {
    [Description("Значение кривой")] Curve,
    [Description("Доп. формула")] AdditionalExpression,
    [Description("Канал данных")] DataChannel,
  }

  public interface IXmlClonable
  {
    IXmlClonable Clone();
  }
}
