/*
 * Modal property-grid editor that picks a file with an OpenFileDialog and stores the result
 * relative to the dialog's starting folder. The starting folder is Combiner.UserSettings unless a
 * FileSearсhAttribute on the edited property gives its own path and filter.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel.Design;

namespace Brideno
{
  public class SelectFileTypeEditor : System.Drawing.Design.UITypeEditor
  {

    public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
    {

      FileDialog fd = new OpenFileDialog();
      fd.InitialDirectory = Path.GetFullPath(Combiner.UserSettings);
      // A value that is not a string leaves the file name empty.
      fd.FileName = value as string;

      foreach (var att in context.PropertyDescriptor.Attributes)
        if (att is FileSearсhAttribute)
        {
          bool pnip = ((FileSearсhAttribute)att).PriborNameInPath;
          string FullPath =  Combiner.UserSettings + Combiner.UserPriborName;
          fd.Filter = ((FileSearсhAttribute)att).Ext;
          // With PriborNameInPath set, the attribute's Path is taken under the settings folder
          // plus the device name; otherwise Path is used as it stands. If several attributes
          // match, the last one wins.
          fd.InitialDirectory = pnip? FullPath + "\\" + ((FileSearсhAttribute)att).Path:((FileSearсhAttribute)att).Path;
        }

      // Acts as an if: the body returns on the first OK.
      while (fd.ShowDialog() == DialogResult.OK)
      {
        string dir_s = fd.InitialDirectory + "\\";
        // Strips the full starting folder: with "C:\cfg" and a chosen "C:\cfg\a.pcfg" it returns
        // "a.pcfg"; a file outside that folder keeps its full path.
        return fd.FileName.Replace(Path.GetFullPath(dir_s), "");
      }

      // Cancelling keeps the old value.
      return value;

    }


    /// <summary>
    /// Modal makes the grid show an ellipsis button that opens the dialog.
    /// </summary>
    public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.Modal;
    }

  }
}
