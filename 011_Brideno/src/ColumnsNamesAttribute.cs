/*
 * Attribute holding two caption strings, defaulting to "Column" and "Value", that callers can
 * override.
 */
using System;

namespace Brideno
{
  public class ColumnsNamesAttribute : System.Attribute
  {
    private string name = "Column";
    private string valueName = "Value";

    public string Name { get { return name; } set { name = value; } }
    public string ValueName { get { return valueName; } set { valueName = value; } }
  }
}
