/*
 * Dialog that binds to a caller-supplied list of PhisValueItem values, using DataContext = this,
 * and reports OK or Cancel through DialogResult.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor.Windows
{
   public partial class EnterClbValuesWindow : Window
   //--------------------------------------------------
   {
      public List<CalibrationProfileWindow.PhisValueItem> Values { get; }


      public EnterClbValuesWindow(List<CalibrationProfileWindow.PhisValueItem> values)
      {
         InitializeComponent();

         // The caller's list itself is stored, not a copy, so the caller can read it again after
         // the dialog closes.
         Values = values;

         DataContext = this;
      }


      private void OK_Button_Click(object sender, RoutedEventArgs e)
      {
         DialogResult = true;
      }


      private void Cancel_Button_Click(object sender, RoutedEventArgs e)
      {
         DialogResult = false;
      }
   }
}
