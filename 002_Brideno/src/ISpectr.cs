/*
 * A COM-visible spectr item: its name, its visibility, and SpectrLength and SpectrLengthChannels.
 */
using System.Runtime.InteropServices;

namespace Brideno
{
  [ComVisible(true)]
  public interface ISpectr
  {
    string Name { get; }

    bool Visible { get; }

    int SpectrLength { get; }

    int SpectrLengthChannels { get; }
  }
}
