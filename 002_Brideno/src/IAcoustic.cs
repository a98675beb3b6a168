/*
 * Read-only description of an acoustic item, made visible to COM by ComVisible.
 */
using System.Runtime.InteropServices;

namespace Brideno
{
  [ComVisible(true)]
  public interface IAcoustic
  {
    string Unit { get; }

    string Name { get; }

    int Road { get; }

    int IntColor { get; }

    double Record_Point { get; }

    double Count_Start { get; }

    double Value_Cost { get; }

    /// <summary>
    /// Wave start and wave length each appear twice, once as a Channel value and once as an Mks
    /// value. Delta is the only decimal member.
    /// </summary>
    int WaveStartChannel { get; }

    int WaveLengthChannel { get; }

    int WaveStartMks { get; }

    decimal Delta { get; }

    int WaveLengthMks { get; }
  }
}
