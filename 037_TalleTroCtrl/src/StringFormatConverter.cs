/*
 * A ValueConverter for Binding that formats a double with a fixed format string and parses a
 * string back into a double.
 */
using System;

namespace TalleTro.Ctrl
{
	class StringFormatConverter : ValueConverter
	{
		readonly string _format;

		public StringFormatConverter(string format)
		{
			_format = format;
		}

		public override object Convert(object value, Type type)
		{
			if (type == typeof(string))
			{
				// Only string targets get a result. Any other target type gets null, which Binding
				// then writes as is.
				return ((double)value).ToString(_format);
			}
			return null;
		}

		public override object ConvertBack(object value, Type type)
		{
			if (type == typeof(double))
			{
				// Parsing uses the current culture.
				return double.Parse((string)value);
			}
			return null;
		}
	}
}
