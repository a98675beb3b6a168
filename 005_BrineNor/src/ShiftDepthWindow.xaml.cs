/*
 * A dialog that asks for a shift distance and a direction, and gives them back as a single signed
 * value.
 */
using Brideno;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для ShiftDepthWindow.xaml
    /// </summary>
    public partial class ShiftDepthWindow : Window
    {
        public ShiftDepthWindow()
        {
            InitializeComponent();

            this.DataContext = this;
        }

        public decimal Depth { get; set; } 

        public decimal SelectedShift
        {
            get
            {
                // An upward shift becomes negative. For example, Depth 2.5 with Up checked gives
                // -2.5, and an Up check state of false or null gives +2.5.
                return Depth * (UpRadioButton.IsChecked == true ? -1 : 1);
            }
        }

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is moved once the window has loaded, so the user can start typing the value
            // right away.
            DepthDecimalUpDown.Focus();
        }
    }
}
