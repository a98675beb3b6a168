/*
 * Side panel for one open/close unit, built around the KaskadOpenClose object it is given. The
 * three buttons call DoOpen, DoClose and DoCancel on that object. SetSate takes each status
 * update, sets the labels and which buttons are enabled, and then raises PropertyChanged for the
 * two bound state strings.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

using Brideno.Plugins;

using Point = System.Windows.Point;


namespace Brideno.Plugins.KaskadDlls
{
    /// <summary>
    /// Логика взаимодействия для KaskadOpenCloseControlWpf.xaml
    /// </summary>
    public partial class KaskadOpenCloseControlWpf : UserControl, INotifyPropertyChanged, IKaskadOpenCloseControl
    {
        public KaskadOpenCloseControlWpf(KaskadOpenClose kaskadOpenClose)
        {
            this.InitializeComponent();
            KaskadOpenClose = kaskadOpenClose;
            // The provider's object initializer runs after this constructor, so a Tag it sets
            // replaces this module name.
            Tag = this.KaskadOpenClose.ModuleName;
            DataContext = this;
        }

        private bool SkipOneData;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Plain auto-properties with no notification of their own; the view refreshes only because
        /// SetSate raises PropertyChanged for both of them at its end.
        /// </summary>
        public string LevState { get; set; } = "--";
        public string MotorState { get; set; } = "--";

        public KaskadOpenClose KaskadOpenClose { get; set; }
        /// <summary>
        /// True whenever the control is not in a loaded visual tree, including before its first
        /// load.
        /// </summary>
        public bool IsDisposed { get { return !IsLoaded; } }
        /// <summary>
        /// On error both states show "--" and open and close are disabled. Otherwise a button is
        /// enabled only when the levers are not already at, or moving to, that button's target
        /// position.
        /// </summary>
        public void SetSate(KaskadLevState levState, KaskadMotorState motorState, bool kz, bool err)
        {
            // While SkipOneData is set, the next update is dropped and the flag is cleared, so
            // only one update is skipped.
            if (SkipOneData)
            {
                SkipOneData = false;
                return;
            }
            if (err)
            {
                KZ_label.Visibility = System.Windows.Visibility.Hidden;
                LevState = "--";
                MotorState = "--";
                Open_button.IsEnabled = Close_button.IsEnabled = false;
                Err_label.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                Err_label.Visibility = System.Windows.Visibility.Hidden;
                // Example: levState Opening disables Open and leaves Close enabled, and Close does
                // the reverse.
                Open_button.IsEnabled = levState != KaskadLevState.Open && levState != KaskadLevState.Opening;
                Close_button.IsEnabled = levState != KaskadLevState.Close && levState != KaskadLevState.Closing;

                var LevStateEnumString = EnumTypeConverter.GetEnumName(levState);
                LevState = LevStateEnumString;

                KZ_label.Visibility = kz ? Visibility.Visible : Visibility.Hidden;

                // With motor state X the motor row is collapsed and MotorState keeps its previous
                // text.
                if (motorState != KaskadMotorState.X)
                {
                    MotorState = EnumTypeConverter.GetEnumName(motorState);
                }
                else
                {
                    MotorStackPanel.Visibility = System.Windows.Visibility.Collapsed;
                }

            }
            // Raised on both branches, so the "--" text shown on error reaches the view as well.
            OnPropertyChanged(nameof(LevState));
            OnPropertyChanged(nameof(MotorState));
        }
        /// <summary>
        /// Intentionally empty; the control has nothing to release here.
        /// </summary>
        public void Finish()
        {
        }


        private void Open_button_Click(object sender, RoutedEventArgs e)
        {
            KaskadOpenClose.DoOpen();
        }

        private void Close_button_Click(object sender, RoutedEventArgs e)
        {
            KaskadOpenClose.DoClose();
        }

        private void Cancel_button_Click(object sender, RoutedEventArgs e)
        {
            KaskadOpenClose.DoCancel();
        }
    }
}
