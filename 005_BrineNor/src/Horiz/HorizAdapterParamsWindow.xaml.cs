/*
 * Modal dialog that exposes the adapter it is given as HorizAdapter for the XAML bindings. OK and
 * Cancel set DialogResult, which closes the window and becomes the value that callers test from
 * ShowDialogGetOwner.
 */
using RalnoRia;
using Brideno.Registrators.Horiz;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor.Horiz
{
    /// <summary>
    /// Логика взаимодействия для HorizAdapterParamsWindow.xaml
    /// </summary>
    public partial class HorizAdapterParamsWindow : Window
    {
        public HorizAdapter HorizAdapter { get; set; }

        public HorizAdapterParamsWindow(HorizAdapter a)
        {
            InitializeComponent();
            HorizAdapter = a;
            DataContext = this;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
