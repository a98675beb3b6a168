/*
 * Property-grid editor that loads a .clb file into a CurveClbFile. GetEditStyle reports Modal, and
 * EditValue shows a file dialog, then fills the passed object in place and returns that same
 * object.
 */
using System;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Registration
{
    [Serializable]
    public class CurveClbFileTypeEditor : UITypeEditor
    {
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Curve calibration files (*.clb)|*.clb";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                CurveClbFile t = null;
                try
                {
                    // A value that is not a CurveClbFile is returned unchanged, and so is any
                    // value when the dialog is cancelled.
                    t = value as CurveClbFile;
                    if (t != null)
                    {
                        t.Name = Path.GetFileName(ofd.FileName);
                        t.Data = File.ReadAllBytes(ofd.FileName);
                    }
                }
                catch
                {
                    // Name is set before the read, so a failed read leaves the new file name with
                    // an empty byte array.
                    if (t != null)
                    {
                        t.Data = new byte[0];
                    }
                }
            }
            return value;
        }
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
