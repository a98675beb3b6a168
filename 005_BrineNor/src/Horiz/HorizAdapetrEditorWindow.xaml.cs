/*
 * Lists the stored Horiz adapters and lets the user add, edit or delete them. Each change is
 * written to disk at once, and then the list is reloaded from HorizAdapters.GetAdapters. Add and
 * Edit both open HorizAdapterParamsWindow as a modal dialog and save only when it returns true.
 * Edit works on an XML clone, so cancelling leaves the listed object as it was. UpdateList clears
 * and refills the same Items collection rather than replacing it, so the bound list keeps its
 * binding.
 */
using Brideno;
using Brideno.Registrators.Horiz;
using RalnoRia; 
using System.Collections.Generic; 
using System.Collections.ObjectModel; 
using System.IO;
using System.Windows;
using System.Windows.Controls;


namespace BrineNor.Horiz
{
    /// <summary>
    /// Логика взаимодействия для HorizAdapetrEditorWindow.xaml
    /// </summary>
    public partial class HorizAdapetrEditorWindow : Window
    {
        public HorizAdapetrEditorWindow()
        {
            InitializeComponent();
            UpdateList();
            DataContext = this;
        }


        public ObservableCollection<HorizAdapter> Items { get; set; } = new ObservableCollection<HorizAdapter>();


        private void UpdateList()
        {
            Items.Clear();
            foreach (var a in HorizAdapters.GetAdapters())
            {
                Items.Add(a);
            }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        { 
            if (AsmItems_listView.SelectedItems.Count > 0)
            {
                // Only the first selected entry is acted on, and a selection that is not a
                // HorizAdapter is ignored.
                var item = AsmItems_listView.SelectedItems[0] as HorizAdapter;

                if (item != null)
                {
                    File.Delete(item.FileName);
                    UpdateList(); 
                }
            }
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // Loc picks the English or Russian text. The new adapter gets a default name and is
            // saved only if the dialog is confirmed.
            var a = new HorizAdapter() { Name = Brideno.StringExtentions.Loc("New", "Новый") };
            if (new HorizAdapterParamsWindow(a).ShowDialogGetOwner().GetValueOrDefault())
            {
                a.Save();
                UpdateList();
            }
        }

        private void Edit()
        {
            if (AsmItems_listView.SelectedItems.Count > 0)
            {
                var item = AsmItems_listView.SelectedItems[0] as HorizAdapter;

                if (item != null)
                {
                    var a = item.CloneXml() as HorizAdapter;
                    if (new HorizAdapterParamsWindow(a).ShowDialogGetOwner().GetValueOrDefault())
                    {
                        // The original's file is removed before the edited copy is saved, so only
                        // the edited version stays on disk, whatever file Save writes.
                        File.Delete(item.FileName);
                        a.Save();
                        UpdateList();
                    }
                }
            }
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            Edit(); 
        }
    }
}
