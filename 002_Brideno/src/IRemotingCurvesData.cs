/*
 * COM-visible curve values read by index through GetValue, together with Count, raw DataB words, a
 * counter, depth, speed, time and a settable registrator type string.
 */
using System;
using System.Runtime.InteropServices;

namespace Brideno
{
  [ComVisible(true)]
  public interface IRemotingCurvesData
  {
    int Count { get; }

    IRemotingCurveInfo GetValue(int index);

    ushort[] DataB { get; }

    ushort[] DataBSource { get; set; }

    int DataCounter { get; }

    int Depth { get; }

    double Speed { get; }

    DateTime Time { get; }

    string CurrentRegistartorType { get; set; }
  }
}
