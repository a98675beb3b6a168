/*
 * Type of the V6 depth sensor: Standard (0) or Encoder (1).
 */
using System.ComponentModel;

namespace Brideno
{
  public enum V6DepthSensorType
  {
    [Description("Стандарт")] Standard,
    [Description("Энкодер")] Encoder,
  }
}
