/*
 * Lists channel values and keeps a user-picked list of favourite channels. UpdateData pushes fresh
 * raw values and the configuration into Data. It then rebuilds the favourite items from the
 * FavoriteKB index list or, when the counts already match, only refreshes their values.
 * Double-clicks add an index to FavoriteKB or remove one, and the favourite items catch up on the
 * next UpdateData.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace BrineNor
{
    public partial class KbKaControl : UserControl
    {
        public KbKaDataModel? Data { get; set; }
        public bool SupportsFavoriveChannels { get; set; } = true;
        public int MaxFavoriteChannels { get; set; } = 8;    
        public string ChSource { get; set; } = "";
        /// <summary>
        /// Zero-based channel indices, kept sorted and free of duplicates; FavoriteKBItems is built
        /// from them.
        /// </summary>
        public List<int> FavoriteKB { get; set; } = new List<int>();
        public ObservableCollection<KbKaValueItem> FavoriteKBItems { get; set; } = new ObservableCollection<KbKaValueItem>();
        public KbKaControl()
        {
            InitializeComponent();

            // ChSource is still empty here, so UpdateData copies its current value into Data
            // before every update.
            Data = new KbKaDataModel() { ChSource = ChSource };
            this.DataContext = this;
        }
     
        public void UpdateData(ushort[] data, PriborConfig cfg)
        {
            Data.ChSource = ChSource;
            Data.PriborConfig = cfg;
            Data.Update(data);
            DataListView.Items.Refresh();
            // A count mismatch means favourites were added or cleared since the last rebuild;
            // equal counts are taken to mean the same channels.
            if (FavoriteKBItems.Count != FavoriteKB.Count)
            {
                FavoriteKBItems.Clear();
                foreach (var index in FavoriteKB)
                {
                    // Indices past the end of data are skipped, which leaves the counts unequal,
                    // so the list is rebuilt again on the next call.
                    if (index < data.Length)
                    {
                        // Labels are one-based: with ChSource "K", index 0 becomes "K1".
                        var source = ChSource + (index + 1).ToString();
                        FavoriteKBItems.Add(new KbKaValueItem() { Value = data[index], Source = source, Name = source + Data.GetChannelName(source), Index = index });
                    }
                }
            }
            else
            {
                foreach(var item in FavoriteKBItems)
                {
                    if (item.Index < data.Length)
                    {
                        item.Value = data[item.Index];
                    }
                }    
            }

            FavoriteListView.Items.Refresh();
        }

     

        private void DataListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The new index shows in the favourites list only after the next UpdateData, when the
            // counts differ.
            if (SupportsFavoriveChannels && FavoriteKB.Count < MaxFavoriteChannels)
            {
                if (DataListView.SelectedItem is KbKaValueItem item)
                {
                    if (!FavoriteKB.Contains(item.Index))
                    {
                        FavoriteKB.Add(item.Index);
                        FavoriteKB.Sort();
                    }
                }
            }
        }

        private void ClearFavoritesMenuItem_Click(object sender, RoutedEventArgs e)
        {
            FavoriteKB.Clear();
            FavoriteKBItems.Clear();
        }

        private void FavoriteListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (FavoriteListView.SelectedItem is KbKaValueItem item)
            {
                if (FavoriteKB.Contains(item.Index))
                {
                    FavoriteKB.Remove(item.Index);
                    // Removing from both lists keeps their counts equal, so the next UpdateData
                    // updates values instead of rebuilding.
                    FavoriteKBItems.Remove(item);
                }
            }
        }
    }
}
