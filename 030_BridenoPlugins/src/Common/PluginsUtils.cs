/*
 * Converts a UI object into a WinForms control: WinForms controls pass through unchanged, WPF
 * controls get wrapped in an auto-sizing ElementHost, and anything else yields null.
 */
using System.Windows.Controls;
using Control = System.Windows.Controls.Control;

namespace Brideno.Plugins.Common
{
	public static class PluginsUtils
	{

		public static System.Windows.Forms.Control MakeWinformsControl(this object control)
		{
			if (control is System.Windows.Forms.Control c)
				return c;
			if (control is Control wpf)
				return new System.Windows.Forms.Integration.ElementHost()
				{
					AutoSize = true,
					Child = wpf
				};
			return null;
		}




	}
}
