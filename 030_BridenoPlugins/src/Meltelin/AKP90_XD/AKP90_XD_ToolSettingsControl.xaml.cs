/*
 * A WPF control for editing a ToolSettings object through data binding, with a static helper that
 * hosts it in a modal window. It also defines a converter that widens bytes to int for bindings
 * and narrows them back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Brideno.Plugins.Meltelin.AKP90_XD;

namespace Brideno.Plugins.Meltelin.AKP90_XD
{
    /// <summary>
    /// Interaction logic for AKP90_XD_ToolSettingsControl.xaml
    /// </summary>
    public partial class AKP90_XD_ToolSettingsControl : UserControl
    {
        public AKP90_XD_ToolSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds toolSettings as DataContext and shows the dialog modally. Returns true only for
        /// OK; closing the window any other way yields false or null, which both map to false.
        /// </summary>
        public static bool EditToolSettings(ToolSettings toolSettings)
        {
            Window window = new Window() { DataContext = toolSettings, Title = "ToolSettings", Width = 600, Height = 600 };
            AKP90_XD_ToolSettingsControl control = new AKP90_XD_ToolSettingsControl();
            window.Content = control;
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Setting DialogResult on a window opened with ShowDialog closes it, and ShowDialog then
        /// returns that value.
        /// </summary>
        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            Window parentWindow = Window.GetWindow(this);
            parentWindow.DialogResult = true;
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            Window parentWindow = Window.GetWindow(this);
            parentWindow.DialogResult = false;
        }
    }

    /// <summary>
    /// ConvertBack uses Convert.ToByte, so values outside 0–255 throw OverflowException instead of
    /// wrapping.
    /// </summary>
    public class ByteToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Convert.ToInt32(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Convert.ToByte(value);
        }
    }
}
