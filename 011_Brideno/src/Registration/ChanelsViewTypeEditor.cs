/*
 * Property-grid editor that asks for a modal editing style, while EditValue returns null as the
 * new value.
 */
using System;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;
using System.ComponentModel;

namespace Brideno.Registration
{
    public class ChanelsViewTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return null;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the property grid show an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }
    }
}
