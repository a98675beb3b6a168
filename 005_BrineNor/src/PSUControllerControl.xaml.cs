/*
 * User control for driving a power supply. The constructor pre-fills voltage and current from the
 * last known values. It starts a one-second reconnect loop when the PSU asks for one. It also
 * picks a list voltage when the PSU has a fixed voltage list. Set sends either that list voltage
 * or the free-entry voltage, together with the current. Off sends zeros. CanSetVoltage is false
 * while either call runs so the bound controls can be disabled. The owner must call Stop to end
 * the reconnect loop.
 */
using Brideno.Registrators;
using RalnoRia;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для PSUControllerControl.xaml
    /// </summary>
    public partial class PSUControllerControl : UserControl, INotifyPropertyChanged
    {
        private DispatcherTimer ConnectTimer = new DispatcherTimer();
        private bool _Stopped;
        public PSUControllerControl(PSUController psu)
        {
            InitializeComponent();
            PSU = psu;            

            // UtoSet and ItoSet raise no change notification, so they are filled here before
            // DataContext is assigned.
            if (PSU.LastU.HasValue) UtoSet = PSU.LastU.Value;
            if (PSU.LastI.HasValue) ItoSet = PSU.LastI.Value;

            if (PSU.TryConnectOnTimer)
            {
                ConnectTimer.Interval = TimeSpan.FromSeconds(1);
                ConnectTimer.Start();
                // The handler is attached after Start, but before any tick can be processed,
                // because ticks arrive through the dispatcher after the constructor returns.
                ConnectTimer.Tick += ConnectTimer_Tick;
            }

            // Relay updates are subscribed only if a registrator is connected when the control is
            // built.
            if (Brideno.Registrator.CurrentConnected)
                Brideno.Registrator.Current.DataReceived += Current_DataReceived;

            if (psu.HasVoltagesList)
            {
                if (psu.LastU.HasValue)
                    SelectedVoltageFromList = PSUController.GetClosestVoltage(psu.LastU.Value, psu.SupportedVoltages);
            }
            DataContext = this;
        }

        public decimal SelectedVoltageFromList { get; set; }

#region NotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        
#endregion
        /// <summary>
        /// текущее состояние реле (строковое)
        /// </summary>
        public string Rele => (Brideno.Registrator.Current as Brideno.VulcanRegistrator)?.CurrentGetReleStr;

        private void Current_DataReceived(object sender, Brideno.DataReceiveEventArgs e)
        {
            // Every received data packet makes the binding re-read Rele.
            OnPropertyChanged(nameof(Rele));
        }

        private async void ConnectTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped for the duration of the await so ticks cannot pile up while
            // TryConnect is pending. It restarts only if Stop has not been called meanwhile.
            ConnectTimer.Stop();
            if(PSU.Connected == false)
                await PSU.TryConnect();

            if (!_Stopped)
                ConnectTimer.Start();
        }

        /// <summary>
        /// Источник питания
        /// </summary>
        public PSUController PSU { get; }

        /// <summary>
        /// значение Напряжения для установки
        /// </summary>
        public decimal UtoSet { get; set; }

        /// <summary>
        /// Значение тока для установки
        /// </summary>
        public decimal ItoSet { get; set; }

        private bool _CanSetVoltage = true;
        /// <summary>
        /// Есть ли возможность устанавливать напряжение
        /// </summary>
        public bool CanSetVoltage
        {
            get => _CanSetVoltage;
            set
            {
                _CanSetVoltage = value;
                OnPropertyChanged();
            }
        }

        private async void SetPowerButton_Click(object sender, RoutedEventArgs e)
        {
            CanSetVoltage = false;
            try
            {
                // A PSU with a voltage list uses the picked list value; otherwise the free-entry
                // UtoSet is sent.
                decimal u = this.PSU.HasVoltagesList ? SelectedVoltageFromList : UtoSet;
                await PSU.SetUI(u, ItoSet);
                    
            }finally
            {
                CanSetVoltage = true;
            }
        }

        private async void TurnPowerOffButton_Click(object sender, RoutedEventArgs e)
        {
            CanSetVoltage = false;
            try
            {
                await PSU.SetUI(0.0m, 0.0m);
            }
            finally
            {
                CanSetVoltage = true;
            }
        }

        /// <summary>
        /// Внешний вызов остановки
        /// </summary>
        public void Stop()
        {
            // The flag is needed because a tick already awaiting TryConnect would otherwise
            // restart the timer after Stop.
            _Stopped = true;
            ConnectTimer?.Stop();
        }

        private void PowerModeSwitchButton_Click(object sender, RoutedEventArgs e)
        {
            // Switching the source happens only after the user confirms.
            if (MessageBoxWindow.Question(Window.GetWindow(this), $"Вы уверены, что хотите сменить источник питания?", "Выбор источника") == true)
            {
                PSU?.SwitchPower();                
            }
        }
    }
}
