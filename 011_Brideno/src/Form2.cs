using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Brideno
{
    public class PasswordEditor :  System.Drawing.Design.UITypeEditor
    {
		// Displays a UI for editing the property value
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			var res = (string)value;
			string password = (string)"BLA";

			var fGetStr = new Registration.GetStringDlg();
			fGetStr.Text = password;
			fGetStr.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			// Only OK replaces the value. Any other result returns the value unchanged.
			if (fGetStr.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				res = fGetStr.Selected;

			}

			return res;
		}

		// Indicates whether the UITypeEditor provides a form-based (modal) dialog, drop down dialog, or no UI outside of the properties window.
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal makes the property grid show a button that calls EditValue.
			return System.Drawing.Design.UITypeEditorEditStyle.Modal;
		}


	}
}
