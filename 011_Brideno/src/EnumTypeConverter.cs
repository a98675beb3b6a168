/*
 * Converts enum values to display strings and back. Results are cached in static tables shared by
 * all instances and guarded by a lock on the converter's type. ConvertTo uses per-enum-type name
 * tables that GetEnumName also reads, and ConvertFrom caches parsed values by property type and
 * text.
 */
using System;
using System.Collections.Generic;
using Brideno.Registration;
using System.Collections;
using System.ComponentModel;

namespace Brideno {
  /// <summary>
  /// Класс конвертации перечисления с описанием
  /// </summary>
  public partial class EnumTypeConverter : System.ComponentModel.EnumConverter {

    /// <summary>
    /// Cache of parsed values keyed as "PropertyTypeName:text"; for example,
    /// "Brideno.Plugins.MndDevType:NNK" maps to MndDevType.NNK.
    /// </summary>
    private static Dictionary<string, object> descrEnumDictionary = new Dictionary<string, object>();

    private static Dictionary<string, string> enumNameDictionary = new Dictionary<string, string>();

    public EnumTypeConverter(Type type)
      : base(type) {
    }

    //inh
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destType) {
      return true;
    }
    //inh
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) {
      try {
        string name;
        lock (typeof(EnumTypeConverter)) {
          IDictionary dict;
          // The first conversion of an enum type adds an empty Hashtable for it and calls
          // RegisterValue; later conversions index that table by the value's integer.
          if (!enumDescrDictionary.TryGetValue(value.GetType().ToString(), out dict)) {
            enumDescrDictionary.Add(value.GetType().ToString(), dict = new Hashtable());
            EnumTypeConverter.RegisterValue(value.GetType());
          }
          // Unboxing to int throws for enums with another underlying type, and the catch then
          // returns value.ToString(); a key missing from the Hashtable yields null.
          name = (string)dict[(int)value];
        }
        return name;
      }
      catch {
        return value.ToString();
      }

    }
    //inh
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType) {
      return true;
    }
    //inh
    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
      try {
        object intVal;
        if (value == null)
          return null;
        lock (typeof(EnumTypeConverter)) {
          // With no descriptor the key prefix is empty, as in ":NNK". Any failed cast, lookup or
          // Enum.Parse falls to the catch, which returns the input unchanged.
          string key = (context != null && context.PropertyDescriptor != null ? context.PropertyDescriptor.PropertyType.ToString() : "") + ":" + (string)value;
          if (!descrEnumDictionary.TryGetValue(key, out intVal))
            if (context.PropertyDescriptor != null) {
              descrEnumDictionary.Add(key, intVal = Enum.Parse(context.PropertyDescriptor.PropertyType, (string)value));
            } else {
              descrEnumDictionary.Add(key, intVal = Enum.Parse(typeof(int), (string)value));
            }
        }
        return intVal;
      }
      catch {
        return value;
      }
    }

    /// <summary>
    /// Needs an entry for the item's type in the tables ConvertTo creates. A null table gives an
    /// empty string, and Convert.ChangeType turns the item into the integer key.
    /// </summary>
    public static string GetEnumName(object enumItem) {
      IDictionary enumDict = enumDescrDictionary[enumItem.GetType().ToString()];
      if (enumDict == null) return "";
      int enumIntVal = (int)Convert.ChangeType(enumItem, typeof(int));
      return (string)enumDict[enumIntVal];
    }

  }
}
