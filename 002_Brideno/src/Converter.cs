/*
 * Custom TypeConverters that turn property values into text and back, reading attributes of the
 * edited property from the ITypeDescriptorContext to shape each conversion. The numeric converters
 * pass incoming strings through NormDecimal before the framework parser and round outgoing text to
 * a DecimalPiecesAttribute count. The Limited variants clamp parsed values to a LimiterAttribute
 * range and fall back to a default or to the property's current value when parsing throws.
 * ObjectInListTypeConverter routes string edits to an IStringEditable item that ItemIndexAttribute
 * selects inside an IItemsCollection, and PasswordConverter masks non-empty text.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brideno;

public abstract class Misc
{
    /// <summary>
    /// Both ends are inclusive: with min 1 and max 10, the values 1 and 10 pass, while 0 or 11
    /// throw ArgumentException with the same message for either side.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void CheckRange(int min, int max, int value)
	{
		if (value > max)
		{
			throw new ArgumentException($"Value must be in the range {min}..{max}");
		}
        else if (value < min)
        {
            throw new ArgumentException($"Value must be in the range {min}..{max}");
        }
    }

}

/// <summary>
/// Requires a non-null context and PropertyDescriptor, because the LimiterAttribute lookup runs
/// before the try block and is not guarded.
/// </summary>
public class LimitedDoubleConverter : NormDoubleConverter
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
	{
		object result;
		LimiterAttribute limiterAttribute = context.PropertyDescriptor.Attributes[typeof(LimiterAttribute)] as LimiterAttribute;
		try
		{
			object converted = base.ConvertFrom(context, culture, value);
			if (converted is double && limiterAttribute != null)
			{
				double doubleValue = (double)converted;
				// Both bounds test the original parsed value, and the negated comparison also
				// catches NaN: with UseMin and UseMax both set, NaN is first replaced by Min and
				// then by Max. With Min 0 and Max 1, "1.5" parses to 1.5, fails only the max test
				// and becomes Max.
				if (limiterAttribute.UseMin && !(doubleValue >= limiterAttribute.Min))
				{
					converted = limiterAttribute.Min;
				}
				if (limiterAttribute.UseMax && !(doubleValue <= limiterAttribute.Max))
				{
					converted = limiterAttribute.Max;
				}
			}
			result = converted;
		}
		catch
		{
			// Any exception from parsing lands here; without a LimiterAttribute the property's
			// current value is returned, so a bad entry leaves the value unchanged.
			if (limiterAttribute != null)
			{
				// On a parse failure a double property gets Default, boxed as double.
				result = limiterAttribute.Default;
			}
			else
			{
				result = context.PropertyDescriptor.GetValue(context.Instance);
			}
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public LimitedDoubleConverter()
	{
	}
}

/// <summary>
/// Int32 counterpart of LimitedDoubleConverter, with the same context requirement and the same
/// fallback order.
/// </summary>
public class LimitedInt32Converter : Int32Converter
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
	{
		return base.ConvertTo(context, culture, value, destinationType);
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
	{
		object result;
		LimiterAttribute limiterAttribute = context.PropertyDescriptor.Attributes[typeof(LimiterAttribute)] as LimiterAttribute;
		try
		{
			object converted = base.ConvertFrom(context, culture, value);
			if (converted is int && limiterAttribute != null)
			{
				int intValue = (int)converted;
				// With Min 0 and Max 100, "150" parses to 150 and returns 100, and "-5" returns 0.
				// For "abc" the base parser throws, so the catch returns Default cast to int.
				if (limiterAttribute.UseMin && intValue < limiterAttribute.Min)
				{
					converted = (int)limiterAttribute.Min;
				}
				if (limiterAttribute.UseMax && intValue > limiterAttribute.Max)
				{
					converted = (int)limiterAttribute.Max;
				}
			}
			result = converted;
		}
		catch
		{
			if (limiterAttribute != null)
			{
				result = (int)limiterAttribute.Default;
			}
			else
			{
				result = context.PropertyDescriptor.GetValue(context.Instance);
			}
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public LimitedInt32Converter()
	{
	}
}

public class NormDecimalConverter : DecimalConverter
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
	{
		DecimalPiecesAttribute decimalPiecesAttribute = null;
		if (context != null)
		{
			decimalPiecesAttribute = context.PropertyDescriptor.Attributes[typeof(DecimalPiecesAttribute)] as DecimalPiecesAttribute;
		}
		// Rounding applies only when the property carries DecimalPiecesAttribute and text is
		// requested; other targets, and calls with a null context, go to DecimalConverter
		// unchanged.
		if (decimalPiecesAttribute != null && destinationType == typeof(string) && value is decimal)
		{
			// Math.Round defaults to banker's rounding, so with Count 2 the value 2.345 gives
			// "2.34". The text comes from ToString, which uses the current culture rather than the
			// culture argument.
			decimal rounded = Math.Round((decimal)value, decimalPiecesAttribute.Count);
			return rounded.ToString();
		}
		return base.ConvertTo(context, culture, value, destinationType);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
	{
		if (value is string)
		{
			value = ((string)value).NormDecimal();
		}
		if (context != null)
		{
			Type propertyType = context.PropertyDescriptor.PropertyType;
			// Only a Nullable<T> property type counts as nullable. Blank input therefore becomes
			// null for a decimal? property, while a plain decimal property passes the blank string
			// on to the base parser.
			bool isNullable = propertyType.IsValueType && Nullable.GetUnderlyingType(propertyType) != null;
			if (isNullable && value is string && ((string)value).Trim().Length == 0)
			{
				return null;
			}
			// Null input yields null only when a context is present; without one it goes to the
			// base converter.
			if (value == null)
			{
				return null;
			}
		}
		return base.ConvertFrom(context, culture, value);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public NormDecimalConverter()
	{
	}
}

public class NormDoubleConverter : DoubleConverter
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
	{
		DecimalPiecesAttribute decimalPiecesAttribute = null;
		if (context != null)
		{
			decimalPiecesAttribute = context.PropertyDescriptor.Attributes[typeof(DecimalPiecesAttribute)] as DecimalPiecesAttribute;
		}
		// Same rounding rule as NormDecimalConverter, applied to double; a binary double may not
		// hold a decimal midpoint exactly, so some midpoints round by their stored value.
		if (decimalPiecesAttribute != null && destinationType == typeof(string) && value is double)
		{
			double rounded = Math.Round((double)value, decimalPiecesAttribute.Count);
			return rounded.ToString();
		}
		return base.ConvertTo(context, culture, value, destinationType);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
	{
		// There is no blank or null handling here, so after NormDecimal the string goes straight
		// to DoubleConverter; a parse failure there is what LimitedDoubleConverter's catch
		// handles.
		if (value is string)
		{
			value = ((string)value).NormDecimal();
		}
		return base.ConvertFrom(context, culture, value);
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    public NormDoubleConverter()
	{
	}
}

public class ObjectInListTypeConverter : PropertySorter
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
	{
		// For an IItemsCollection instance, expansion is allowed only when the instance's type,
		// including inherited attributes, carries ExpandPropertiesAttribute; any other instance
		// falls back to PropertySorter.
		if (context != null && context.Instance is IItemsCollection)
		{
			object[] customAttributes = context.Instance.GetType().GetCustomAttributes(true);
			for (int i = 0; i < customAttributes.Length; i++)
			{
				if (customAttributes[i] is ExpandPropertiesAttribute)
				{
					return true;
				}
			}
			return false;
		}
		return base.GetPropertiesSupported(context);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
	{
		return base.GetProperties(context, value, attributes);
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
	{
		// IStringEditable values supply their own display text, but only when a context is given.
		if (context != null && destinationType == typeof(string) && value is IStringEditable)
		{
			return (value as IStringEditable).ConvertToString();
		}
		return base.ConvertTo(context, culture, value, destinationType);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
		if (context != null && sourceType == typeof(string) && context.Instance is IItemsCollection)
		{
			ItemIndexAttribute itemIndexAttribute = context.PropertyDescriptor.Attributes[typeof(ItemIndexAttribute)] as ItemIndexAttribute;
			System.Collections.IList list = (context.Instance as IItemsCollection).GetList();
			// ItemIndexAttribute on the property descriptor picks which list element the edited
			// property stands for; its Index goes straight to the list indexer.
			if (itemIndexAttribute != null && list != null && list[itemIndexAttribute.Index] is IStringEditable)
			{
				return (list[itemIndexAttribute.Index] as IStringEditable).CanConvertFromString();
			}
		}
		return base.CanConvertFrom(context, sourceType);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
	{
		// Requires a non-null context whenever the value is a string, since context.Instance is
		// read before anything else.
		if (value is string && context.Instance is IItemsCollection)
		{
			ItemIndexAttribute itemIndexAttribute = context.PropertyDescriptor.Attributes[typeof(ItemIndexAttribute)] as ItemIndexAttribute;
			System.Collections.IList list = (context.Instance as IItemsCollection).GetList();
			// The string is parsed into the existing item in place, and that same item object is
			// returned, so the list element keeps its identity after the edit.
			if (itemIndexAttribute != null && list != null && list[itemIndexAttribute.Index] is IStringEditable)
			{
				(list[itemIndexAttribute.Index] as IStringEditable).ConvertFromString((string)value);
				(context.Instance as IItemsCollection).SomePropertyChanged();
				if (context.Instance is IItemsCollection)
				{
					(context.Instance as IItemsCollection).SomePropertyChanged();
				}
				return list[itemIndexAttribute.Index];
			}
		}
		return base.ConvertFrom(context, culture, value);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public ObjectInListTypeConverter()
	{
	}
}

public class PasswordConverter : TypeConverter
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
	{
		// String is reported as convertible regardless of context, matching the masking branch in
		// ConvertTo.
		if (destinationType == typeof(string))
		{
			return true;
		}
		return base.CanConvertTo(context, destinationType);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
	{
		if (destinationType == typeof(string))
		{
			// The cast needs a string value. Any non-empty password shows as exactly eight
			// asterisks whatever its length, while null or empty falls through to TypeConverter,
			// which yields an empty string.
			string password = (string)value;
			if (password != null && password.Length > 0)
			{
				return "********";
			}
		}
		return base.ConvertTo(context, culture, value, destinationType);
	}

    [MethodImpl(MethodImplOptions.NoInlining)]
    public PasswordConverter()
	{
	}
}
