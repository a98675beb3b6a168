/*
 * AddData takes a z30z60 spectrum pair and performs no work.
 */
using Brideno.WinForms;
using static Brideno.Plugins.IgnBase;

namespace Brideno.Plugins
{
	public class OldIng36Format
	{
		public void AddData(z30z60 sp)
		{
		}
	}
}
