/*
 * Shows a dialog listing each data item of a ReferInfo next to the entry loaded for it from
 * RegPaths.CurveReferPath. SetRefersData rebuilds the bound RefersData collection from Refer, so
 * it has to run whenever Refer is assigned or replaced. Editing goes through
 * ReferEntrySelectorWindow on a clone, and only a confirmed result replaces Refer.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Brideno;
using Brideno.Registration;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для CurveReferInfoWindow.xaml
    /// </summary>
    public partial class CurveReferInfoWindow : Window
    {
        public ObservableCollection<ReferDataModel> RefersData { get; set; } = new ObservableCollection<ReferDataModel>();

        public CurveReferInfoWindow(ReferInfo refer)
        {
            InitializeComponent();
            Refer = refer;
            SetRefersData();
            this.DataContext = this;
        }

        public ReferInfo Refer { get; private set; }

        public void SetRefersData()
        {
            RefersData.Clear();

            foreach (ReferInfoData data in Refer.Data)
            {
                // The entry is nullable; an item is listed even when Entry comes back null.
                ReferEntry? entry = data.LoadReferEntry(RegPaths.CurveReferPath);
                RefersData.Add(new ReferDataModel()
                {
                    Data = data,
                    Entry = entry
                });
            }
        }

        public class ReferDataModel
        {
            public ReferEntry? Entry { get; set; }
            public ReferInfoData? Data { get; set; }
        }
        private void EditRefersButton_Click(object sender, RoutedEventArgs e)
        {
            // The selector gets a clone, so edits made there leave Refer untouched when the dialog
            // is cancelled.
            ReferEntrySelectorWindow window = new ReferEntrySelectorWindow(Refer.CloneXml<ReferInfo>(), RegPaths.CurveReferPath)
            {
                Owner = this,
                Title = "Список параметров"
            };

            bool? result = window.ShowDialog();
            if (result.GetValueOrDefault())
            {
                ReferInfo refInfo = window.GetInfo();

                // Перезаполним данные как было
                foreach (ReferInfoData data in Refer.Data)
                {
                    // Names still present in the new selection keep their old Data values; names
                    // removed in the selector drop out, and newly added ones keep whatever the
                    // selector gave them.
                    if (refInfo.GetData(data.Name) != null)
                        refInfo.SetData(data.Name, data.Data);
                }

                Refer = refInfo;
                SetRefersData();
            }
        }
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Assigning DialogResult on a modal WPF window closes it.
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
