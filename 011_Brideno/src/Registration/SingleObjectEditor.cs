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
	/// Timss class implement a browse button with sleection dialog for a property of an object
	/// </summary>
	public class SingleObjectEditor : UITypeEditor
	{
		/// <summary>
		/// The property grid calls this when the browse button is clicked and stores the returned
		/// object as the property value.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			return null;
		}
		
		private bool ShowSelectionDialog(IWindowsFormsEditorService editorService, object instance)
		{
			return true;
		}

		/// <summary>
		/// Modal puts a browse button beside the value instead of a drop-down, so the property is
		/// edited through EditValue.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal; //to make our UI interactive
		}
	}
}
