/*
 * Array converter that, given a descriptor context, shows the text from GetHeaderText instead of
 * the base array summary; without a context it defers to ArrayConverter. The nested
 * HeaderPropertyDescriptor is a read-only row that returns its stored value and ignores writes.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Brideno
{
	public partial class HeaderArrayConverter : ArrayConverter
	{
		private string GetHeaderText()
		{
			return "";
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (context == null)
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			return this.GetHeaderText();
		}

		public HeaderArrayConverter()
		{
		}

		protected partial class HeaderPropertyDescriptor : TypeConverter.SimplePropertyDescriptor
		{
			public override object GetValue(object component)
			{
				return this._value;
			}

			public override void SetValue(object component, object value)
			{
			}

			private string _value;
		}
	}
}
