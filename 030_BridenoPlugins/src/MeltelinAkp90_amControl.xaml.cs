/*
 * A WPF user control that binds its view to its own model and passes mode button clicks on to that
 * model's RaiseModeChanged.
 */
using System.Windows.Controls;

namespace Brideno.Plugins
{
    /// <summary>
    /// Interaction logic for Meltelin_AKP90SHUControl.xaml
    /// </summary>
    public partial class Meltelin_AKP90SHUControl : UserControl, IMeltelin_AKP90SHUControl
    {
        public Meltelin_AKP90SHUControlModel Model { get; } = new Meltelin_AKP90SHUControlModel();

        public Meltelin_AKP90SHUControl()
        {
            InitializeComponent();
            // XAML bindings resolve against this Model, which has no setter and is created with
            // the control.
            DataContext = Model;
        }

        private void SetModeButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Model.RaiseModeChanged();
        }
    }
}
