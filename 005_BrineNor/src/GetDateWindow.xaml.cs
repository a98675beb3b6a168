/*
 * Modal date prompt whose SelectedDate reads and writes the DatePicker directly, so a caller can
 * preset it before showing and read it after OK; null means no date.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для GetDateWindow.xaml
    /// </summary>
    public partial class GetDateWindow : Window
    {
        public GetDateWindow()
        {
            InitializeComponent();
        }

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and becomes the value ShowDialog
            // returns.
            DialogResult = true;
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        public DateTime? SelectedDate
        {
            get { return DatePicker.SelectedDate; }
            set { DatePicker.SelectedDate = value; }
        }
    }
}
