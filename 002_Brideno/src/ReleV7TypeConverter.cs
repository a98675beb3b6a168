/*
 * Shows an int property as two-digit uppercase hex text and reads hex text back, keeping only the
 * low byte.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Brideno
{
	public class ReleV7TypeConverter : Int32Converter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			Nullable<int> nullable;
			if (context == null)
			{
			}
			else if (destinationType == typeof(string))
			{
				// Formats the property's current value read through the context, not the value
				// argument; null shows as empty, 10 shows as "0A", and values above 255 produce
				// more than two digits.
				nullable = (Nullable<int>)context.PropertyDescriptor.GetValue(context.Instance);
				if (!nullable.HasValue)
				{
					return "";
				}
				else
				{
					return string.Format("{0:X2}", nullable.Value);
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string str;
			object obj;
			if (!(value is string))
			{
				return base.ConvertFrom(context, culture, value);
			}
			else
			{
				str = value as string;
				str = str.Replace("-", "");
				try
				{
					// Dashes are stripped first and the mask keeps the low byte: "1-2C" becomes
					// 0x12C = 300, stored as 44; unparseable text returns null.
					obj = Convert.ToInt32("0x" + str, 16) & 255;
				}
				catch
				{
					obj = null;
				}
				return obj;
			}
		}
	}
}
