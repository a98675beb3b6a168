/*
 * Sets and reads U and I, and reports the limits, the supported voltages and the connection state.
 */
using System;

namespace Brideno
{
  public interface IPSUController
  {
    void SetUI(int u, int i);

    decimal MaxI { get; }

    decimal MaxU { get; }

    decimal[] GetSupportedVoltages();

    bool Connected { get; }

    void TryConnect();

    bool TryConnectOnTimer { get; }

    /// <summary>
    /// LastI and LastU are nullable, so callers must handle null. DataUpdated is a single Action
    /// property, so setting it replaces any earlier handler.
    /// </summary>
    decimal? LastI { get; }

    decimal? LastU { get; }

    decimal CurrentU { get; }

    decimal CurrentI { get; }

    Action DataUpdated { get; set; }
  }
}
