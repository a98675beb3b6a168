/*
 * A modal editor for an IItemsCollection, hosted in ListEditorControl. The collection is stored in
 * the constructor and handed to the control once the window has loaded. Every edit, add, delete or
 * clear event sets Changed. If the window is closed without OK after a change, the user is asked
 * whether to save, and the answer becomes the DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RalnoRia;
using Brideno;
using Brideno.Controls;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для ItemsListEditorWindow.xaml
    /// </summary>
    public partial class ItemsListEditorWindow : Window
    {
        IItemsCollection List { get; set; }
        /// <summary>
        /// Once set, this flag is never reset; any edit event marks the list as changed.
        /// </summary>
        bool Changed;

        public ItemsListEditorWindow()
        {
            InitializeComponent();
        }

        public ItemsListEditorWindow(IItemsCollection col)
        {
            InitializeComponent();

            // The window height is limited before the list is attached, which keeps a long list
            // from growing the window unchecked.
            OpenWindowsHelper.LimitWindowHeight(this);

            List = col;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (List != null)
            {
                // The collection is attached only after loading, and only when the collection
                // constructor supplied one.
                ListEditorControl.List = List;
            }
        }

        private void ListEditorControl_PropertyValueChanged(object sender, GridPropertyChangedEventArgs e)
        {
            Changed = true;
        }

        private void ItemsListEditorControl_Added(object sender, AddItemEventArgs e)
        {
            Changed = true;
        }

        private void ItemsListEditorControl_Deleted(object sender, EventArgs e)
        {
            Changed = true;
        }

        private void ItemsListEditorControl_Cleared(object sender, EventArgs e)
        {
            Changed = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This only applies when the window is closing some way other than OK, and only after
            // at least one change.
            if (!(DialogResult == true) && Changed)
            {
                bool? r = MessageBoxWindow.Question("Save changes?".Loc("Сохранить изменения?", "Dəyişikliklər saxıanılsın?"), Title);

                // A null answer (the third choice) keeps the window open. True or false closes it
                // with that result, so the caller saves or discards the changes.
                if (r == null)
                {
                    e.Cancel = true;
                    return;
                }

                DialogResult = r;
            }
        }
    }
}
