using Brideno.WinForms;

namespace Brideno.Plugins
{
	public class OldIng36Format
	{
		public void AddData(z30z60 sp)
		{
		}
	}
}
