/*
 * Checklist dialog: the input items are wrapped in CheckableObject entries that carry a check flag
 * and a display name and are bound to ItemsControl, and SelectedObjects collects the wrapped
 * objects whose flag is set. Callers build it with items and an initial check state, can adjust
 * checks with SetSelected, show it modally and read SelectedObjects after OK.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для ItemsSelectionWindow.xaml
    /// </summary>
    public partial class ItemsSelectionWindow : Window
    {
        /// <summary>
        /// Null when the window is built with the parameterless constructor, which is why the
        /// select-all handlers test it.
        /// </summary>
        List<CheckableObject> Items;

        public ItemsSelectionWindow()
        {
            InitializeComponent();
        }

        public static List<T> ShowSelectionDialog<T>(Window owner, IEnumerable items, bool selected, string title = null)
        {
            var frm = new ItemsSelectionWindow(items, selected) { Owner = owner };
            if (title != null)
                frm.Title = title;
            
            // On OK, Cast<T> throws if any checked object is not a T.
            if (frm.ShowDialog() == true)
                return frm.SelectedObjects.Cast<T>().ToList();
            return null;
        }

        public ItemsSelectionWindow(IEnumerable items, bool selected)
        {
            InitializeComponent();
            Items = items.Cast<object>().Select(o => new CheckableObject { Object = o, Checked = selected }).ToList();
            ItemsControl.ItemsSource = Items;
        }

        public List<object> SelectedObjects
        {
            // Reads the bound items in display order rather than the Items field, and unwraps only
            // the checked entries.
            get { return ItemsControl.Items.Cast<CheckableObject>().Where(o => o.Checked).Select(o => o.Object).ToList(); }
        }

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Window_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        private void SelectAll_Button_Click(object sender, RoutedEventArgs e)
        {
            if (Items != null)
            {
                foreach (var co in Items)
                    co.Checked = true;

                // CheckableObject raises no change notifications, so the list is refreshed to show
                // the new check states.
                this.ItemsControl.Items.Refresh();
            }
        }

        private void UnselectAll_Button_Click(object sender, RoutedEventArgs e)
        {
            if (Items != null)
            {
                foreach (var co in Items)
                    co.Checked = false;

                this.ItemsControl.Items.Refresh();
            }
        }


        public void SetSelected(List<object> filter)
        {
            foreach (var co in Items)
                co.Checked = filter.Contains(co.Object);

            ItemsControl.Items.Refresh();
        }
        
        /// <summary>
        /// Wrapper whose Name comes from IHasName when the object implements it, otherwise from
        /// ToString, and is null for a null object.
        /// </summary>
        private class CheckableObject
        {
            public bool Checked { get; set; }
            public object Object { get; set; }

            public string Name
            {
                get { return Object is IHasName ? ((IHasName)Object).Name : Object?.ToString(); }
            }

        }
    }
}
