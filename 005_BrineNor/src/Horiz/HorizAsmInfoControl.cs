using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor.Horiz
{
    /// <summary>
    /// Table of the assembly's items (AsmItems) in the assembly editor, one row an item.
    /// </summary>
    public class HorizAsmInfoControl : UserControl
    {
        public static readonly DependencyProperty AsmItemsProperty = DependencyProperty.Register(nameof(AsmItems), typeof(IEnumerable), typeof(HorizAsmInfoControl),
            new PropertyMetadata(null, (d, e) => ((HorizAsmInfoControl)d).ItemsGrid.ItemsSource = (IEnumerable)e.NewValue));

        readonly DataGrid ItemsGrid = new DataGrid { IsReadOnly = true, AutoGenerateColumns = true };

        public HorizAsmInfoControl()
        {
            Content = ItemsGrid;
        }

        public IEnumerable AsmItems
        {
            get { return (IEnumerable)GetValue(AsmItemsProperty); }
            set { SetValue(AsmItemsProperty, value); }
        }
    }
}
