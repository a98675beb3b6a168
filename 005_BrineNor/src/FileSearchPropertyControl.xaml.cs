/*
 * Serves as a property-grid editor built on an editable combo box whose choices are file names
 * from a folder under the application path. SetSearchItems lists the matching files on a worker
 * thread and then assigns them as the combo box items. The edited value goes in and out only
 * through the combo box text. Each text change raises PropertyGridValueChanged, with arguments
 * that carry no data.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.Primitives;
using winFrm = System.Windows.Forms;

namespace BrineNor
{
  /// <summary>
  /// Interaction logic for FileSearchPropertyControl.xaml
  /// </summary>
  public partial class FileSearchPropertyControl : UserControl, IPropertyGridEditorControl
  {
    public event System.EventHandler<PropertyGridEditorPropertyCahngedEventArgs> PropertyGridValueChanged;
    public FileSearchPropertyControl()
    {
      InitializeComponent();
    }
    public async System.Threading.Tasks.Task SetSearchItems(string path,string ext,bool showExt)
    {
      // The folder is resolved relative to RegPaths.App, unless path is already rooted; in that
      // case Path.Combine returns path unchanged.
      path = System.IO.Path.Combine(Brideno.RegPaths.App, path);
      List<string> names = new List<string>();
       // The list is read only after the await completes, so the worker and the UI never touch it
       // at the same time.
       await Task.Run(() => {
        if (Directory.Exists(path))
        {
          // The pattern is "*" plus ext, so ".xml" becomes "*.xml". A missing folder leaves the
          // combo box with an empty list.
          foreach (var item in Directory.GetFiles(path, $"*{ext}"))
          {
            var name = showExt ? Path.GetFileName(item) : Path.GetFileNameWithoutExtension(item);
            names.Add(name);
          }
        }
      });
      ComboBox.ItemsSource = names;
    }

    public void SetPropertyGridValue(object value)
    {
      if (value is string)
      {
        // Any value that is not a string is ignored, and the current text stays.
        ComboBox.Text = (string)value;  
      }
    }
    public string GetPropertyGridValue()
    {
      return ComboBox.Text;
    }

    private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
    }

    private void ComboBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      // Text set through SetPropertyGridValue also lands here and raises the event.
      PropertyGridValueChanged?.Invoke(this, new PropertyGridEditorPropertyCahngedEventArgs() { });
    }
  }
}
