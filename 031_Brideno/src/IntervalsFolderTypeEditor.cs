/*
 * Lets a property grid choose a folder through a modal folder dialog and stores the choice as the
 * part of its path after RegPaths.IntervalsPath. The stored value is joined to that root to
 * preselect the current folder, and the chosen path is cut back to a suffix on the way out.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.IO;

namespace Brideno
{
    public class IntervalsFolderTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
                return UITypeEditorEditStyle.Modal;
            return base.GetEditStyle(context);
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (FolderBrowserDialog fo = new FolderBrowserDialog())
            {
                fo.RootFolder = Environment.SpecialFolder.Personal;
                // The stored suffix is appended with no separator added; if that folder is
                // missing, the dialog opens at the root itself.
                string dd = RegPaths.IntervalsPath + (string)value;
                if (Directory.Exists(dd))
                    fo.SelectedPath = dd;
                else fo.SelectedPath = RegPaths.IntervalsPath;

                string path = "";
                // If the dialog is cancelled, the stored value is returned as it was.
                if (fo.ShowDialog() == DialogResult.OK)
                {
                    path = fo.SelectedPath;
                }
                else return value;
                //получаем короткий путь
                if (path.StartsWith(RegPaths.IntervalsPath, StringComparison.InvariantCultureIgnoreCase))
                    value = path.Substring(RegPaths.IntervalsPath.Length, path.Length - RegPaths.IntervalsPath.Length);
                else value = "";
            }
            // The prefix test ignores case, so root "D:\I" and choice "d:\i\x" give "\x"; a folder
            // outside the root gives an empty string.
            return value;
        }
    }
}
