/*
 * Converts an array-valued property for display, showing an empty string instead of the array
 * summary while leaving every other destination type to ArrayConverter.
 */
namespace Brideno.Controls.Registration
{
	using Brideno.Registration;
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;

	public class SelectReferListTypeConverter : ArrayConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType != typeof(string))
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
			// An empty string is returned for any value, including null.
			return "";
		}
	}
}
