/*
 * A COM-visible registrator frame: DataA and DataB word arrays, a counter, the depth in cm, Rele,
 * U and I, data flags, and a time as a double.
 */
using System.Runtime.InteropServices;

namespace Brideno
{
  [ComVisible(true)]
  public interface IRegdata
  {
    ushort[] DataB { get; }

    ushort[] DataA { get; }

    int Counter { get; }

    int DepthCM { get; }

    int Rele { get; }

    short U { get; }

    short I { get; }

    int Nabeg { get; }

    int MM { get; }

    bool HasData { get; }

    bool HasNewData { get; }

    double OADate { get; }
  }
}
