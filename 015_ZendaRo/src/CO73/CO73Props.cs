/*
 * Type converters that turn values into text and parse that text back. Enum values are shown by
 * their Description text. ushort values are shown either with a unit suffix or as four hex digits.
 * Each ConvertFrom undoes its ConvertTo, so displayed text parses back to the same value.
 */
using System;

using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using Spectr.Model;
using Brideno;
using Spectr.CO73.Controls;
using ZedGraph;
using Spectr.Base;
using System.Drawing.Design;

namespace ZendaRo.CO73
{
	class MyEnumConverter : EnumConverter
	{
		/// <summary>
		/// Kept because reading the fields' DescriptionAttribute needs the concrete enum type in
		/// both directions.
		/// </summary>
		private Type _enumType;
		public MyEnumConverter(Type type) : base( type )
		{
			_enumType = type;
		}

		public override Boolean CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			return destType == typeof( String );
		}

		public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destType)
		{
			// The member's field is found by name to read its DescriptionAttribute; members
			// without one fall back to the plain name.
			System.Reflection.FieldInfo fi = _enumType.GetField( Enum.GetName( _enumType, value ) );
			DescriptionAttribute dna = (DescriptionAttribute)Attribute.GetCustomAttribute( fi, typeof( DescriptionAttribute ) );

			if( dna != null )
				return dna.Description;
			return value.ToString();
		}

		public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type srcType)
		{
			return srcType == typeof( String );
		}

		public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			// Every field is scanned for a Description equal to the text. If none matches, the
			// text is parsed as a member name, and Enum.Parse throws when it is neither.
			foreach( System.Reflection.FieldInfo fi in _enumType.GetFields() )
			{
				DescriptionAttribute dna =
				(DescriptionAttribute)Attribute.GetCustomAttribute( fi, typeof( DescriptionAttribute ) );

				if( ( dna != null ) && ( (string)value == dna.Description ) )
					return Enum.Parse( _enumType, fi.Name );
			}
			return Enum.Parse( _enumType, (string)value );
		}
	}

	class UsConverter : UInt16Converter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			// Example: 250 is shown as "250 мкс".
			return ( (ushort)value ).ToString() + " мкс";
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string s = (string)value;
			// Taking the first space-separated token drops the unit, so "250 мкс" and "250" both
			// parse to 250. Empty text has no token and throws.
			string[] ss = s.Split( new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
			return ushort.Parse( ss[0] );
		}
	}

	class Hex16Converter : UInt16Converter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			// Four upper-case hex digits, e.g. 255 becomes 00FF.
			return ( (ushort)value ).ToString( "X4" );
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// The text must be bare hex digits, so "00FF" gives 255; a 0x prefix is rejected.
			return ushort.Parse( ( (string)value ), System.Globalization.NumberStyles.AllowHexSpecifier );
		}
	}
}
