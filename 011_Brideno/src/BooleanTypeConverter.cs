/*
 * Shows bool values in a property grid as the yes/no words named by a
 * BooleanConverterNamesAttribute on the edited object's class, and turns such words back into
 * bool. Both directions scan the class's attributes. When that attribute is present and the public
 * field named like the edited property holds a bool, they use the attribute's strings; otherwise
 * they defer to BooleanConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Brideno
{
    /// <summary>
    /// Конвертер отвечающий за отображение и получение из PropertyGrid значений типа Bool
    /// вместо «true» и «false» будут показаны локализованные имена
    /// </summary>
    public class BooleanTypeConverter : BooleanConverter
    {
        private string yesName;
        private string noName;

        /// <summary>
        /// destType is not examined: when the attribute applies, the attribute's string is the
        /// result whatever type was requested.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            Type t = context.Instance.GetType();

            // Inherited attributes count too; the type check below is exact, so a subclass of the
            // attribute is ignored.
            object[] attrs = t.GetCustomAttributes(true);
            foreach (object o in attrs)
            {
                if (o.GetType() == typeof(BooleanConverterNamesAttribute))
                {
                    // The property is looked up as a public field by its descriptor name, and its
                    // current value must be exactly a bool.
                    if (t.GetField(context.PropertyDescriptor.Name).GetValue(context.Instance).GetType() == typeof(System.Boolean))
                    {
                        BooleanConverterNamesAttribute attr = (BooleanConverterNamesAttribute)o;
                        // The text comes from the value argument when it is a bool, otherwise
                        // from the field's current value.
                        return attr.GetValue(value is bool ? (bool)value : (bool)t.GetField(context.PropertyDescriptor.Name).GetValue(context.Instance));
                    }
                }
            }

            return base.ConvertTo(context, culture, value, destType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            Type t = context.Instance.GetType();

            object[] attrs = t.GetCustomAttributes(true);
            foreach (object o in attrs)
            {
                if (o.GetType() == typeof(BooleanConverterNamesAttribute))
                {
                    if (t.GetField(context.PropertyDescriptor.Name).GetValue(context.Instance).GetType() == typeof(System.Boolean))
                    {
                        BooleanConverterNamesAttribute attr = (BooleanConverterNamesAttribute)o;

                        // Matching ignores case and accepts both the localized and the English
                        // words, with the Yes words tested first. With the two-argument
                        // constructor, "YES" gives true and "No" gives false. Text that matches
                        // neither word falls through to the base converter.
                        if ((string)value == attr.Yes || string.Compare((string)value, attr.Yes, true) == 0 || (string)value == attr.EngYes || string.Compare((string)value, attr.EngYes, true) == 0)
                            return true;
                        else if ((string)value == attr.No || string.Compare((string)value, attr.No, true) == 0 || (string)value == attr.EngNo || string.Compare((string)value, attr.EngNo, true) == 0)
                            return false;
                    }
                }
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
