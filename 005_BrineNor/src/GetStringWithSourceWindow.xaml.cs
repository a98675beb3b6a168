/*
 * A modal dialog that offers a list of suggested strings in an editable combo box, so the user can
 * pick one or type freely.
 */
using Brideno;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для GetStringWithSourceWindow.xaml
    /// </summary>
    public partial class GetStringWithSourceWindow : Window
    {
        public GetStringWithSourceWindow(string text, List<string> items)
        {
            InitializeComponent();

            NewStringComboBox.ItemsSource = items;
            // Text is set after ItemsSource, so the starting text is in place once the list is
            // loaded.
            NewStringComboBox.Text = text;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        public string SelectedString
        {
            get
            {
                // The box is editable, so the result is whatever text is in it, which need not be
                // one of the items.
                return NewStringComboBox.Text;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Shows a GetStringWindow with the given title and owner, and returns its SelectedString
        /// only when the dialog returns true.
        /// </summary>
        public static string GetString(string title, Window owner)
        {
            GetStringWindow win = new GetStringWindow()
            {
                Title = title,
                Owner = owner,
            };

            // ShowDialog returns a nullable bool, and GetValueOrDefault treats both null and false
            // as cancelled, so both lead to returning null.
            if (win.ShowDialog().GetValueOrDefault())
            {
                return win.SelectedString;
            }

            return null;
        }
    }
}
