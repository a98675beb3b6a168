/*
 * Shows int values as uppercase hexadecimal with a 0x prefix, e.g. 255 becomes "0xFF" and -1
 * becomes "0xFFFFFFFF"; other values and target types go to Int32Converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Brideno
{
	public class IntHexTypeConverter : Int32Converter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (!(destinationType == typeof(string)) || !(value is int))
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
			return "0x" + Convert.ToString((int)value, 16).ToUpper();
		}

		public IntHexTypeConverter()
		{
		}
	}
}
