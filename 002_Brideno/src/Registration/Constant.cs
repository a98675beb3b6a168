/*
 * Pairs a name with a double value and lets an editor read and write the value as text through
 * IStringEditable, while ToString shows only the name.
 */
using System;
using System.ComponentModel;

namespace Brideno.Registration;

/// <summary>
/// Константа с именем
/// </summary>
[Serializable, TypeConverter(typeof(ObjectInListTypeConverter))]
public class Constant : IStringEditable
{
    string _Name = "";
    /// <summary>
    /// имя константы
    /// </summary>
    public string Name { get { return _Name; } set { _Name = value; } }

    double _Value = 0;
    /// <summary>
    /// значение константы
    /// </summary>
    public double Value { get { return _Value; } set { _Value = value; } }

    /// <summary>
    /// конструктор констатнты
    /// </summary>
    public Constant() { }
    public Constant(string name, double val) { Name = name; Value = val; }
    public override string ToString()
    {
        return Name;
    }
    public string Expression
    {
        get { return Name + " = " + Value.ToString(); }
    }

    public bool CanConvertFromString() { return true; }
    /// <summary>
    /// Uses the current culture, so 1.5 may come out as "1,5".
    /// </summary>
    public string ConvertToString()
    {
        double d = 0;
        d = Value;
        return d.ToString();
    }

    public void ConvertFromString(string str)
    {
        double v;
        // Text that still fails to parse after NormalizeDecimal leaves Value unchanged instead of
        // throwing.
        if (double.TryParse(str.NormalizeDecimal(), out v))
            Value = v;
    }
}
