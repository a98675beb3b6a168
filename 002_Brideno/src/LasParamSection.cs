/*
 * LAS sections for a parameter. Only None has a GDescription, and its third argument is null.
 */
namespace Brideno
{
  public enum LasParamSection
  {
    [GDescription("None", "Нет", null)] None,
    Well,
    Params,
    Other,
  }
}
