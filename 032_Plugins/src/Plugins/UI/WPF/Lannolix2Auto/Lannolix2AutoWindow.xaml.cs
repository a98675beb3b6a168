/*
 * A WPF window in front of a Lannolix2AutoFormModel. It implements ILannolix2AutoForm by passing
 * config, status, table data and commands through to the model, and each button handler calls the
 * matching model method. The constructor links the model back to the window and subscribes to its
 * log event. It adds a PSUControllerControl for the AC supply and one for the DC supply when the
 * registrator's current configuration yields those controllers. The model becomes the DataContext
 * only after that. Window_Closing cancels any close not started through RealClose, so only that
 * method actually closes the window.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using Brideno.Plugins;
using Brideno;
using BrineNor;

namespace Plugins.UI.WPF.Lannolix2Auto
{
    public partial class Lannolix2AutoWindow : Window, ILannolix2AutoForm
    {
        /// <summary>
        /// Only RealClose sets this to true; while it is false, Window_Closing cancels the close.
        /// </summary>
        private bool _RealClose;

        public Lannolix2AutoFormModel Model { get; } = new Lannolix2AutoFormModel();

        public Lannolix2AutoWindow()
        {
            InitializeComponent();
            Model.MainWindow = this;

            Model.LogMessageAdded += Model_LogMessageAdded;

            // Adds the AC power supply control only when a controller is found for the current
            // config; a null result leaves AktorStackPanel without one.
            var controller = Brideno.Registrators.PSUController.GetPSUControllter_AC_200_300_400(Registrator.Current, Registrator.Current.CurrentConfig);
            if (controller != null) {
                PSUControllerControl ctrl = new PSUControllerControl(controller);
                AktorStackPanel.Children.Add(ctrl);
            }

            // The same variable is reused for the DC controller. Its control goes into
            // DCPOwerStackPanel under the same null check.
            controller = Brideno.Registrators.PSUController.GetPSUControllter_DC(Registrator.Current, Registrator.Current.CurrentConfig);
            if (controller != null) {
                PSUControllerControl ctrl = new PSUControllerControl(controller);
                DCPOwerStackPanel.Children.Add(ctrl);
            }


            // Assigned after the power supply panels are added; from this point the XAML bindings
            // resolve against the model.
            DataContext = Model;
        }

        /// <summary>
        /// Runs on each LogMessageAdded from the model. Scrolling to the end keeps the newest log
        /// entry in view.
        /// </summary>
        private void Model_LogMessageAdded(object sender, EventArgs e)
        {
            LogScrollViewer.ScrollToEnd();
        }

        public Lannolix2AutoConfig Config { get => Model.Config; set => Model.Config = value; }
        
        public string ConfigFile => Model.ConfigFile;

        public Lannolix2AutoStatus Lannolix2AutoStatus { get => Model.Lannolix2AutoStatus; set => Model.Lannolix2AutoStatus = value; }

        public int MTVersion { get => Model.MTVersion; set => Model.MTVersion = value; }

        public Lannolix2AutoTablesData Table => Model.Table;

        /// <summary>
        /// Uses IsLoaded, so this is true before the window is first shown as well as after it has
        /// been closed.
        /// </summary>
        public bool IsDisposed => !IsLoaded;

        public AsmAutoDetectEntry GetAsmEntry(Brideno.Plugins.Lannolix2Auto.OpenCloseParams prms)
        {
            return Model.GetAsmEntry(prms);
        }

        public void LoadConfig()
        {
            Model.LoadConfig();
        }

        /// <summary>
        /// The flag must be set before Close so that Window_Closing lets this close through.
        /// </summary>
        public void RealClose()
        {
            _RealClose = true;
            Close();
        }

        public void SetData(RegData rd)
        {
            Model.SetData(rd);
        }

        public void SetData(RegistredData data, RegData rd)
        {
            Model.SetData(data, rd);
        }

        public void StartReceiveTuning()
        {
            Model.StartReceiveTuning();
        }

        /// <summary>
        /// Cancels every close request made while _RealClose is false, such as the user closing the
        /// window, and the window stays open.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!_RealClose)
            {
                e.Cancel = true;
            }
        }

        private void GGK_OPEN_Button_Click(object sender, RoutedEventArgs e)
        {
            Model.GGKOpen_button_Click();
        }

        private void GGK_CLOSE_Button_Click(object sender, RoutedEventArgs e)
        {
            Model.GGKClose_button_Click();
        }

        private void PF_OPEN_Button_Click(object sender, RoutedEventArgs e)
        {
            Model.PFOPen_button_Click();
        }

        private void PF_CLOSE_Button_Click(object sender, RoutedEventArgs e)
        {
            Model.PFClose_button_Click();
        }

        private void MK_OPEN_Button_Click(object sender, RoutedEventArgs e)
        {
            Model.MKOpen_button_Click();
        }

        private void MK_CLOSE_Button_Click(object sender, RoutedEventArgs e)
        {
            Model.MKClose_button_Click();
        }

        private void GKLP_OPEN_Button_Click(object sender, RoutedEventArgs e)
        {
            Model.GGKLPOpen_button_Click();
        }

        private void GGKLP_CLOSE_Button_Click(object sender, RoutedEventArgs e)
        {
            Model.GGKLPClose_button_Click();
        }


        private void GGKLP_Mono_OPEN_Button_Click(object sender, RoutedEventArgs e)
        {
            Model.GGKLP_Mono_button_Click();
        }

        private void OpenAll_Button_Click(object sender, RoutedEventArgs e)
        {
            Model.OpenAll_button_Click();
        }

        private void CloseAll_Button_Click(object sender, RoutedEventArgs e)
        {
            Model.CloseAll_button_Click();
        }

        private void FullMode_Button_Click(object sender, RoutedEventArgs e)
        {
            Model.FullMode_button_Click();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Model.Cancel_button_Click();
        }

        private void SetSpeedButton_Click(object sender, RoutedEventArgs e)
        {
            Model.SetSpeed_button_Click();
        }

        private void TuneSpeedButton_Click(object sender, RoutedEventArgs e)
        {
            // Does the same work as the public StartReceiveTuning method.
            Model.StartReceiveTuning();
        }

        /// <summary>
        /// async void lets the handler await Config_button_Click. An exception from that task is
        /// rethrown on the UI thread's dispatcher rather than returned to a caller.
        /// </summary>
        private async void ParamsButton_Click(object sender, RoutedEventArgs e)
        {
            await Model.Config_button_Click();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ReadSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            Model.GetAsmSettings_button_Click();
        }
    }
}
