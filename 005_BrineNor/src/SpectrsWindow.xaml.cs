/*
 * Hosts the spectra of one Planshet: each window group of visible spectra gets a SpectrControl in
 * its own grid row, with a menu item that shows or hides the row and stores that choice in the
 * Planshet. Live packets arrive through OnDataReceive, which sums each spectrum's windows into
 * named channels and forwards the packet to every control; SetData does the same forwarding for
 * recorded sessions. Closing is refused unless AllowClose is set or RealClose is called.
 */
using Brideno;
using Brideno.Dialogs;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Interaction logic for SpectrsWindow.xaml
    /// </summary>
    public partial class SpectrsWindow : Window, INotifyPropertyChanged, ISpectrsWindow
    {
        public Planshet Planshet { get; }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool AllowClose { get; set; }
        public void RealClose()
        {
            // The flag is set before Close so Window_Closing lets this close through.
            _RealClose = true;
            Close();
        }

        public void SetPluginControl(IRegPlugin[] plugins)
        {
            this.PluginsStackPanel.Children.Clear();
            // Each plugin supplies one control; Windows Forms ones are wrapped in hosts and placed
            // first, then WPF controls; anything else is dropped.
            var list = plugins.Select(p => p.GetControl(null)).ToList();
            List<System.Windows.Forms.Control> fControls = list.OfType<System.Windows.Forms.Control>().ToList();
            for (int i = 0; i < fControls.Count; i++)
            {
                System.Windows.Forms.Control control = fControls[i];
                // AutoSize is read before the control becomes the host's Child and written back
                // afterwards, so the plugin's setting is what remains.
                bool asize = control.AutoSize;
                var host = new WindowsFormsHostEx()
                {
                    Tag = control.Tag,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                    FontSize = 12d,
                    Child = control,
                };
                control.AutoSize = asize;

                this.PluginsStackPanel.Children.Add(host);
            }
            foreach (var control in list.OfType<Control>().ToList())
            {
                this.PluginsStackPanel.Children.Add(control);
            }
        }

        public void DisableSelections()
        {
            foreach (var spc in SpectrControls)
            {
                spc.DisableSelections();
            }
        }

        private List<SpectrControl> SpectrControls
        {
            get
            {
                // Every MainGrid child is expected to be a SpectrControl; the list is rebuilt on
                // each access.
                return this.MainGrid.Children.Cast<SpectrControl>().ToList();
            }
        }

        /// <summary>
        /// Channel name to window sum, computed from one packet and added into the channels of the
        /// packets that follow.
        /// </summary>
        Dictionary<string, double> SumChanels = new Dictionary<string, double>();
        public SpectrsWindow(Planshet plt)
        {
            InitializeComponent();
            OpenWindowsHelper.LimitWindowHeight(this);

            Planshet = plt;
            this.Title = "Spectrums ".Loc("Спектры ", "Spektrlər ") + plt.Name;
            // Groups are kept in the order their first visible spectrum appears.
            List<string> groups = new List<string>();
            Dictionary<string, int> windowGroupWindowCount = new Dictionary<string, int>();
            foreach (var spectr in plt.Spectrs)
            {
                if (spectr.Visible)
                {
                    if (!groups.Contains(spectr.WindowGroup))
                    {
                        groups.Add(spectr.WindowGroup);
                        windowGroupWindowCount.Add(spectr.WindowGroup, 0);
                    }
                }
            }
            // A group gets as many selections as its largest SelectionCount, e.g. spectra with 2
            // and 3 give 3.
            foreach (var spectr in plt.Spectrs)
            {
                if (spectr.Visible)
                {
                    if (spectr.SelectionCount > windowGroupWindowCount[spectr.WindowGroup])
                    {
                        windowGroupWindowCount[spectr.WindowGroup] = spectr.SelectionCount;
                    }
                }
            }
            int row = 0;
            foreach (string group in groups)
            {
                bool groupVisible = Planshet.SpectrsGroupsVisibleSettings.GetValue(group);
                int spcCount = windowGroupWindowCount[group];
                // The control receives every spectrum of the group, hidden ones included; a hidden
                // group still gets a control, in a 0-pixel row.
                var spc = new SpectrControl(plt.Spectrs.Where(s => s.WindowGroup == group).ToArray(), spcCount, group);
                RowDefinition rd = new RowDefinition();
                rd.Height = groupVisible ? new GridLength(1, GridUnitType.Star) : new GridLength(0, GridUnitType.Pixel);
                spc.SetValue(Grid.RowProperty, row);
                this.MainGrid.RowDefinitions.Add(rd);
                this.MainGrid.Children.Add(spc);

                string menuName = (row + 1).ToString() + ". " + group;
                var item = new MenuItem()
                {
                    Header = menuName,
                    IsChecked = true,
                    IsCheckable = true,
                    Tag = new MenuGroupInfo() { Row = row, GroupName = group }
                };
                // IsChecked is set before the handlers are attached, so the initial state does not
                // trigger a save.
                item.IsChecked = groupVisible;
                item.Checked += Menu_Checked;
                item.Unchecked += Menu_Unchecked;
                this.SpecsMenu.Items.Add(item);

                row++;
            }
        }

        public class MenuGroupInfo
        {
            public string GroupName { get; set; }
            public int Row { get; set; }
        }

        public void OnDataReceive(object sender, RawDataReceivedEventArgs e)
        {
            if (!this.IsLoaded)
                return;
            // Sums from the previous call are added before the HasNewData test, so packets without
            // new data still carry them.
            foreach (var key in SumChanels.Keys)
            {
                e.RegistredData.Chanels.Add(key, SumChanels[key]);
            }
            if (!e.RegData.HasNewData)
                return;
            int sumChCounter = 1;
            SumChanels.Clear();
            foreach (var spc in Planshet.Spectrs)
            {
                if (spc.Visible)
                {
                    // Numbering of _sumN continues across spectra and restarts at 1 only when
                    // IntegralSaveCh begins with a colon: "GK" with two windows, then ":NK" with
                    // one, then "X" with one give gk_sum1, gk_sum2, nk_sum1, x_sum2.
                    if (spc.IntegralSaveCh.StartsWith(":"))
                    {
                        sumChCounter = 1;
                    }
                    var data = spc.GetFloatArray(e.RegData);
                    foreach (var window in spc.Windows)
                    {
                        double sum = 0;
                        var min = Math.Min(window.X, window.Y);
                        {
                            var max = Math.Max(window.X, window.Y);
                            // Inclusive range in either order with indices outside the array
                            // skipped, so window (12, 10) sums data[10], data[11] and data[12].
                            for (int i = min; i <= max; i++)
                            {
                                if (i >= 0 && i < data.Length)
                                {
                                    sum += data[i];
                                }
                            }
                        }
                        string chName = spc.IntegralSaveCh.Trim().TrimStart(':') + "_sum" + sumChCounter;
                        SumChanels.Add(chName.ToLower(), sum);
                        sumChCounter++;
                    }
                }
            }
            // Controls are updated after the sums are recomputed, with the same packet.
            foreach (var spc in this.SpectrControls)
            {
                spc.SetData(e.RegData, e.RegistredData);
            }
        }

        bool _RealClose;

        public void SetData(RecSession s, int depth)
        {
            foreach (var spc in this.SpectrControls)
            {
                spc.SetData(s, depth);
            }
        }

        private void Menu_Unchecked(object sender, RoutedEventArgs e)
        {
            var mi = sender as MenuItem;
            if (mi != null)
            {
                var mg = mi.Tag as MenuGroupInfo;
                if (mg != null)
                {
                    // A 0-pixel row hides the group's control without removing it; the setting is
                    // saved only when the Planshet file exists on disk.
                    this.MainGrid.RowDefinitions[mg.Row].Height = new GridLength(0, GridUnitType.Pixel);
                    Planshet.SpectrsGroupsVisibleSettings.SetValue(mg.GroupName, false);
                    if (File.Exists(Planshet.FileName))
                        this.Planshet.Save();
                }
            }
        }

        private void Menu_Checked(object sender, RoutedEventArgs e)
        {
            var mi = sender as MenuItem;
            if (mi != null)
            {
                var mg = mi.Tag as MenuGroupInfo;
                if (mg != null)
                {
                    // Restores the star height so the row shares space again, mirroring
                    // Menu_Unchecked.
                    this.MainGrid.RowDefinitions[mg.Row].Height = new GridLength(1, GridUnitType.Star);
                    Planshet.SpectrsGroupsVisibleSettings.SetValue(mg.GroupName, true);
                    if (File.Exists(Planshet.FileName))
                        this.Planshet.Save();
                }
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // AllowClose lets any close through; otherwise only RealClose does, and other attempts
            // show a message and are cancelled.
            if (AllowClose)
                return;
            if (!this._RealClose)
            {
                RalnoRia.MessageBoxWindow.InfoMessage(this, "Stop registration to close this window".Loc("Остановите регистрацию, чтобы закрыть окно", "Aynanın bağlanması üçün, qeydiyyatı saxlayın"), null);
                e.Cancel = true;
            }
        }
    }
}
