/*
 * Edits an item collection: a list box shows its items, one selected item goes to the main
 * property grid, and several go to the multi-object grid. Add, paste, copy, delete and clear all
 * act on the list. The List dependency property is the source, and both its setter and its change
 * callback refresh ListCollection, which raises PropertyChanged for bindings. Each addition adds
 * to the underlying list, refreshes the list box, raises Added and then calls
 * List.SomePropertyChanged. Edits from either grid are re-raised through PropertyValueChanged.
 */
using Brideno;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Brideno.Controls;
using Xceed.Wpf.Toolkit.PropertyGrid;

namespace BrineNor
{
    public partial class ItemsListEditorControl : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        
        public ItemsListEditorControl()
        {
            InitializeComponent();
        }

        public bool ArrowsVisible
        {
            get { return (bool)GetValue(ArrowsVisibleProperty); }
            set { SetValue(ArrowsVisibleProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so the arrow buttons show unless a caller turns them off.
        /// </summary>
        public static readonly DependencyProperty ArrowsVisibleProperty =
            DependencyProperty.Register("ArrowsVisible", typeof(bool), typeof(ItemsListEditorControl), new PropertyMetadata(true));

        public static readonly DependencyProperty ListProperty =
            DependencyProperty.Register("List", typeof(IItemsCollection), typeof(ItemsListEditorControl),
            new PropertyMetadata(new PropertyChangedCallback(ItemsListEditorControl.OnListPropertyChanged)));

		/// <summary>
		/// Runs when List changes through a binding or SetValue, which bypass the CLR setter below.
		/// A null new value leaves ListCollection as it was.
		/// </summary>
		private static void OnListPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is IItemsCollection list)
			{
				var ctrl = d as ItemsListEditorControl;
				if (ctrl != null)
					ctrl.ListCollection = list.GetList();
			}
            
        }

        public IItemsCollection List
        {
            get { return (IItemsCollection)GetValue(ListProperty); }
            // Direct assignment updates ListCollection here too, and a null value clears it.
            set
            {
                SetValue(ListProperty, value);
				ListCollection = value?.GetList();
            }
        }

        private IEnumerable _ListCollection;

        /// <summary>
        /// Holds the plain list returned by List.GetList(); the PropertyChanged notification lets
        /// bound views pick up a new list.
        /// </summary>
        public IEnumerable ListCollection
        {
            get { return _ListCollection;}
			set {
                _ListCollection = value;
                OnPropertyChanged(nameof(ListCollection));
                
            } 
        }

		/// <summary>
		/// Exactly one selected item shows the main grid and more than one shows the multi-object
		/// grid. With nothing selected neither branch runs, so both grids keep their previous
		/// visibility.
		/// </summary>
		private async void ItemsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ListButtonsControl.UpdateSelection();
            if (ItemsListBox.SelectedItems.Count == 1)
            {
                MainPropertyGrid.Visibility = Visibility.Visible;
                MultiObjectPropertyGrid.Visibility = Visibility.Collapsed;

                MainPropertyGrid.SelectedObject = ItemsListBox.SelectedItem;
                // Hides the main grid when the single selected item is null.
                MainPropertyGrid.Visibility = ItemsListBox.SelectedItem != null ? Visibility.Visible : Visibility.Collapsed;
            }
            if (ItemsListBox.SelectedItems.Count > 1)
            {
                MainPropertyGrid.Visibility = Visibility.Collapsed;
                MultiObjectPropertyGrid.Visibility = Visibility.Visible;
                await MultiObjectPropertyGrid.SetSelectedObjects(ItemsListBox.SelectedItems.Cast<object>().ToArray());
            }
        }

        private object MakeNewItem(IItemsCollection list)
        {
            return list.NewItem();
        }

        public event EventHandler<TryGetNewItemEventArgs> TryGetNewItem;
        public event EventHandler<EventArgs> Cleared;
        public event EventHandler<AddItemEventArgs> Added;
        public event EventHandler<EventArgs> Deleted;

