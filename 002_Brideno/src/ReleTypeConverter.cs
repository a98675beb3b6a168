/*
 * Type converters and a marker attribute that shape how values appear and are edited in a property
 * grid. A release level is shown with dot separators and read back as hexadecimal. A string array
 * collapses to its first entry, and a long string is pushed right behind a run of dots. Every
 * other value and target type goes to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Brideno {
	//Freigabestufe
	public class ReleTypeConverter:Int32Converter {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			// Only an Int32 headed for a string is handled here; every other pair goes to
			// Int32Converter.
			if (destinationType == typeof(string)) {
				if (value is Int32) {
					Int32 rele = (Int32)value;
					String s = String.Format("", rele);
					// Dots go in at positions 6, 4 and 2, working from right to left so each
					// insertion leaves the positions still to come unmoved.
					int cpos = 6;
					while (cpos > 0) {
						s = s.Insert(cpos, ".");
						cpos -= 2;
					}
					return s;
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		/// <summary>
		/// Drops every dot and parses the rest as hexadecimal, so "01.02" becomes "0102" and then
		/// 258.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if (value is string) {
				string s = value as string;
				s = s.Replace(".", "");
				Int32 ioff = 0;
				PropertyDescriptor pd = context?.PropertyDescriptor;
				// The property's current value is the fallback, so text that fails to parse leaves
				// it unchanged; without a context and instance the fallback is 0.
				if (pd != null && context.Instance != null) ioff = (Int32)context.PropertyDescriptor.GetValue(context.Instance);
				try {
					ioff = Convert.ToInt32("" + s, 16);
				} catch { }
				return ioff;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
	//array converter zum dynamischen erstellen von arrays und auslesen der subitems
	public class StringArrayConverter:ArrayConverter {
		/// <summary>
		/// Shows only the first entry, with a trailing ", " when more follow: {"a","b","c"} gives
		/// "a, ", and an empty array gives an empty string.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			String o = "";
			if (destinationType == typeof(string)) {
				if (value is string[]) {
					String[] sa = (String[])value;
					if (sa.Length == 0) {
						return "";
					} else {
						o += sa[0];
						if (sa.Length > 1) {
							o += ", ";
						}
						return o;
					}
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	//freier typeconverter, damit normale texteingaben geht
	public class LimitStringTypeConverter:StringConverter {
		/// <summary>
		/// Passes input straight to StringConverter, so typed text is kept as it is.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			return base.ConvertFrom(context, culture, value);
		}
	}
	//type converter für große string auf der produkt info page
	public class LargeStringTypeConverter:StringConverter {
		/// <summary>
		/// Prefixes the value's text with 128 dots and a tab; a null value goes to the base
		/// converter instead.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			string s = "";
			int n = 0;
			while (n < 128) {
				s += ".";
				n++;
			}
			if (destinationType == typeof(string)) {
				if (value != null) {
					return "" + s + "\t" + value.ToString();
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	//neues Attribut zur Anzeige von Editor zum Editieren von RTF in der Produktinfo
	public class RtfEditorAttribute:Attribute {
	}
}
