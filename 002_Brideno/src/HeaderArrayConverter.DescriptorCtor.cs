using System;

namespace Brideno
{
	public partial class HeaderArrayConverter
	{
		protected partial class HeaderPropertyDescriptor
		{
			/// <summary>
			/// A read-only grid row named name that shows value.
			/// </summary>
			public HeaderPropertyDescriptor(string name, string value)
				: base(typeof(Array), name, typeof(string))
			{
				_value = value;
			}
		}
	}
}
