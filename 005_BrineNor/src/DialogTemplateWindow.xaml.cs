/*
 * Hosts any UI element in a generic dialog: the second constructor adds it to MainGrid, and the OK
 * and Cancel handlers set DialogResult to true or false, which closes a window opened with
 * ShowDialog.
 */
using RalnoRia;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для DialogTemplateWindow.xaml
    /// </summary>
    public partial class DialogTemplateWindow : Window
    {
        public DialogTemplateWindow()
        {
            InitializeComponent();
        }

        public DialogTemplateWindow(UIElement control)
        {
            InitializeComponent();

            MainGrid.Children.Add(control);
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
