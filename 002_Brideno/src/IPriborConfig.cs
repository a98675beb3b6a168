/*
 * COM-visible device configuration: driver names, a device cycle, channels fetched by number and a
 * list of libraries. Open returns a PriborConfig for a given file name.
 */
using System.Runtime.InteropServices;

namespace Brideno
{
  [ComVisible(true)]
  public interface IPriborConfig
  {
    string V3DriverB { get; }

    string GektorDriver { get; }

    int DeviceCicle { get; }

    int ChannelsCount { get; }

    ChanelInfo GetChannel(int num);

    string[] Libs { get; }

    PriborConfig Open(string fileName);
  }
}
