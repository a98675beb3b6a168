/*
 * Shows the local interval files, filtered by age, together with whether each is already on the
 * cloud server, and uploads the ones the user ticks. On load it first checks the server connection
 * and closes itself if that fails; only then does it fill the list. Changing the date filter
 * repeats the search. Ticking boxes drives the Upload button's enabled state.
 */
using Brideno;
using Brideno.GeoCloudClient;
using RalnoRia;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace BrineNor
{
    public partial class CloudIntervalsUploadWindow : Window
    {
        public ObservableCollection<IntervalItemModel> FoundIntervals { get; set; } = new ObservableCollection<IntervalItemModel>();

        /// <summary>
        /// Set only once the constructor has bound the list, so SearchIntervals ignores a
        /// SelectionChanged that arrives while InitializeComponent is still building the window.
        /// </summary>
        private bool inited = false;
        public CloudIntervalsUploadWindow()
        {
            InitializeComponent();
            IntervalsListView.ItemsSource = FoundIntervals;
            inited = true;
        }

        /// <summary>
        /// Maps the combo box position to a maximum file age in days. Index 2 gives 7, so only
        /// files written in the last week are listed. Index 0 and any unlisted index (such as -1
        /// with nothing selected) give 0, which SearchIntervals treats as no age limit.
        /// </summary>
        private int GetSelectedIntervalDays()
        {
            switch (DateComboBox.SelectedIndex)
            {
                case 0:
                    return 0;
                case 1:
                    return 1;
                case 2:
                    return 7;
                case 3:
                    return 30;
            }
            return 0;
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The window stays disabled during the connection check, and the finally block
                // re-enables it whether the check passes, fails or throws.
                IsEnabled = false;
                if (!await OpenWindowsHelper.CheckConnection(this))
                {
                    Close();
                    return;
                }
            }
            finally
            {
                IsEnabled = true;
            }

            await SearchIntervals();
        }

        private async Task SearchIntervals()
        {
            if (!inited)
                return;
            // Clears the old results before the await so the list never mixes two searches, then
            // recomputes the Upload button from the new items.
            FoundIntervals.Clear();
            var intervals = await IntervalItemModel.SearchIntervals(GetSelectedIntervalDays());
            foreach (var item in intervals)
            {
                FoundIntervals.Add(item);
            }
            UpdateChecked();
        }

        private async void UploadButton_Click(object sender, RoutedEventArgs e)
        {
            bool ProgrShown = Progress.Show("Creating file".Loc("Создание файлов", null), false);
            try
            {
                // ToList takes a snapshot of the ticked rows, so the loop does not depend on
                // changes made to the items inside it. The server is queried again after each
                // upload to set Loaded from the real record state. An exception stops the loop,
                // and items already handled keep their updated state.
                foreach (var item in IntervalsListView.Items.Cast<IntervalItemModel>().Where(i => i.Selected).ToList())
                {
                    await IntervalUploader.UploadInterval(item.Info.FileName);
                    item.Loaded = await IntervalUploader.CheckRecord(item.Info.Guid);
                    item.Selected = false;
                    item.NotifyLoadedChanged();
                }
            }
            catch (Exception exc)
            {
                if (ProgrShown)
                    Progress.Close();
                ExceptionWindow.ShowExceptionWindow(this, Title, "Не удалось отправить данные на сервер", exc);
                return;
            }
            finally
            {
                if (ProgrShown)
                    Progress.Close();
            }            
        }

        private void UpdateChecked()
        {
            UploadButton.IsEnabled = FoundIntervals.Any(i => i.Selected);
        }
        private void SelectedCheckBox_UnChecked(object sender, RoutedEventArgs e)
        {
            UpdateChecked();
        }

        private void SelectedCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            UpdateChecked();
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Ticks exactly the rows not yet on the server and unticks those already uploaded.
            // NotifyLoadedChanged also raises Selected so the check boxes redraw.
            foreach (var item in FoundIntervals)
            {
                item.Selected = item.NotLoaded;
                item.NotifyLoadedChanged();
            }
        }

        private async void DateComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            await SearchIntervals();
        }
    }
}
