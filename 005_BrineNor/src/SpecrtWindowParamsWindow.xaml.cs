/*
 * Modal dialog that edits an integer range: the constructor seeds FromValue and ToValue, the
 * window binds to itself, and OK or Cancel sets DialogResult so ShowDialog returns true or false.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Interaction logic for SpecrtWindowParamsWindow.xaml
    /// </summary>
    public partial class SpecrtWindowParamsWindow : Window
    {
        public SpecrtWindowParamsWindow(int fromValue, int toValue)
        {
            InitializeComponent();
            FromValue = fromValue;
            ToValue = toValue;
            // Binding to itself lets bindings with no explicit source read and write FromValue and
            // ToValue directly.
            this.DataContext = this;
        }

        public int FromValue { get; set; }
        public int ToValue { get; set; }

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
