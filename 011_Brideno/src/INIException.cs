/*
 * Exception type that adds no members to the base Exception.
 */
using System;

namespace Brideno
{
	public class INIException : Exception
	{
	}
}
