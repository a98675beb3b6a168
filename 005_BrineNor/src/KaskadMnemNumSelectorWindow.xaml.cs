/*
 * A modal dialog listing the KaskadIdSimulatorItem objects it is given. The Items property holds
 * the same list instance that was passed in and bound to the list view. After ShowDialog returns
 * true, the caller reads that list directly.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Brideno.Plugins;
using Brideno;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для KaskadMnemNumSelectorWindow.xaml
    /// </summary>
    public partial class KaskadMnemNumSelectorWindow : Window
    {
        public List<KaskadIdSimulatorItem> Items { get; }

        public KaskadMnemNumSelectorWindow(List<KaskadIdSimulatorItem> items)
        {
            InitializeComponent();
            Items = items;
            ItemsListView.ItemsSource = Items;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
