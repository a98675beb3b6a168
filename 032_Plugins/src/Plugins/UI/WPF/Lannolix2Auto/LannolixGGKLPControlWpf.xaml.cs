/*
 * A GGKLP gain panel. The constructor creates and binds its model, SetLastData passes the latest
 * registered data into it, and the SetGain button asks the model to send its state.
 */
using Brideno;
using Brideno.Plugins;
using Brideno.Plugins.Lannolix2Auto;
using System.Windows.Controls;

namespace Plugins.UI.WPF.Lannolix2Auto
{
    public partial class LannolixGGKLPControlWpf : UserControl, ILannolixGGKLPControl
    {
        /// <summary>
        /// Assigning a new Model through this setter does not update DataContext, which still
        /// refers to the instance made in the constructor.
        /// </summary>
        public LannolixGGKLPControlModel Model { get; set; }
        public LannolixGGKLPControlWpf()
        {
            InitializeComponent();
            Model = new LannolixGGKLPControlModel();
            DataContext = Model;
        }

        public void SetLastData(RegistredData lastData)
        {
            Model.SetLastData(lastData);
        }

        private void SetGainButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Model.SendState();
        }
    }
}
