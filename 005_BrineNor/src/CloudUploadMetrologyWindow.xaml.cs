/*
 * A window that lets the user pick a module and then one of its device numbers, previews that
 * device's constants, and sends them to the cloud. On load, the window stays disabled while the
 * connection is checked and closes if the check fails. Each selection change and each send reads
 * the constants again from the module's file, so what is shown and sent matches the file at that
 * moment.
 */
using Brideno.Registration;
using Brideno.WinForms;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ComboBox = System.Windows.Controls.ComboBox;

namespace BrineNor;

public partial class CloudUploadMetrologyWindow : Window
{
    public CloudUploadMetrologyWindow()
    {
        InitializeComponent();
    }

    private async void Window_Loaded(object sender, RoutedEventArgs e)
    {
        try
        {
            this.IsEnabled = false;
            if (!await OpenWindowsHelper.CheckConnection(this))
            {
                Close();
                return;
            }
            ModuleNameComboBox.ItemsSource = ModuleModel.GetModules();
        }
        finally
        {
            // Runs in finally, so the window is re-enabled even when the load throws or the window
            // has already been closed.
            this.IsEnabled = true;
        }
    }

    private void ModuleNameComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.AddedItems.Count > 0)
        {
            if (e.AddedItems[0] is ModuleModel module)
            {
                ConstantsCollection constants = ConstantsCollection.FromFile(module.FileName);
                // The number list is rebuilt from scratch for each newly chosen module, because
                // each module has its own constants file.
                NumComboBox.ItemsSource = null;
                NumComboBox.ItemsSource = constants.Collection.Select(n => n.Number).ToList();
            }
        }
    }

    private void NumComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Both a module and a number must be selected, so this handler does nothing while the
        // number list is being replaced and no number is chosen.
        if (ModuleNameComboBox.SelectedItem is ModuleModel module && NumComboBox.SelectedItem is string deviceNumber)
        {
            ConstantsCollection constants = ConstantsCollection.FromFile(module.FileName);
            DeviceConstants consts = constants.Collection.FirstOrDefault(n => n.Number == deviceNumber);
            ConstListBox.ItemsSource = null;
            // Each entry is the constant's name, a line break, then its values, so every list item
            // shows on two lines.
            ConstListBox.ItemsSource = consts.Collection.Select(c => c.Name + "\r\n" + c.ToStringList()).ToList();
        }
    }

    private async void SendButton_Click(object sender, RoutedEventArgs e)
    {
        if (ModuleNameComboBox.SelectedItem is ModuleModel module && NumComboBox.SelectedItem is string deviceNumber)
        {
            ConstantsCollection constants = ConstantsCollection.FromFile(module.FileName);
            DeviceConstants consts = constants.Collection.FirstOrDefault(n => n.Number == deviceNumber);
            // The module is sent under its Name, while its FileName is used only to read the
            // constants.
            await Brideno.GeoCloudClient.CloudClient.Instance.SendMetrology(module.Name, consts);
        }
    }
}
