/*
 * Sorts ListView grid columns when a header is clicked. GridColumnSorter.Sort picks a direction,
 * then either installs the ComparerWithDirection attached to the column or sorts the default
 * collection view by a property path. The sorter remembers the last header and direction between
 * calls, so one instance should serve one list.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BrineNor
{
    /// <summary>
    /// Subclasses implement Compare and must read Direction themselves, because Sort sets Direction
    /// and installs the comparer as CustomSort instead of adding a SortDescription.
    /// </summary>
    public abstract class ComparerWithDirection : IComparer
    {
        public abstract int Compare(object x, object y);
        public ListSortDirection Direction { get; set; }

        /// <summary>
        /// Attached to a GridViewColumn, this comparer replaces property-path sorting; the default
        /// null means path sorting is used.
        /// </summary>
        public static readonly DependencyProperty CustomComparerProperty = DependencyProperty.RegisterAttached("CustomComparer", typeof(ComparerWithDirection), typeof(ComparerWithDirection), new PropertyMetadata(null));
        public static void SetCustomComparer(DependencyObject element, ComparerWithDirection value)
        {
            element.SetValue(CustomComparerProperty, value);
        }
        public static ComparerWithDirection GetCustomComparer(DependencyObject element)
        {
            return (ComparerWithDirection)element.GetValue(CustomComparerProperty);
        }
    }

    public class GridColumnSorter
    {
        GridViewColumnHeader _lastHeaderClicked;
        ListSortDirection _lastDirection;

        public void Sort(ListView listView, GridViewColumnHeader headerClicked)
        {
            // Padding is the empty header area past the last column; clicks there are ignored and
            // leave the stored state unchanged.
            if (headerClicked != null && listView != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                ListSortDirection direction;
                // Clicking A gives ascending, A again gives descending, then B gives ascending.
                if (headerClicked != _lastHeaderClicked)
                {
                    direction = ListSortDirection.Ascending;
                }
                else
                {
                    if (_lastDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }
                }
                Binding columnBinding = headerClicked.Column.DisplayMemberBinding as Binding;
                ComparerWithDirection comparer = ComparerWithDirection.GetCustomComparer(headerClicked.Column);
                ListCollectionView lcv = (System.Windows.Data.CollectionViewSource.GetDefaultView(listView.ItemsSource) as System.Windows.Data.ListCollectionView);
                // Both sort mechanisms are reset, so a previous column's sort cannot linger
                // alongside the new one.
                lcv.SortDescriptions.Clear();
                lcv.CustomSort = null;
                if (comparer != null)
                {
                    comparer.Direction = direction;
                    lcv.CustomSort = comparer;
                }
                else
                {
                    // Without a plain Binding, the header caption is used as the key.
                    string sortBy = columnBinding?.Path.Path ?? headerClicked?.Content?.ToString(); 
                    // Display strings and header captions are mapped to their sortable value
                    // properties, so dates and numbers sort by value, not as text.
                    if (sortBy == "DateString") sortBy = "Date";
                    if (sortBy == "EndDateString") sortBy = "EndDate";
                    if (sortBy == "SquareString") sortBy = "SquareSortVal";
                    if (sortBy == "Square" || sortBy == "Площадь") sortBy = "SquareSortVal";
                    if (sortBy == "PriceString" || sortBy == "Цена") sortBy = "PriceSortVal";
                    if (sortBy == "IrrPriceString" || sortBy == "Цена в рекламе") sortBy = "IrrPriceSortVal";

                    // A null key leaves the view unsorted.
                    if (sortBy != null)
                    {
                        SortDescription sd = new SortDescription(sortBy, direction);
                        lcv.SortDescriptions.Add(sd);
                    }
                }
                lcv.Refresh();
                // The header and direction are stored only after sorting, so the next click on
                // this header reverses the order.
                _lastHeaderClicked = headerClicked;
                _lastDirection = direction;
            }
        }

    }
}
