/*
 * A BasePlugin subclass that fills the event data when one particular special parameter is set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class MAK9D : BasePlugin
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OLD_OnStart(PluginParams prm)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OLD_OnParamSet(object sender, SpecPrmSetEventArgs e)
		{
			// The key comes from parsing the first SpecParams name as an integer, which throws
			// unless that name is numeric; any other attribute leaves e.Data untouched.
			if(e.SpecPrm.Attribute == int.Parse(SpecParams[0].Name))
				SpecHolder.Set((SpecParamType)e.SpecPrm.DataType, out e.Data, 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MAK9D()
		{
		}
	}
}
