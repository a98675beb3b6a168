using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;



using System.Collections.Generic;


namespace Brideno {
#if REPEATS
	public class CurveExpressionEditor : UITypeEditor {
        
        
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
			// Splits on the double-quote character (listing it three times changes nothing), and
			// empty pieces are dropped, so "\"x\"\"y\"" gives ["x","y"].
			List<String> transactions = new List<String>((value as String).Split(new char[] { '\"', '\"', '\"' }, StringSplitOptions.RemoveEmptyEntries));
			curve_expressions transaction_config = new curve_expressions(transactions);
            // add curves
			transaction_config.curveNames.CheckBoxItems.Clear();
			transaction_config.curveNames.FormattingEnabled = true;
			transaction_config.curveNames.Location = new System.Drawing.Point(0, 13);
			transaction_config.curveNames.Name = "curveNames";
			transaction_config.curveNames.Size = new System.Drawing.Size(269, 273);
			transaction_config.curveNames.TabIndex = 0;
            foreach( var curve in BridenoAPP._curveManager.Curves) {
				// Every curve is added by its RecipeName_1 text and starts unchecked.
				transaction_config.curveNames.CheckBoxItems.Add(new GarteDex.CheckBoxItem( ((GarteDex.CurveConfig)(curve)).RecipeName_1.ToString(),false));
			}
			if (transaction_config.ShowDialog() == DialogResult.OK)  {
				return transaction_config.txtFormula.Text;
			}
			// On cancel the original value is returned, so the property stays unchanged.
			return value;
		}
		
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.Modal;
		}
	}

#endif
    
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
#if REPEATS
	
    
	public class ReleTypeConverter : Int32Converter {


        
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
			if (destinationType == typeof(string)) {
				// The array index is the relay action number, so 0 shows "No Action" and 3 shows
				// "Nutrisyringe 3".
				string[] responses = new[] { "No Action","Nutrisyringe 1","Nutrisyringe 2","Nutrisyringe 3","Nutrisyringe 4" };
				return responses[(int)(value)];
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
			string[] responses = new[] { "No Action","Nutrisyringe 1","Nutrisyringe 2","Nutrisyringe 3","Nutrisyringe 4" };
			for (short i = 0; i <= responses.Length - 1; i++) {
				if (System.Convert.ToString(value) == responses[i]) {
					// Returns the index as a short, not an int.
					return i;
				}
			}
			// Text that matches no label falls back to Int32Converter parsing, so a plain number
			// such as "2" still converts.
			return base.ConvertFrom(context, culture, value);
		}
	}
#endif
}
