/*
 * Read-only depth settings and counters. All of them are int except CmInSk, which is a float.
 */
namespace Brideno
{
  public interface IDepthStruct
  {
    float CmInSk { get; }

    int MMWin { get; }

    int CmBetweenMm { get; }

    int Mode { get; }

    int Reverse { get; }

    int CM { get; }

    int DDiff { get; }

    int Depth0 { get; }

    int MM { get; }
  }
}
