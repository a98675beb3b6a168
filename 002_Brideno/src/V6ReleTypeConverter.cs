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
			string str;
			int num;
			if (context == null || destinationType != typeof(string))
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
			else
			{
				// Reads the property itself rather than the value argument; the cast throws if the
				// property is not a nullable long.
				nullable = (Nullable<long>)context.PropertyDescriptor.GetValue(context.Instance);
				if (!nullable.HasValue)
				{
					return "";
				}
				str = string.Format("{0:X12}", nullable.Value);
				// Inserts a dash after every two hex digits from the right, so 0x0123456789AB
				// becomes "01-23-45-67-89-AB"; longer values keep extra leading digits.
				int end = str.Length - 12;
				for (num = str.Length - 2; num > end; num -= 2)
				{
					str = str.Insert(num, "-");
				}
			}
			return str;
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
					// Dashes are removed first; invalid or overflowing text returns null instead
					// of throwing.
					obj = Convert.ToInt64("0x" + str, 16);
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
