/*
 * The COM-visible name and double value of one curve.
 */
using System.Runtime.InteropServices;

namespace Brideno
{
  [ComVisible(true)]
  public interface IRemotingCurveInfo
  {
    string Name { get; }

    double Value { get; }
  }
}
