/*
 * A window that shows a live log of cloud connection events and whether the API and hub links are
 * up, in green or red text. The events list is bound by reference, so callers change it and then
 * call UpdateEvents to redraw it and scroll to the newest entry.
 */
using Brideno.GeoCloudClient;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BrineNor;

/// <summary>
/// Interaction logic for CloudConnectionStatusWindow.xaml
/// </summary>
public partial class CloudConnectionStatusWindow : Window
{
    public CloudConnectionStatusWindow(List<CloudEventItem> events)
    {
        InitializeComponent();
        // A plain List raises no change notifications, so items added later show only after
        // UpdateEvents refreshes the control.
        EventsItemsControl.ItemsSource = events;
    }

    public void UpdateEvents()
    {
        EventsItemsControl.Items.Refresh();
        EventsScrollViewer.ScrollToEnd();
    }

    public void SetStatus(bool api, bool hub)
    {
        SetTextBlockStatus(ApiStateTextBlock, api);
        SetTextBlockStatus(HubStateTextBlock, hub);
    }

    private void SetTextBlockStatus(TextBlock block, bool status)
    {
        block.Text = status ? "Подключено" : "Не подключено";
        block.Foreground = status ? Brushes.Green : Brushes.Red;
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        // The close is cancelled and the window hidden instead, so the same instance keeps its
        // bindings and can be shown again.
        e.Cancel = true;
        this.Hide();
    }
}
