/*
 * A modal dialog that edits a depth range along with an optional step value, whether the step is
 * shown, and the caller's choice of OK or Cancel.
 */
using Brideno;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для DepthDiapasonWindow.xaml
    /// </summary>
    public partial class DepthDiapasonWindow : Window
    {
        public DepthDiapasonWindow(Brideno.Registration.DepthDiapason diapason, decimal step = 0.1m, bool showStep = true)
        {
            InitializeComponent();

            // These auto-properties raise no change notification, so they are set before
            // DataContext is assigned, when the XAML bindings first read them.
            Diapason = diapason;
            Step = step;
            ShowStep = showStep;

            this.DataContext = this;
        }

        public Brideno.Registration.DepthDiapason Diapason { get; set; }
        public decimal Step { get; set; }

        public bool ShowStep { get; set; }

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog, and ShowDialog returns this value to the
            // caller.
            DialogResult = true;
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
