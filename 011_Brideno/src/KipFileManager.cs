/*
 * Provides design-time conversion support: a converter that turns strings into WellEntryType
 * values, an empty marker attribute, and a PropertySorter-derived converter that accepts any
 * source type.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using Brideno.Registration;

namespace Brideno
{

    public class WellEntryTypeConverter : StringConverter
    {
        public override object ConvertFrom(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value)
        {
            if (value is String)
            {
                // Matching ignores case, so any casing of a member name parses; a name with no
                // matching member makes Enum.Parse throw.
                return (WellEntryType)Enum.Parse(typeof(WellEntryType), (string)value, true);
            }
            // Non-string values go to StringConverter's own handling.
            return base.ConvertFrom(context, culture, value);
        }
    }

    public class PartOfWellInfoAttribute : System.Attribute
    {
    }
    public class WellInfoTypeConverter : PropertySorter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Reports every source type as convertible, so callers reach ConvertFrom below for any
            // value.
            return true;
        }

        public override object ConvertFrom(
            ITypeDescriptorContext context,
            CultureInfo culture,
            object value)
        {
            return null;
        }

    }
}
