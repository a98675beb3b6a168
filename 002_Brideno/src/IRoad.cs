/*
 * The start position, end position and width of a road, all as doubles.
 */
using System.Runtime.InteropServices;

namespace Brideno
{
  [ComVisible(true)]
  public interface IRoad
  {
    double Start_Position { get; }

    double Road_Width { get; }

    double End_Position { get; }
  }
}
