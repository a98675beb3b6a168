/*
 * Table size settings valued 0 to 4 in declared order, so Middle is 2 and comes after Large.
 */
namespace Brideno.Registration
{
  public enum TableSize
  {
    Small,
    Large,
    Middle,
    Hidden,
    Fixed,
  }
}
