/*
 * Lets a PropertyGrid edit a PalettIntervals value through AcousticPalletDialog. GetEditStyle asks
 * for a modal editor, and EditValue shows the dialog with the current intervals and takes its list
 * back only when the dialog ends with OK.
 */
using Brideno.Registration;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Registration3
{
    public class AcousticPalletTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context, a provider or the editor service, no dialog is shown and the
            // value passes through unchanged.
            if (context != null && provider != null)
            {
                IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (editorService != null)
                {
                    using (var f = new AcousticPalletDialog())
                    {
                        f.Intervals = value as PalettIntervals;
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            value = f.Intervals;
                        }
                    }
                }
            }

            // The base UITypeEditor returns the value given to it, here either the original or the
            // dialog's intervals.
            return base.EditValue(context, provider, value);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
    }
}
