/*
 * Offers the machine's serial port names in a combo box for a property grid: values come in
 * through SetPropertyGridValue, text changes raise PropertyGridValueChanged, and the chosen name
 * is read from SelectedPort.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Interaction logic for ComPortEditControl.xaml
    /// </summary>
    public partial class ComPortEditControl : UserControl, IPropertyGridEditorControl
    {
        public ComPortEditControl()
        {
            InitializeComponent();
            // Port names are listed once, at construction.
            foreach (var d in System.IO.Ports.SerialPort.GetPortNames()) this.MainComboBox.Items.Add(d);
        }

        public event EventHandler<PropertyGridEditorPropertyCahngedEventArgs> PropertyGridValueChanged;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void MainComboBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The event args are empty, so handlers read SelectedPort for the new name.
            if (PropertyGridValueChanged != null) PropertyGridValueChanged(this, new PropertyGridEditorPropertyCahngedEventArgs());
        }

        public void SetPropertyGridValue(object value)
        {
            // A null value clears the text instead of calling ToString on null.
            this.MainComboBox.Text = (value != null) ? value.ToString() : null;
        }

        public string SelectedPort
        {
            get
            {
                return this.MainComboBox.Text;
            }
        }
    }
}
