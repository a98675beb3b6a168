using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;

namespace Brideno
{
    /// <summary>
    /// Modal editor of a folder setting (Reg3Config, UpdateServerConfig): picks a folder and stores
    /// its full path; cancel keeps the old value.
    /// </summary>
    public class FolderTypeEditor : UITypeEditor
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
                string path = value as string;
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                    fo.SelectedPath = path;
                if (fo.ShowDialog() == DialogResult.OK)
                    value = fo.SelectedPath;
            }
            return value;
        }
    }
}
