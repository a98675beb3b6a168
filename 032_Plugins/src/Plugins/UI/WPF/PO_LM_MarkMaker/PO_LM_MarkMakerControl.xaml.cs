/*
 * Side panel whose On and Off buttons call Start and End on a model. The model is supplied after
 * construction through SetModel, which also makes it the data context.
 */
using Brideno.Plugins;
using System.Windows;
using System.Windows.Controls;

namespace Plugins.UI.WPF.PO_LM_MarkMaker
{
    /// <summary>
    /// Логика взаимодействия для PO_LM_MarkMakerControl.xaml
    /// </summary>
    public partial class PO_LM_MarkMakerControl : UserControl, Brideno.Plugins.IPO_LM_MarkMakerControl
    {
        /// <summary>
        /// Null until SetModel is called, so both click handlers depend on SetModel having run
        /// first.
        /// </summary>
        private PO_LM_MarkMakerModel Model;

        public PO_LM_MarkMakerControl()
        {
            this.InitializeComponent();
        }

        public void SetModel(PO_LM_MarkMakerModel model)
        {
            this.DataContext = Model = model;
        }

        private void OnButton_Click(
            object sender,
            RoutedEventArgs e)
        {
            Model.Start();
        }

        private void Off_Button_Click(
            object sender,
            RoutedEventArgs e)
        {
            Model.End();
        }
    }
}
