/*
 * Smoothing choices: none, moving average or Savitzky-Golay.
 */
namespace BeldeDor.MathLib.Sgr
{
    public enum FilterType
    {
        None,
        MovingAverage,
        SavitzkyGolay
    }
}
