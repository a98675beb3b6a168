/*
 * Serrialize takes a Stream. The interface does not say who opens or closes that stream.
 */
using System.IO;

namespace Brideno
{
  public interface IMSerrializable
  {
    void Serrialize(Stream s);
  }
}
