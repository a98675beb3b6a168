/*
 * ShowOptions takes an object and returns an object, so the caller and the implementer must agree
 * on the actual types.
 */
namespace Brideno
{
  public interface IOptionsSuppurted
  {
    object ShowOptions(object prm);
  }
}
