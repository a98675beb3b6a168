using System;

namespace Brideno.Plugins
{
	/// <summary>
	/// Marks a plug-in class with its display name, description, version, year and revision.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class PluginAttribute : Attribute
	{
		public PluginAttribute(string name, string description, string version, int year, int revision)
		{
		}
	}
}
