/*
 * Five modes without display texts, valued 0 to 4 in declared order, so HFLF is 4.
 */
namespace Brideno
{
  public enum BUSPMode
  {
    R1HF,
    R2HF,
    R1LF,
    R2LF,
    HFLF,
  }
}
