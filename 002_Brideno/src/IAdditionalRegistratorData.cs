/*
 * COM-visible extra registrator readings: an AC gain percent, CurrentGain and CurrentPorog float
 * arrays, and an integer RegType.
 */
using System.Runtime.InteropServices;

namespace Brideno
{
  [ComVisible(true)]
  public interface IAdditionalRegistratorData
  {
    int AcGainPercent { get; }

    float[] CurrentGain { get; }

    float[] CurrentPorog { get; }

    int RegType { get; }
  }
}
