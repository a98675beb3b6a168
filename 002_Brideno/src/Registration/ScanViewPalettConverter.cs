/*
 * Summarises a ScanViewPalett as a label plus the number of its Points, e.g. five points give
 * "Пределы : 5", and refuses conversion from any source type. Other values go to
 * StringArrayConverter.
 */
using System;
using System.ComponentModel;
using Brideno;
using System.Xml.Serialization;
using System.Globalization;

namespace Brideno.Registration
{
    public class ScanViewPalettConverter : StringArrayConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is ScanViewPalett)
            {
                return "Пределы : " + (value as ScanViewPalett).Points.Count;
            }
            return base.ConvertTo(context, culture, value, destinationType);
            
        }
    }

}
