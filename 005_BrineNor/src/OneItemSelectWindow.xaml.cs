/*
 * Combo-box picker for one item: the constructor binds the items and preselects an index,
 * SelectedItem reads the combo box, and ShowSelectDialog wraps this in a typed modal call that
 * returns default(T) when not confirmed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для OneItemSelectWindow.xaml
    /// </summary>
    public partial class OneItemSelectWindow : Window
    {
        public static T ShowSelectDialog<T>(Window owner,List<T> items, string title, int selectedIndex = 0)
        {
            var frm = new OneItemSelectWindow(items, selectedIndex) { Owner = owner, Title = title };
            if (frm.ShowDialog() == true)
                return (T)frm.SelectedItem;
            return default(T);
        }

        public OneItemSelectWindow(IEnumerable items, int selectedIndex = 0)
        {
            InitializeComponent();
            MainComboBox.ItemsSource = items;
            // The index is applied only for a non-empty list and an index below the count, so 5
            // with three items leaves the selection unset, while -1 passes and clears it.
            if (MainComboBox.Items.Count > 0 && selectedIndex < MainComboBox.Items.Count)
                MainComboBox.SelectedIndex = selectedIndex;
        }

        public object SelectedItem
        {
            get { return MainComboBox.SelectedItem; }
        }


        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}
