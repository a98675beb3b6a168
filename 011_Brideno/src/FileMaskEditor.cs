using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Brideno
{
    /// <summary>
    /// Modal editor of a file name mask (Reg3Config.FileNameMask, KipFileNameMask): the mask is
    /// edited as text; only OK replaces the value.
    /// </summary>
    public class FileMaskEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
                return UITypeEditorEditStyle.Modal;
            return base.GetEditStyle(context);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (Form dlg = new Form())
            {
                TextBox tb = new TextBox { Dock = DockStyle.Top, Text = value as string ?? "" };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                dlg.Text = context?.PropertyDescriptor?.DisplayName ?? "";
                dlg.ClientSize = new System.Drawing.Size(400, tb.Height + ok.Height);
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.Controls.Add(tb);
                dlg.Controls.Add(ok);
                dlg.AcceptButton = ok;
                if (dlg.ShowDialog() == DialogResult.OK)
                    value = tb.Text;
            }
            return value;
        }
    }
}
