/*
 * A single read-write Name property for items that carry a name.
 */
namespace Brideno
{
  public interface IHasName
  {
    string Name { get; set; }
  }
}