		/// <summary>
		/// TryGetNewItem subscribers may cancel or supply an item. A supplied item is used only if
		/// List.DataTypeSupported accepts its type; otherwise List.NewItem() is asked for one. A
		/// null result adds nothing.
		/// </summary>
		private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            var args = new TryGetNewItemEventArgs();
            TryGetNewItem?.Invoke(this, args);
            if (args.Cancel)
                return;

            var item = args.NewItem != null && List.DataTypeSupported(args.NewItem.GetType()) ? args.NewItem : MakeNewItem(List);
            if (item == null)
                return;
            List.GetList().Add(item);
            // The item is added to the underlying list directly, so the list box must re-read its
            // items before the new item can be selected.
            ItemsListBox.Items.Refresh();
            ItemsListBox.SelectedItem = item;

            // The sender passed to Added is the new item, not this control.
            Added?.Invoke(item, new AddItemEventArgs());

			List.SomePropertyChanged();
		}

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            ListButtonsControl.DeleteSelected();
        }

        public event EventHandler<GridPropertyChangedEventArgs> PropertyValueChanged;
        

        /// <summary>
        /// Refreshes the list box so item text reflects the edited property. PropertyName and
        /// NewValue are filled only when the change came from a PropertyItem; otherwise subscribers
        /// get empty args.
        /// </summary>
        private void MainPropertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            ItemsListBox.Items.Refresh();
            
            var args = new GridPropertyChangedEventArgs();
            
			if (e.OriginalSource is PropertyItem propItem)
            {
                args.PropertyName = propItem.PropertyName;
                args.NewValue = e.NewValue;
            }
            PropertyValueChanged?.Invoke(sender, args);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Forces ItemsSource to re-read its binding once the control is loaded.
            ItemsListBox.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
        }

        private void ClearItems_Click(object sender, RoutedEventArgs e)
        {
            ListButtonsControl.ClearAll();
        }

        private void CopyItem_Click(object sender, RoutedEventArgs e)
        {
            // Copies the selection into an array sized to the selected count before handing it to
            // MyClipBoard.
            var objs = new object[ItemsListBox.SelectedItems.Count];
            ItemsListBox.SelectedItems.CopyTo(objs, 0);
            MyClipBoard.SetObjects(objs);
        }

        /// <summary>
        /// Pastes each non-null clipboard object whose type the list supports, skipping the rest.
        /// For example, if an object's ToString matches that of an item already in the list and it
        /// implements IHasName, its Name gets "_copy" appended before it is added. Each pasted item
        /// raises Added with Pasted set and calls SomePropertyChanged.
        /// </summary>
        private void PasteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var buf = MyClipBoard.GetObjects();
            if (buf == null || buf.Length == 0)
                return;

            foreach (var each in buf)
            {
                if (each == null)
                    continue;

                if (List.DataTypeSupported(each.GetType()))
                {
                    var exist = false;
                    foreach (var item in List.GetList())
                    {
                        if (item.ToString() == each.ToString())
                            exist = true;
                    }

                    if (exist && each is IHasName)
                        (each as IHasName).Name += "_copy";

                    List.GetList().Add(each);

                    ItemsListBox.Items.Refresh();
                    Added?.Invoke(each, new AddItemEventArgs() { Pasted = true } );
                    List.SomePropertyChanged();
                }
            }
        }

		private void ContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			// Paste is enabled only when the clipboard holds data that MyClipBoard accepts for
			// this List.
			PasteMenuItem.IsEnabled = MyClipBoard.CheckDataSupportedForList(List);
		}

        /// <summary>
        /// Multi-object grid changes pass through with their original args, unlike main grid
        /// changes, which are rebuilt.
        /// </summary>
        private void MultiObjectPropertyGrid_PropertyChanged(object sender, GridPropertyChangedEventArgs e)
        {
            PropertyValueChanged?.Invoke(sender, e);
        }

        private void ListButtonsControl_Deleted(object sender, EventArgs e)
        {
            Deleted?.Invoke(sender, e);
        }

        private void ListButtonsControl_Cleared(object sender, EventArgs e)
        {
            Cleared?.Invoke(sender, e);
        }
    }
}
