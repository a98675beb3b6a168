/*
 * Displays a nullable long property as hex byte pairs separated by dashes, and parses such text
 * back into a long.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Brideno
{
	public class V6ReleTypeConverter : Int32Converter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
		{
			Nullable<long> nullable;
			string hex;
			int dashPos;
			if (context == null || destinationType != typeof(string))
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
			else
			{
				// Reads the property through the context rather than using the value argument;
				// null displays as an empty string.
				nullable = (Nullable<long>)context.PropertyDescriptor.GetValue(context.Instance);
				if (!nullable.HasValue)
				{
					return "";
				}
				// Pads to twelve hex digits, then inserts a dash before every second digit from
				// the right within the last twelve, so 0x0123456789AB becomes "01-23-45-67-89-AB";
				// longer hex, such as a negative value's sixteen digits, keeps its extra leading
				// digits attached to the first pair.
				hex = string.Format("{0:X12}", nullable.Value);
				int end = hex.Length - 12;
				for (dashPos = hex.Length - 2; dashPos > end; dashPos -= 2)
				{
					hex = hex.Insert(dashPos, "-");
				}
			}
			return hex;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string hex;
			object parsed;
			if (!(value is string))
			{
				return base.ConvertFrom(context, culture, value);
			}
			else
			{
				hex = value as string;
				hex = hex.Replace("-", "");
				try
				{
					// Dashes are removed before parsing, so "01-23-45-67-89-AB" round-trips; text
					// that is not valid hex, or that overflows a long, returns null.
					parsed = Convert.ToInt64("0x" + hex, 16);
				}
				catch
				{
					parsed = null;
				}
				return parsed;
			}
		}
	}
}
