/*
 * The values start at 1 and Off is 3, so default(ImmMode), which is 0, matches no member.
 */
namespace Brideno
{
  public enum ImmMode
  {
    Off = 3,
    DepthPlus = 1,
    DepthMinus = 2,
  }
}
