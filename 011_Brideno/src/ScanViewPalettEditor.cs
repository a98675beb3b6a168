/*
 * Lets a property grid edit a ScanViewPalett in a modal dialog. GetEditStyle asks for the Modal
 * style, and EditValue opens ScanViewPalettEditorForm on a CloneXml copy, returning the edited
 * palette only when the dialog ends with OK.
 */
namespace Brideno
{
    using Brideno.Dialogs.Registration;
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    public class ScanViewPalettEditor : UITypeEditor
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context or provider, the base editor handles the value and hands it back
            // unchanged.
            if ((context == null) || (provider == null))
            {
                return base.EditValue(context, provider, value);
            }
            IWindowsFormsEditorService service = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
            // A missing editor service or a value of another type also falls back to the base
            // behaviour.
            if ((service == null) || !(value is ScanViewPalett))
            {
                return base.EditValue(context, provider, value);
            }
            // The form edits a clone, so Cancel leaves the original object untouched and the grid
            // receives a new instance only on OK.
            using (ScanViewPalettEditorForm form = new ScanViewPalettEditorForm(((ScanViewPalett) value).CloneXml<ScanViewPalett>()))
            {
                form.Text = context.PropertyDescriptor.DisplayName;
                if (service.ShowDialog(form) == DialogResult.OK)
                {
                    value = form.Palett;
                }
            }
            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context == null)
            {
                return base.GetEditStyle(context);
            }
            return UITypeEditorEditStyle.Modal;
        }
    }
}
