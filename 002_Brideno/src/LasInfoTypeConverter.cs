/*
 * Lets a property editor show a LasInfo as its DATA text. An edited string is written back into
 * DATA of the LasInfoCollection element at the index given by the property's ItemIndexAttribute,
 * and other cases go to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Brideno;

public class LasInfoTypeConverter : ObjectInListTypeConverter
{
	public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
	{
		if (context != null && value is LasInfo && destinationType == typeof(string))
		{
			return (value as LasInfo).DATA;
		}
		return base.ConvertTo(context, culture, value, destinationType);
	}

	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
		return sourceType == typeof(string);
	}

	public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
	{
		// context must not be null here, because its PropertyDescriptor is read before any check.
		// The stored DATA is returned as the converted value.
		ItemIndexAttribute itemIndexAttribute = context.PropertyDescriptor.Attributes[typeof(ItemIndexAttribute)] as ItemIndexAttribute;
		if (itemIndexAttribute != null && context.Instance is LasInfoCollection && value is string)
		{
			LasInfoCollection lasInfoCollection = context.Instance as LasInfoCollection;
			lasInfoCollection[itemIndexAttribute.Index].DATA = (string)value;
			return lasInfoCollection[itemIndexAttribute.Index].DATA;
		}
		return base.ConvertFrom(context, culture, value);
	}
}
