/*
 * Converts enum values to and from the text of their DescriptionAttribute, falling back to member
 * names when a member has no description.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Brideno.Standard.TypeConverters
{
    public class EnumDescriptionTypeConverter : EnumConverter
    {
        public EnumDescriptionTypeConverter(Type type)
            : base(type)
        {
        }
        /// <summary>
        /// For string targets, looks up the enum field named by value.ToString(). A combined or
        /// undefined value has no such field, so fi is null and the plain ToString text is
        /// returned. Other targets go to EnumConverter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
            {
                FieldInfo fi = value.GetType().GetField(value.ToString());
                DescriptionAttribute[] attributes = (DescriptionAttribute[])fi?.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes != null && attributes.Length > 0)
                    return attributes[0].Description;
                else
                    return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Compares the string exactly and case-sensitively with each field's first description.
        /// For example, a member Fast described as "Quick" is found from "Quick", while "Fast"
        /// reaches Enum.Parse, which throws for text that matches neither.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                foreach (FieldInfo fi in this.EnumType.GetFields())
                {
                    DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (attributes.Length > 0 && attributes[0].Description == (string)value)
                        return Enum.Parse(this.EnumType, fi.Name);
                }
                return Enum.Parse(this.EnumType, (string)value);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
