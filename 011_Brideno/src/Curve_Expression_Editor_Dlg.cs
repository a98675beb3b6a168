using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;



using System.Collections.Generic;


namespace Brideno {
    
	public class StringEditor : UITypeEditor {
        
        
		string caption;
		
		public string Caption
		{
			get
			{
				return caption;
			}
			set
			{
				caption=value;
			}
		}


		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			string str = value as string;
			var strConfig = new Dialogs.StringEditorDlg(str) { Text = Caption };
			if (strConfig.ShowDialog()== DialogResult.OK) {
				return strConfig.Value;
			}
			return value;
		}
		
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.Modal;
		}
	}
}
