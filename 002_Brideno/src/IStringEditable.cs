/*
 * Text conversion in both directions, with CanConvertFromString as a bool query next to
 * ConvertFromString.
 */
namespace Brideno
{
  public interface IStringEditable
  {
    bool CanConvertFromString();

    string ConvertToString();

    void ConvertFromString(string str);
  }
}
