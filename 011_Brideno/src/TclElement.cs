/*
 * Builds a one-level tree node: a name plus one child per item that ParseVaribles yields from the
 * second argument. Each child is built with an empty string, and Value returns the same string as
 * Name.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Brideno
{
	public partial class TclElement
	{
		public string _Name;

		public List<TclElement> _SubElements;

		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _Name;
			}
		}

		public List<TclElement> SubElements
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _SubElements;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TclElement(string name, string subelements)
		{
			_Name = name;
			_SubElements = new List<TclElement>();
			foreach (string item in ParseVaribles(subelements))
			{
				_SubElements.Add(new TclElement(item, string.Empty));
			}
		}

		public string Value
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _Name;
			}
		}
	}
}
