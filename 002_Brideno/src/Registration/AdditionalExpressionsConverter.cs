/*
 * Turns a string array into a short count summary, e.g. three items give "Count = 3", and reports
 * that no source type can be converted from. Anything else goes to StringArrayConverter.
 */
using System;
using System.ComponentModel;
using Brideno;
using System.Xml.Serialization;
using System.Globalization;

namespace Brideno.Registration
{
    public class AdditionalExpressionsConverter : StringArrayConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is string[])
                return "Count = " + (value as string[]).Length;
            return base.ConvertTo(context, culture, value, destinationType);
        }

    }
}
