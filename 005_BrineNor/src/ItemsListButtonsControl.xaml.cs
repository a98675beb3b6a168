using RalnoRia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BrineNor
{
    /// <summary>
    /// Gives true only for an int above 0. Index 0, -1 (no selection) and any non-int value all
    /// give false.
    /// </summary>
    public class IndexToBooleanConverter : IValueConverter
    {
        // Этот метод вызывается при преобразовании значения из источника данных в целевое свойство.
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Проверяем, является ли значение числом (SelectedIndex имеет тип int)
            if (value is int index)
            {
                // Возвращаем true если индекс больше 0 (не нулевой), иначе false
                return index > 0;
            }

            // Если значение не int, вернуть false
            return false;
        }

        // Этот метод вызывается при обратном преобразовании из целевого свойства в источник данных.
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Обратное преобразование не поддерживается
            throw new NotSupportedException();
        }
    }



    /// <summary>
    /// Логика взаимодействия для ItemsListButtonsControl.xaml
    /// </summary>
    public partial class ItemsListButtonsControl : UserControl
    {
        // Dependancy property через которую в компонент можно передать список
        public static readonly DependencyProperty ConfirmDeleteProperty = DependencyProperty.Register(nameof(ConfirmDelete), typeof(bool), typeof(ItemsListButtonsControl), new PropertyMetadata(true));
        public static readonly DependencyProperty ArrowsVisibleProperty = DependencyProperty.Register(nameof(ArrowsVisible), typeof(bool), typeof(ItemsListButtonsControl), new PropertyMetadata(true));
        public static readonly DependencyProperty NewItemVisibleProperty = DependencyProperty.Register(nameof(NewItemVisible), typeof(bool), typeof(ItemsListButtonsControl), new PropertyMetadata(true));
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(nameof(Items), typeof(Brideno.IItemsCollection), typeof(ItemsListButtonsControl), new PropertyMetadata(null));
        public static readonly DependencyProperty ListBoxItemsProperty = DependencyProperty.Register(nameof(ListBoxItems), typeof(ItemCollection), typeof(ItemsListButtonsControl), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(nameof(SelectedItems), typeof(IList), typeof(ItemsListButtonsControl), new PropertyMetadata(null));


        /// <summary>
        /// Конструктор
        /// </summary>
        public ItemsListButtonsControl()
        {
            InitializeComponent();

            // The control's root element uses the control as its DataContext, so its XAML bindings
            // resolve against its own properties. Bindings a host puts on this control resolve
            // against the host's inherited DataContext.
            if (this.Content is FrameworkElement root) root.DataContext = this;
        }

        /// <summary>
        /// Обновить доступность кнопок по выделению
        /// </summary>
        public void UpdateSelection()
        {
            // Up is enabled only for a single selected item that is not first in the view. Down is
            // enabled only when it is not last. With 5 items, index 4 disables Down. An item not
            // found gives -1, which disables Up but leaves Down enabled.
            UpButton.IsEnabled = SelectedItems.Count == 1 && ListBoxItems.IndexOf(SelectedItems[0]) > 0;
            DownButton.IsEnabled = SelectedItems.Count == 1 && ListBoxItems.IndexOf(SelectedItems[0]) < ListBoxItems.Count - 1;
            DeleteButton.IsEnabled = SelectedItems.Count > 0;
        }


        /// <summary>
        /// Нужно ли подтверждение на удаление
        /// </summary>
        public bool ConfirmDelete { get => (bool)GetValue(ConfirmDeleteProperty); set => SetValue(ConfirmDeleteProperty, value); }
        /// <summary>
        /// Можно ли перемещать объекты списка
        /// </summary>
        public bool ArrowsVisible { get => (bool)GetValue(ArrowsVisibleProperty); set => SetValue(ArrowsVisibleProperty, value); }
        /// <summary>
        /// Может ли пользователь создавать новый объект в списке
        /// </summary>
        public bool NewItemVisible { get => (bool)GetValue(NewItemVisibleProperty); set => SetValue(NewItemVisibleProperty, value); }


        /// <summary>
        /// Список объектов
        /// </summary>
        public Brideno.IItemsCollection Items { get => (Brideno.IItemsCollection)GetValue(ItemsProperty); set => SetValue(ItemsProperty, value); }

        /// <summary>
        /// Коллекция элементов списка на форме
        /// </summary>
        public ItemCollection ListBoxItems { get => (ItemCollection)GetValue(ListBoxItemsProperty); set => SetValue(ListBoxItemsProperty, value); }

        /// <summary>
        /// Выделенные объекты
        /// </summary>
        public IList SelectedItems { get => (IList)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }


        /// <summary>
        /// Указывает на то что поьзователь хочет вставить новый объект
        /// </summary>
        public event EventHandler<RoutedEventArgs> AddClicked;
        /// <summary>
        /// Срабатывает при удалении объекта
        /// </summary>
        public event EventHandler<EventArgs> Deleted;
        /// <summary>
        /// Срабатывает при очистке всех объектов
        /// </summary>
        public event EventHandler<EventArgs> Cleared;

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // The original click arguments are passed on to handlers unchanged.
            AddClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Процедура выполняет удаление объектов
        /// </summary>
        public void DeleteSelected()
        {
            // With an empty selection nothing happens and no dialog is shown.
            if (SelectedItems.Count > 0)
            {
                string s = "";
                if (SelectedItems.Count > 1)
                { s = "Удалить элементы (" + SelectedItems.Count + ") ?"; }
                else
                { s = "Удалить  " + SelectedItems[0] + "?"; }

                // Ask only when ConfirmDelete is set. A dialog that returns null counts as a
                // refusal, so nothing is removed.
                if (ConfirmDelete && !MessageBoxWindow.Question(Window.GetWindow(this), s, "Подтверждение", MessageBoxWindow.IconImage.Question, false).GetValueOrDefault())
                { return; }

                // Copy the selection into an array first, so the loop does not depend on
                // SelectedItems staying the same while items are removed from the list.
                object[] os = new object[SelectedItems.Count];
                SelectedItems.CopyTo(os, 0);
                foreach (var o in os)
                {
                    Items.GetList().Remove(o);
                    // Deleted fires once per removed item, after its removal, with the removed
                    // item as sender rather than this control.
                    Deleted?.Invoke(o, EventArgs.Empty);
                }
                // Null-conditional, so an unbound ListBoxItems skips the refresh after deletion.
                ListBoxItems?.Refresh();
            }
        }

        /// <summary>
        /// Процедура выполняет удаление всех объектов
        /// </summary>
        public void ClearAll()
        {
            if (Items.GetList().Count > 0)
            {
                string s = "Удалить элементы (" + Items.GetList().Count + ") ?";

                // Clearing always asks for confirmation, whatever ConfirmDelete says. A null
                // result counts as No.
                if (!MessageBoxWindow.Question(Window.GetWindow(this), s, "Подтверждение", MessageBoxWindow.IconImage.Question, false).GetValueOrDefault())
                { return; }

                Items.GetList().Clear();
                // Refresh runs before Cleared, so handlers already see the emptied view.
                ListBoxItems.Refresh();
                Cleared?.Invoke(this, EventArgs.Empty);
            }
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            DeleteSelected();
        }

        private void MoveSelectedItem(int inc)
        {
            if (SelectedItems.Count != 1) return;
            object o = SelectedItems[0];
            // The position is taken from the source list, not from the view. An item missing from
            // Items is left where it is.
            int i = Items.GetList().IndexOf(o);
            if (i == -1) return;
            i += inc;
            // Moves past either end are ignored. With 3 items, moving the item at 2 down gives 3,
            // which is above 2, so nothing happens.
            if (i < 0 || i > Items.GetList().Count - 1) return;
            // Remove shifts later items back by one, so inserting at the new index lands o just
            // past its old neighbour. Moving down from 1: after removal the neighbour sits at 1,
            // and o is inserted at 2.
            Items.GetList().Remove(o);
            Items.GetList().Insert(i, o);
            ListBoxItems.Refresh();
            // Select the moved item again, so the selection follows it and a repeated click keeps
            // moving the same item.
            SelectedItems.Clear();
            SelectedItems.Add(o);
        }

        private void UpButton_Click(object sender, RoutedEventArgs e)
        {
            MoveSelectedItem(-1);
        }

        private void DownButton_Click(object sender, RoutedEventArgs e)
        {
            MoveSelectedItem(1);
        }
    }
}
