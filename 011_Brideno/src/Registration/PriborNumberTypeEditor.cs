using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

using System.Windows.Forms;
using System.Windows.Forms.Design;

// class to implement browse button and selection dialog for a property of an object
// definition are attached to property

namespace Brideno.Registration
{
	/// <summary>
	/// Tims class implement a browse button with sleection dialog for a property of an object
	/// </summary>
	public class PriborNumberTypeEditor : UITypeEditor
	{
		/// <summary>
		/// The property grid calls this when the browse button is clicked and stores whatever it
		/// returns as the property's new value.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			return null;
		}
		
		/// <summary>
		/// Modal makes the property grid show a browse button beside the value, and a click on it
		/// calls EditValue.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal; //to make our UI interactive
		}
	}
}
