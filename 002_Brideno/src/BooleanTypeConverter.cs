/*
 * Converts boolean property values to and from display text: a BooleanConverterNamesAttribute on
 * the described property supplies the names when present, otherwise the instance fields give
 * "1"/"0", or "Да"/"Нет" once StringExtentions.IsRussian is set.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Brideno
{
    /// <summary>
    /// Кастомный класс для названий логических типов в характеристиках устройств
    /// </summary>
    public class BooleanTypeConverter : BooleanConverter
    {
        string trueValue = "1", falseValue = "0";

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (context != null)
            {
                // The attribute takes precedence over the fields in both directions.
                var ctx = context.PropertyDescriptor.Attributes[typeof(BooleanConverterNamesAttribute)] as BooleanConverterNamesAttribute;

                if (ctx != null)
                    return ctx.GetValue((bool)value);
            }

            if (StringExtentions.IsRussian)
            {
                // These assignments stay in the instance fields, so a later ConvertFrom on this
                // instance compares against "Да".
                trueValue = "Да";
                falseValue = "Нет";
            }

            if (value != null)
                return (bool)value ? trueValue : falseValue;

            return null;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (context != null)
            {
                var ctx = context.PropertyDescriptor.Attributes[typeof(BooleanConverterNamesAttribute)] as BooleanConverterNamesAttribute;

                if (ctx != null)
                    return ctx.GetValue(true) == (string)value;
            }

            // Any other string, null included, yields false.
            return (string)value == trueValue;
        }
    }
}
