/*
 * A small modal prompt for a single line of text. The text box gets focus at construction, and the
 * static GetString shows the window with a given title and owner. It returns the typed text on OK,
 * or null when the window is closed any other way.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для GetStringWindow.xaml
    /// </summary>
    public partial class GetStringWindow : Window
    {
        public GetStringWindow()
        {
            InitializeComponent();

            NewStringTextBox.Focus();
        }

        public GetStringWindow(string str)
        {
            InitializeComponent();

            NewStringTextBox.Text = str;
            NewStringTextBox.Focus();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        public string SelectedString { get { return NewStringTextBox.Text; } }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        public static string GetString(string title, Window owner)
        {
            var window = new GetStringWindow()
            {
                Title = title,
                Owner = owner
            };
            if (window.ShowDialog() == true)
            {
                return window.SelectedString;
            }
            // Null, unlike an empty string, tells the caller the prompt was cancelled.
            return null;
        }
    }
}
