/*
 * Edits a string array or string list in a dialog for a property grid. The incoming value is
 * copied into an observable collection of StringItem wrappers bound to the ListBox. The add and
 * delete buttons change only that collection, and GetPropertyGridValue builds a new value of the
 * source's shape from it. OK and Cancel set DialogResult, which closes the modal window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Brideno;
using System.Collections.ObjectModel;

namespace BrineNor
{
    /// <summary>
    /// Interaction logic for StringarrayEditorWindow.xaml
    /// </summary>
    public partial class StringArrayEditorWindow : Window, IPropertyGridEditorWindow
    {
        public class StringItem
        {
            public StringItem(string v)
            {
                Value = v;
            }

            public string Value { get; set; }
        }
        /// <summary>
        /// Kept only so that GetPropertyGridValue can choose between returning an array and a list.
        /// </summary>
        object SourceValue;
        ObservableCollection<StringItem> List = new ObservableCollection<StringItem>();

        public StringArrayEditorWindow()
        {
            InitializeComponent();
        }
        public StringArrayEditorWindow(object list)
        {
            InitializeComponent();
            SourceValue = list;
            SetList(list);
            // SetList replaces the collection object, so the binding must be set again after it.
            ListBox.ItemsSource = List;
        }


        public List<string> SelectedStrings => List.Select(i => i.Value).ToList();

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// A value that is neither string[] nor List&lt;string&gt; leaves the current collection
        /// unchanged.
        /// </summary>
        void SetList(object list)
        {
            if (list is string[])
                List = new ObservableCollection<StringItem>((list as string[]).Select(i => new StringItem(i)).ToList());
            if (list is List<string>)
                List = new ObservableCollection<StringItem>((list as List<string>).Select(i => new StringItem(i)).ToList());
        }

        public Task SetPropertyGridValue(object value)
        {
            SourceValue = value;
            SetList(value);
            ListBox.ItemsSource = List;
            return Task.FromResult(0);
        }

        public object GetPropertyGridValue()
        {
            // For example, a two-item string[] source after one add returns a new three-element
            // array; any other source type yields null.
            if (SourceValue is string[])
                return List.Select(i => i.Value).ToArray();
            if (SourceValue is List<string>)
                return List.Select(i => i.Value).ToList();
            return null;
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // An empty text box still adds a row holding an empty string.
            List.Add(new StringItem(NewStringTextBox.Text));
            ScrollViewer.ScrollToEnd();
            NewStringTextBox.Text = "";
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag holds its row, and a missing Tag gives null, which is not in the
            // collection. Rows compare by reference, so the exact row is removed even when texts
            // repeat.
            var b = (sender as System.Windows.Controls.Button)?.Tag as StringItem;
            if (List.Contains(b))
                List.Remove(b);
        }

        public string GetValueText(object value)
        {
            // Values of other types report a count of 0.
            var c = 0;
            if (value is string[])
                c = (value as string[]).Length;
            if (value is List<string>)
                c = (value as List<string>).Count;
            return $"{"Count".Loc("Количество")}: {c}";
        }

        System.Windows.Window IPropertyGridEditorWindow.Owner { get => this.Owner; set => this.Owner = value; }

        bool? IPropertyGridEditorWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
