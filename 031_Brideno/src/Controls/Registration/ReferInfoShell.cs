/*
 * Property-grid helpers. ReferInfoShell exposes a ReferInfo as a single property with a localized
 * display name, edited by ReferInfoTypeEditor. SelectReferListTypeEditor lets a string-array
 * property be picked, through a modal selection dialog, from the entry names found under
 * RegPaths.ReferPath.
 */
using System;
using System.Linq;
using System.Drawing.Design;
using System.ComponentModel;
using Brideno.Registration;
using Brideno.Registration.Refer;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace Brideno.Controls.Registration
{
    public class ReferInfoShell
    {
        public ReferInfoShell()
        {
        }

        public ReferInfoShell(ReferInfo info)
        {
            Info = info;
        }

        [GDisplayName("Research info", "Данные по исследованию", "Tədqiqat məlumatları "), Editor(typeof(ReferInfoTypeEditor), typeof(UITypeEditor))]
        public ReferInfo Info{get;set;}
    }

    public class SelectReferListTypeEditor: UITypeEditor
    {
        /// <summary>
        /// The returned value replaces the property. It is the original array unless the user
        /// confirms the dialog. It also stays unchanged when the context, provider or editor
        /// service is missing, or when the value is not a string array.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null && value != null)
            {
                string pth = RegPaths.ReferPath;
                IWindowsFormsEditorService svc;
                svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                string[] items = ReferEntry.GetEntries(RegPaths.ReferPath).Keys.ToArray();
                string[] typeselected = value as string[];
                if (svc != null && typeselected != null)
                {
                    ItemsSelectionDlg dlg = new ItemsSelectionDlg(items.ToList(), false);
                    // Pre-checks the current entries so the dialog opens showing the existing
                    // choice.
                    dlg.SetSelected(typeselected.ToList());
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        value = dlg.SelectedItems.Select(i => i.ToString()).ToArray(); ;
                    }
                }
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                // Modal makes the property grid show an ellipsis button that calls EditValue.
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
    }
}
