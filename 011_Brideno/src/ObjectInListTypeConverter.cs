using System.ComponentModel;
using System;

using System.Globalization;
using System.Reflection;
using System.Linq;

namespace Brideno
{
  /// <summary>
  /// Converts a ParameterData to and from its Name, so a list entry can be shown and picked by
  /// name; property lookup goes through PropertySorter.
  /// </summary>
  public class ObjectInListTypeConverter : Brideno.PropertySorter
  {
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      if (sourceType == typeof(string))
        return true;
      return base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      if (value is string)
        return ParameterData.GetList().ToList().Find(s => s.Name == (string)value);
      return base.ConvertFrom(context, culture, value);
    }

    /// <summary>
    /// Returning true makes property grids offer an expandable view of the object's properties.
    /// </summary>
    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    public override PropertyDescriptorCollection GetProperties
            (ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
      return base.GetProperties(context, value, attributes);
    }


    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string))
      {
        // A null object and an object without a name both show the same "Not assigned" text.
        if (value == null || ((ParameterData)value).Name == null)
          return "Not assigned";
        else
          return ((ParameterData)value).Name;
      }

      return base.ConvertTo(context, culture, value, destinationType);
    }

  }
}
