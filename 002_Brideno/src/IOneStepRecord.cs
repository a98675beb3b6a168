/*
 * The data of one step: a long DestIndex, an MMCode and a float array.
 */
namespace Brideno
{
  public interface IOneStepRecord
  {
    long DestIndex { get; }

    int MMCode { get; }

    float[] DataArray { get; }
  }
}
