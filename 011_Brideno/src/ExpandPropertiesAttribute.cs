/*
 * Marker attribute with no members, so only its presence can carry meaning.
 */
using System;

namespace Brideno
{
	public class ExpandPropertiesAttribute : System.Attribute
	{
	}
}
