using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor.Horiz
{
    /// <summary>
    /// How HorizAsmListControl shows the items: names only, or a row of all their values.
    /// </summary>
    public enum HorizAsmListViewStyle
    {
        List,
        Detailed
    }

    /// <summary>
    /// List of the Horiz assembly's items (AsmItems), top to bottom, in the assembly editor and the
    /// task window.
    /// </summary>
    public class HorizAsmListControl : UserControl
    {
        public static readonly DependencyProperty AsmItemsProperty = DependencyProperty.Register(nameof(AsmItems), typeof(IEnumerable), typeof(HorizAsmListControl),
            new PropertyMetadata(null, (d, e) => ((HorizAsmListControl)d).ShowItems()));

        public static readonly DependencyProperty ViewStyleProperty = DependencyProperty.Register(nameof(ViewStyle), typeof(HorizAsmListViewStyle), typeof(HorizAsmListControl),
            new PropertyMetadata(HorizAsmListViewStyle.List, (d, e) => ((HorizAsmListControl)d).ShowItems()));

        public IEnumerable AsmItems
        {
            get { return (IEnumerable)GetValue(AsmItemsProperty); }
            set { SetValue(AsmItemsProperty, value); }
        }

        public HorizAsmListViewStyle ViewStyle
        {
            get { return (HorizAsmListViewStyle)GetValue(ViewStyleProperty); }
            set { SetValue(ViewStyleProperty, value); }
        }

        public HorizAsmListControl()
        {
            ShowItems();
        }

        void ShowItems()
        {
            if (ViewStyle == HorizAsmListViewStyle.Detailed)
                Content = new DataGrid { IsReadOnly = true, AutoGenerateColumns = true, ItemsSource = AsmItems };
            else
                Content = new ListBox { DisplayMemberPath = "Name", ItemsSource = AsmItems };
        }
    }
}
