/*
 * Shows every refer entry found under a folder as a checkable list. Entries for which the given
 * ReferInfo already has data start checked. The user can add or edit entries through
 * ReferEntryEditorWindow, and these are saved to disk straight away, whether the dialog later ends
 * with OK or Cancel. After a positive result the caller reads GetInfo, which rebuilds the
 * ReferInfo from the checked rows.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace BrineNor
{
    /// <summary>
    /// Окно выбора данных расчета<br/>
    /// (северность/непроработка/вхsr)
    /// </summary>
    public partial class ReferEntrySelectorWindow : Window
    {
        /// <summary>
        /// Row model pairing an entry with its check state; it raises no change notifications, so
        /// bulk changes need an explicit list refresh.
        /// </summary>
        public class ReferInfoCheckedModel
        {
            public ReferEntry ReferEntry { get; set; }
            public bool IsChecked { get; set; }
        }

        public ObservableCollection<ReferInfoCheckedModel> Data { get; set; } = new ObservableCollection<ReferInfoCheckedModel>();

        public ReferEntrySelectorWindow(ReferInfo referInfo, string refersPath)
        {
            InitializeComponent();

            OpenWindowsHelper.LimitWindowHeight(this);

            ReferInfo = referInfo;
            RefersPath = refersPath;
            // Entries come from the folder's dictionary and are shown sorted by file name.
            var entries = ReferEntry.GetEntries(refersPath).Values.OrderBy((v) => v.FileName);
            foreach (var entry in entries)
            {
                var data = referInfo.GetData(entry.Name);
                // An entry starts checked when ReferInfo already holds data under its Name.
                Data.Add(new ReferInfoCheckedModel { ReferEntry = entry, IsChecked = data != null });
            }
            this.DataContext = this;
        }

        /// <summary>
        /// Replaces all existing data in the same ReferInfo object with one item per checked row,
        /// each with an empty second value, and returns that object; unchecked entries are dropped.
        /// </summary>
        public ReferInfo GetInfo()
        {
            ReferInfo.Data.Clear();
            var entries = Data.Where(d => d.IsChecked);
            foreach (var entry in entries)
            {
                ReferInfo.Data.Add(new ReferInfoData(entry.ReferEntry.Name, ""));
            }
            return ReferInfo;
        }

        public ReferInfo ReferInfo { get; }
        public string RefersPath { get; }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            ReferEntry entry = new ReferEntry() { Name = "New" };
            ReferEntryEditorWindow wnd = new ReferEntryEditorWindow(entry, false) { RefersPath = RefersPath };
            if (wnd.ShowDialog().GetValueOrDefault())
            {
                // A blank name leaves FileName unset; otherwise the file is the name plus ".rf" in
                // the refers folder, e.g. "Defects" becomes Defects.rf.
                if (entry.Name.Trim().Length > 0)
                    entry.FileName = System.IO.Path.Combine(RefersPath, entry.Name + ".rf");
                entry.Save();
                ReferInfoCheckedModel model = new ReferInfoCheckedModel() { ReferEntry = entry, IsChecked = true };
                Data.Add(model);
                // The new entry is checked and selected, so it becomes part of the result if the
                // user confirms.
                ItemsListBox.SelectedItem = model;
            }
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            var sel = ItemsListBox.SelectedItem as ReferInfoCheckedModel;
            if (sel != null)
            {
                // Editing a clone keeps the listed entry unchanged when the editor is cancelled,
                // and the name is locked in the editor.
                ReferEntry entry = Xceed.Wpf.Toolkit.PropertyGrid.Implementation.Extentions.CloneXml(sel.ReferEntry) as ReferEntry;
                ReferEntryEditorWindow wnd = new ReferEntryEditorWindow(entry, true) { RefersPath = RefersPath, Owner = this };
                if (wnd.ShowDialog().GetValueOrDefault())
                {
                    entry.Save();
                    sel.ReferEntry = entry;
                }
            }
        }

        private void SelectAllButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in Data)
            {
                item.IsChecked = true;
            }
            // Needed because the row model does not tell the list about IsChecked changes.
            ItemsListBox.Items.Refresh();
        }

        private void UnselectAllButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in Data)
            {
                item.IsChecked = false;
            }
            ItemsListBox.Items.Refresh();
        }

    }
}
