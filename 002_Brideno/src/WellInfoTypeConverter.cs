using System;
using System.ComponentModel;
using System.Globalization;
using Brideno.Registration;

namespace Brideno {
	public class WellInfoTypeConverter:PropertySorter {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			return (sourceType == typeof(string));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			// The well already on the interval is renamed in place rather than replaced, and
			// context must not be null.
			if (value is string && context.Instance is IntervalInfo) {
				WellInfo w = (context.Instance as IntervalInfo).Well;
				w.Well = (string)value;
				return w;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
