/*
 * WPF user control that turns its two button clicks into the SetZeroClicked and ClearZeroClicked
 * events of ILornelioSetZeroControl, each raised with the control as sender and empty args; a
 * click does nothing when no handler is attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Brideno.Plugins
{
    public partial class LornelioSetZeroControl : UserControl, ILornelioSetZeroControl
    {
        public LornelioSetZeroControl()
        {
            InitializeComponent();
        }

        public event EventHandler<System.EventArgs> SetZeroClicked;

        public event EventHandler<System.EventArgs> ClearZeroClicked;

        

        private void SetZeroButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetZeroClicked?.Invoke(this, System.EventArgs.Empty);
        }

        private void ClearZeroButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ClearZeroClicked?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
