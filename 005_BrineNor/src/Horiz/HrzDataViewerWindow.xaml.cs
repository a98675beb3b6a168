/*
 * Shows the data of an hrz file in a window whose title is extended with the planshet name and
 * file name. A model built around mainPanel is the DataContext, and fileMode controls whether the
 * main panel is visible. Moving the slider refreshes the labels on every value change, but data is
 * reloaded only when the mouse is released.
 */
using Brideno;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrineNor.Horiz
{
    /// <summary>
    /// Interaction logic for HrzDataViewerWindow.xaml
    /// </summary>
    public partial class HrzDataViewerWindow : Window
    {
        HrzDataViewerWindowModel Model;
        public HrzDataViewerWindow(HrzFileInfo info, bool fileMode)
        {
            InitializeComponent();

            Title += "  [" + info.Planshet.Name + "]   (" + info.FileName + ")";

            Model = new HrzDataViewerWindowModel(info, fileMode, mainPanel);
            mainPanel.MainPanelVisible = fileMode;
            DataContext = Model;
        }

        /// <summary>
        /// The wait cursor and the disabled slider are both restored in finally, even if UpdateData
        /// throws.
        /// </summary>
        private void NavSlider_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var sOld = this.Cursor;
            this.Cursor = Cursors.Wait;
            NavSlider.IsEnabled = false;

            try
            {
                Model.UpdateData();
            }
            finally
            {
                this.Cursor = sOld;
                NavSlider.IsEnabled = true;
            }
        }
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // When not in file mode, the window is disabled for 2000 ms after loading before it
            // accepts input.
            if (!Model.FileMode)
            {
                this.IsEnabled = false;
                await Task.Delay(2000);
                this.IsEnabled = true;
            }
        }

        private void NavSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Model.UpdateLabels();
        }
    }
}
