/*
 * Shows one wave control for each acoustic channel of the planshet whose Road is not zero, and
 * passes data, drawing and analysis work to an AcousticWindowModel. The constructor stores the
 * planshet and plugins in the model, and then Init builds the grid rows, the matching checkable
 * menu items and the hosted gain, device and plugin controls. Each menu item holds its grid row
 * index in Tag, so checking it shows or collapses that row and records the choice on the Acoustic
 * with the same name. Closing the window only hides it unless RealClose was called first. The
 * power-supply buttons block further voltage changes while an asynchronous SetUI call runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Brideno;
using Brideno.Registration;
using Brideno.Registrators;

namespace BrineNor
{
    /// <summary>
    /// Interaction logic for AcousticWindow.xaml
    /// </summary>
    public partial class AcousticWindow : System.Windows.Window, INotifyPropertyChanged, IAcousticViewWindow
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<RegCmdEventArgs> RegCommandSent;
        public event EventHandler<EventArgs> NeedSavePlanshet;

        /// <summary>
        /// Holds the planshet, the power supply, the per-channel controls and the analysis state,
        /// and the public data and drawing methods below forward to it.
        /// </summary>
        AcousticWindowModel _Model = new AcousticWindowModel();
        public AcousticWindowModel Model => _Model;

        /// <summary>
        /// CallerMemberName fills in the name of the calling property when no name is passed.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public AcousticWindow(Planshet planshet, IRegPlugin[] plugins)
        {
            InitializeComponent();
            OpenWindowsHelper.LimitWindowHeight(this);
            Model.Planshet = planshet;
            Model.Plugins = plugins;

            // Init reads Planshet and Plugins from the model, so both must be set before it runs.
            Init();

            // XAML bindings then resolve against this window's public members, such as Model.
            this.DataContext = this;
        }

        bool _RealClose = false;
        public void RealClose()
        {
            // The flag must be set before Close, otherwise Window_Closing cancels the close and
            // only hides the window.
            _RealClose = true;
            Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // An ordinary close is cancelled and the window is hidden, so it can be shown again
            // with its controls and state intact.
            if (!_RealClose)
            {
                this.Hide();
                e.Cancel = true;
            }
        }
        private Planshet Planshet { get { return Model.Planshet; } }
        private PSUController PSU { get { return Model.PSU; } }

       
        private int MaxAcValue { get { return Model.MaxAcValue; } }
    
        private void SetAcVisibility(string name, int row, bool isVisible)
        {
            // A hidden row is collapsed to zero height rather than removed, so the row indices
            // stored in the Tags stay valid.
            MainGrid.RowDefinitions[row].Height = isVisible ? new GridLength(1, GridUnitType.Star) : new GridLength(0, GridUnitType.Pixel);
            // The channel is matched by the menu header text, and only the first match is updated;
            // if no name matches, only the grid row changes.
            Acoustic ac = Planshet.Acoustics .FirstOrDefault(a => a.Name == name);
            if (ac != null)
            {
                ac.VisibleOnAcousticWindow = isVisible;
            }
        }

        void Menu_Unchecked(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu != null)
            {
                object tag = menu.Tag;
                // Only channel items carry an int row in Tag, so other menu entries are ignored.
                if (tag is int)
                {
                    var row = (int)tag;
                    SetAcVisibility(menu.Header.ToString(), row, false);
                }
            }

        }

        void Menu_Checked(object sender, RoutedEventArgs e)
        {
            var menu = sender as MenuItem;
            if (menu != null)
            {
                object tag = menu.Tag;
                if (tag is int)
                {
                    var row = (int)tag;
                    SetAcVisibility(menu.Header.ToString(), row, true);
                }
            }
        }

        private void ShowAllWavesClick(object sender, RoutedEventArgs e)
        {
            // Setting IsChecked raises Checked or Unchecked, and those handlers change the rows;
            // items already in the target state raise nothing.
            foreach (var mi in WavesViewMenu.Items.OfType<MenuItem>())
            {
                if (mi.Tag is int)
                {
                    mi.IsChecked = true;
                }
            }
        }

        private void HideAllWavesClick(object sender, RoutedEventArgs e)
        {
            foreach (var mi in WavesViewMenu.Items.OfType<MenuItem>())
            {
                if (mi.Tag is int)
                {
                    mi.IsChecked = false;
                }
            }
        }

        public void OnRawDataReceived(object sender, RawDataReceivedEventArgs e)
        {
            Model.OnRawDataReceived(e);
        }

        public void ReCalcData(OneStepRecord r)
        {
            Model.ReCalcData(r);
        }

        public void SaveSelections()
        {
            Model.SaveSelections();
        }

        public void DrawWaves(long depth, RecSession s)
        {
            Model.DrawWaves(depth, s);
        }

        public List<CalcAcParamsData> CurrentCalcAcParamsData => Model.CurrentCalcAcParamsData;

        public double CurrentAlpha => Model.CurrentAlpha;

        public void DrawWaves(OneStepRecord r)
        {
            Model.DrawWaves(r);
        }

        public bool IsExeedMaxAcp(float[] wave)
        {
            return Model.IsExeedMaxAcp(wave);
        }

        private void Init()
        {
            Model.Init();
            Model.NeedSavePlanshet += Model_NeedSavePlanshet;
            Planshet planshet = Model.Planshet;
            // Gain and device controls are added only while a registrator is connected, and the
            // gain control is skipped for digital acoustics.
            if(Registrator.CurrentConnected)
            {
                Model.PSU = Registrator.Current.PSUController;
                Object gc = Registrator.Current.RegistratorUIHelper.GetGainControl();
                if(!Planshet.AcWinsParams.IsDigitalAcoustic) AddWinformsControl(gc, GainStackPanel);
                Object dcc = Registrator.Current.RegistratorUIHelper.GetDeviceControlControl();
                AddWinformsControl(dcc, DeviceControlStackPanel);
            }
            
            // InitPSU runs after a registrator may have supplied a PSU; if none is set afterwards,
            // the voltage menu stays disabled.
            Model.InitPSU();
            if (PSU == null)
            {
                VoltageMenuItem.IsEnabled = false;
            }

            // One counter serves as the grid row, the control Tag and the menu Tag; with channels
            // whose Road is 1, 0 and 2, the first and third get rows 0 and 1.
            int row = 0;
            foreach (Acoustic ac in planshet.Acoustics.Where(acc => acc.Road != 0))
            {
                RowDefinition rd = new RowDefinition();

                AcousticControl ctrl = new AcousticControl(ac) { Tag = row , MaxAcValue = MaxAcValue};
                ctrl.SetValue(Grid.RowProperty, row);
                MainGrid.RowDefinitions.Add(rd);
                MainGrid.Children.Add(ctrl);
               
                MenuItem mi = new MenuItem() { Header = ac.Name, IsChecked = true, IsCheckable = true, Tag = row };
                mi.Checked += Menu_Checked;
                mi.Unchecked += Menu_Unchecked;
                WavesViewMenu.Items.Add(mi);
                ctrl.GraphScaleDefault();
                // Equal start and end mean no stored selection window, so the control keeps its
                // default.
                if(ac.WindowStart != ac.WindowEnd)
                {
                    ctrl.SetWindowsSelection(ac.WindowStart, ac.WindowEnd);
                }
                Model.AddAcousticControl(ctrl);
                mi.IsChecked = ac.VisibleOnAcousticWindow;
                row++;
            }
            // Plugins may be null, and a plugin that returns no control adds nothing.
            if (Model.Plugins!=null)
            {
                foreach(IRegPlugin plugin in Model.Plugins)
                {
                    Object o = plugin.GetAcControl(null);
                    if(o!=null) AddWinformsControl(o, PluginsStackPanel);
                }
            }
            
            GlobalUI.ActiveAcousticWindow = this;
        }

        /// <summary>
        /// Raises the model's event again with this window as the sender.
        /// </summary>
        private void Model_NeedSavePlanshet(object sender, EventArgs e)
        {
            NeedSavePlanshet?.Invoke(this, e);
        }
#region -----Управление окном------

        
        /// <summary>
        /// A WinForms control is wrapped in a host, a WPF Control is added directly, and an object
        /// of any other type is ignored.
        /// </summary>
        void AddWinformsControl(Object control, Panel panel)
        {
            System.Windows.Forms.Control wfControl =control as System.Windows.Forms.Control;
            if (wfControl != null)
            {
                // AutoSize is read before the control is placed in the host and written back
                // afterwards, so the control keeps its own setting.
                bool oldAutoSize = wfControl.AutoSize;
                WindowsFormsHostEx gainHost = new WindowsFormsHostEx()
                {
                    Tag = wfControl.Tag,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                    FontSize = 12
                };
                gainHost.Child = wfControl;
                wfControl.AutoSize = oldAutoSize;
                panel.Children.Add(gainHost);
            }
            Control wpfControl = control as Control;
            if (wpfControl != null)
            {
                panel.Children.Add(wpfControl);
            }
    }
        #endregion
    

        #region -------Обработка событий ---------


        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Connects only if the PSU is set to try connecting on a timer and is not already
            // connected.
            if (PSU != null && PSU.TryConnectOnTimer && !PSU.Connected)
            {
                await PSU.TryConnect();
            }
        }
      

        /// <summary>
        /// Channels without a control, such as those with Road 0, return null and are skipped.
        /// </summary>
        public void SetRecordingStatus(bool recording)
        {
            GainStackPanel.IsEnabled = !recording;
            FixCheckBox.IsEnabled = !recording;
            foreach (Acoustic ac in Planshet.Acoustics)
            {
                var ctrl = Model.GetControlForAc(ac);
                if (ctrl != null)
                {
                    ctrl.SelectionsEnabled = !recording;
                }
            }

        }

        public void SetRegistringStatus(bool registring)
        {
            FixCheckBox.IsEnabled = !registring;

            if (registring)
            {
                // Registration also clears a checked fix box.
                if (FixCheckBox.IsChecked == true) FixCheckBox.IsChecked = false;
            }
        }

        private void StartAnalize_Click(object sender, RoutedEventArgs e)
        {
            Model.StartAnalize();
            GainStackPanel.IsEnabled = false;
        }

        private async void EndAnalize_Click(object sender, RoutedEventArgs e)
        {
            await Model.EndAnalize();
            GainStackPanel.IsEnabled = true;
        }

        private async void Analize_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The branch follows the model's IsAnalize value, not the sender.
            if(Model.IsAnalize)
            {
                Model.StartAnalize();
                GainStackPanel.IsEnabled = false;
            }
            else
            {
                await Model.EndAnalize();
                GainStackPanel.IsEnabled = true;
            }
        }

        public void SetPorog(int p)
        {
            Model.Porog = p;
        }

        public void EnablePorogControl(bool enabled)
        {
            Model.PorogControlEnabled = enabled;
        }

        public void DisableControl()
        {
            Model.ControlPanelVisible = false;
        }

        /// <summary>
        /// num is a grid row index; unlike SetAcVisibility, this changes neither the channel's
        /// stored visibility nor the menu check mark.
        /// </summary>
        public void SetWaveOnOff(int num, bool on)
        {
            MainGrid.RowDefinitions[num].Height = on ? new GridLength(1, GridUnitType.Star) : new GridLength(0, GridUnitType.Pixel);
        }

        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            foreach(Acoustic ac in Planshet.Acoustics)
            {
                System.Windows.Input.Key key = e.Key;
                // While Alt is held, WPF reports the pressed key in SystemKey instead of Key.
                bool altIsDown = System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftAlt) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightAlt);
                bool ctrlIsDown= System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl);
                if (altIsDown)
                {
                    key = e.SystemKey;
                }
                var ctrl = Model.GetControlForAc(ac);
                // Every channel control gets the key, and the event is marked handled if any of
                // them uses it.
                if(ctrl != null && ctrl.ProcessScaleKeys(key.ToString(), ctrlIsDown, altIsDown))
                {
                    e.Handled = true;
                }
            }
        }

        #endregion

        

        private void DefaultPorogButtonClick(object sender, RoutedEventArgs e)
        {
            // Integer division, so with a MaxAcValue of 2000 the threshold becomes 10.
            Model.Porog = MaxAcValue/200;
        }

        private async void CalcWindowsByttonClick(object sender, RoutedEventArgs e)
        {
            // The current well diameter in metres is passed as whole millimetres and truncated, so
            // 0.2159 becomes 215.
            var gdf = new Brideno.Dialogs.Registration.GetDWellForm((int)(Reg3Config.Instance.CurrentDWell_M * 1000));
            if (gdf.ShowDialog()== System.Windows.Forms.DialogResult.OK)
            {
               await Model.OnWellDSelected(gdf.SelectedD_MM);
            }
        }

        private void HelpMenuClick(object sender, RoutedEventArgs e)
        {
            AcousticHelpWindow ahw = new AcousticHelpWindow
            {
                Owner = this
            };
            ahw.ShowDialog();
            // Runs after the modal help dialog closes.
            Model.LoadEnabledCursors();
        }

        private async void TurnPowerOffButton_Click(object sender, RoutedEventArgs e)
        {
            // Voltage setting stays blocked until SetUI finishes, and the finally block restores
            // it even if the call throws.
            Model.CanSetVoltage = false;
            try
            {
                decimal currentU = 0;
                decimal currentI = 0;
                // Zero voltage and zero current switch the output off.
                await PSU.SetUI(currentU, currentI);
            }
            finally
            {
                Model.CanSetVoltage = true;
            }
        }

        private async void SetPowerButton_Click(object sender, RoutedEventArgs e)
        {
            Model.CanSetVoltage = false;
            try
            {
                if (!PSU.HasVoltagesList)
                {
                    decimal vol = Model.UtoSet;
                }         
                else
                {
                    var vol = Model.SelectedVoltageFromList;
                }
                // The model's UtoSet and ItoSet values are what is sent.
                await PSU.SetUI(Model.UtoSet, Model.ItoSet);
            }
            finally
            {
                Model.CanSetVoltage = true;
            }
        }
    }
}
