/*
 * Array converters with nested property descriptors. The PorogsGainsArrayConvertor descriptor
 * reads as null and drops writes. The ItemsListArrayConvertor descriptor finds a value among an
 * IHeader's sub-items by its text.
 */
using System;
using System.IO.Ports;
using System.ComponentModel;
using Brideno.Registration;

namespace Brideno {
  /// <summary>
  /// Конвертор массива порогов и усилений
  /// </summary>
  public class PorogsGainsArrayConvertor : System.ComponentModel.ArrayConverter {

    private class SimplePropertyDescriptor : System.ComponentModel.TypeConverter.SimplePropertyDescriptor {
      public SimplePropertyDescriptor(Type type, string name, Type propertyType)
        : base(type, name, propertyType) {
      }
      /// <summary>
      /// Every read yields null and SetValue below discards its value, so entries exposed this way
      /// carry no data.
      /// </summary>
      public override object GetValue(object component) {
        return null;
      }
      public override void SetValue(object component, object value) {
      }
    }

  }

  /// <summary>
  /// Конвертор списка элементов
  /// </summary>
  public class ItemsListArrayConvertor : HeaderArrayConverter {

    private class SimplePropertyDescriptor : System.ComponentModel.TypeConverter.SimplePropertyDescriptor {
      public SimplePropertyDescriptor(Type type, string name, Type propertyType)
        : base(type, name, propertyType) {
      }
      public override void SetValue(object component, object value) {
      }
      /// <summary>
      /// Returns the first non-null sub-item whose ToString equals this descriptor's Name, or null
      /// if there is none. For example, Name "Gain" over sub-items null, "Porog", "Gain" skips
      /// indexes 0 and 1 and returns index 2. A component that is not an IHeader makes the cast
      /// throw.
      /// </summary>
      public override object GetValue(object component) {
        for (int i = 0; i < ((IHeader)component).SubItemCount; i++) {
          if ((((IHeader)component).GetSubItem(i) == null) || (base.Name != ((IHeader)component).GetSubItem(i).ToString()))
            continue;
          return (((IHeader)component).GetSubItem(i));
        }
        return null;
      }
    }

  }

}
