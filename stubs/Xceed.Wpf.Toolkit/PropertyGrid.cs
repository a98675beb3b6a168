// Stand-in for the Xceed WPF toolkit's PropertyGrid (Xceed.Wpf.Toolkit.PropertyGrid.*), in the form the
// callers use: one row a property, editors registered by property type, interface or editor name
// (CustumEditorDefenition), template editors from EditorDefinitions, and PropertyValueChanged.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

/// <summary>
/// Which editor (EditorType, an ITypeEditor) serves a property: by its exact type, by an interface its type
/// has, or by name (the EditorName of the property's CustomPropertyGridEditorAttribue).
/// </summary>
public class CustumEditorDefenition
{
    public Type PropertyType { get; set; }
    public Type PropertyTypeInterface { get; set; }
    public string EditorName { get; set; }
    public Type EditorType { get; set; }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid
{
    public delegate void PropertyValueChangedEventHandler(object sender, PropertyValueChangedEventArgs e);

    public class PropertyValueChangedEventArgs : RoutedEventArgs
    {
        public PropertyValueChangedEventArgs(RoutedEvent routedEvent, object source, object oldValue, object newValue)
            : base(routedEvent, source)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public abstract class EditorDefinitionBase { }

    /// <summary>An editor made from a template, for the properties named in TargetProperties.</summary>
    public class EditorTemplateDefinition : EditorDefinitionBase
    {
        /// <summary>Property names or types; in XAML a comma-separated list of names.</summary>
        [TypeConverter(typeof(TargetPropertiesConverter))]
        public List<object> TargetProperties { get; set; } = new List<object>();
        public DataTemplate EditingTemplate { get; set; }

        internal bool Fits(PropertyItem item) => TargetProperties.Any(t =>
            t is Type type ? type.IsAssignableFrom(item.PropertyType) : t?.ToString() == item.PropertyName);
    }

    public class TargetPropertiesConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) =>
            ((string)value).Split(',').Select(n => (object)n.Trim()).Where(n => ((string)n).Length > 0).ToList();
    }

    public class EditorDefinitionCollection : ObservableCollection<EditorDefinitionBase> { }

    /// <summary>
    /// One row of the grid: the property's name and its editor. Setting Value writes the property of the
    /// object and raises PropertyGrid.PropertyValueChanged with this item as OriginalSource.
    /// </summary>
    public class PropertyItem : ContentControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(PropertyItem),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((PropertyItem)d).OnValueChanged(e)));

        bool _loading;

        internal PropertyItem(object instance, PropertyDescriptor descriptor)
        {
            Instance = instance;
            PropertyDescriptor = descriptor;
            _loading = true;
            Value = descriptor.GetValue(instance);
            _loading = false;
        }

        public object Instance { get; }
        public PropertyDescriptor PropertyDescriptor { get; }
        public string PropertyName => PropertyDescriptor.Name;
        public string DisplayName => PropertyDescriptor.DisplayName;
        public string Description => PropertyDescriptor.Description;
        public string Category => PropertyDescriptor.Category;
        public Type PropertyType => PropertyDescriptor.PropertyType;
        public bool IsReadOnly => PropertyDescriptor.IsReadOnly;

        public object Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        /// <summary>Raised after Value changed, for editors that show it.</summary>
        internal event EventHandler ValueShown;

        void OnValueChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!_loading)
            {
                PropertyDescriptor.SetValue(Instance, e.NewValue);
                RaiseEvent(new PropertyValueChangedEventArgs(PropertyGrid.PropertyValueChangedEvent, this, e.OldValue, e.NewValue));
            }
            ValueShown?.Invoke(this, EventArgs.Empty);
        }
    }

    public class CustomPropertyItem : PropertyItem
    {
        internal CustomPropertyItem(object instance, PropertyDescriptor descriptor) : base(instance, descriptor) { }
    }

    public class PropertyGrid : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register("SelectedObject", typeof(object), typeof(PropertyGrid),
            new PropertyMetadata(null, (d, e) => ((PropertyGrid)d).Changed("SelectedObject")));
        public static readonly DependencyProperty IsCategorizedProperty = DependencyProperty.Register("IsCategorized", typeof(bool), typeof(PropertyGrid),
            new PropertyMetadata(true, (d, e) => ((PropertyGrid)d).Changed("IsCategorized")));
        public static readonly RoutedEvent PropertyValueChangedEvent = EventManager.RegisterRoutedEvent("PropertyValueChanged", RoutingStrategy.Bubble,
            typeof(PropertyValueChangedEventHandler), typeof(PropertyGrid));

        static readonly List<CustumEditorDefenition> CustomEditors = new List<CustumEditorDefenition>();

        /// <summary>Adds an editor for every grid of the program; a later one for the same key wins.</summary>
        public static void RegisterCustomEditor(CustumEditorDefenition definition)
        {
            CustomEditors.Insert(0, definition);
        }

        readonly StackPanel _rows = new StackPanel();

        public PropertyGrid()
        {
            Grid.SetIsSharedSizeScope(_rows, true);
            Content = new ScrollViewer { Content = _rows, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            EditorDefinitions.CollectionChanged += (s, e) => Rebuild();
        }

        public object SelectedObject { get => GetValue(SelectedObjectProperty); set => SetValue(SelectedObjectProperty, value); }
        public bool IsCategorized { get => (bool)GetValue(IsCategorizedProperty); set => SetValue(IsCategorizedProperty, value); }
        public EditorDefinitionCollection EditorDefinitions { get; } = new EditorDefinitionCollection();

        public event PropertyValueChangedEventHandler PropertyValueChanged
        {
            add => AddHandler(PropertyValueChangedEvent, value);
            remove => RemoveHandler(PropertyValueChangedEvent, value);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void Changed(string name)
        {
            Rebuild();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        void Rebuild()
        {
            _rows.Children.Clear();
            var obj = SelectedObject;
            if (obj == null) return;
            var items = TypeDescriptor.GetProperties(obj).Cast<PropertyDescriptor>()
                .Where(p => p.IsBrowsable)
                .Select(p => new CustomPropertyItem(obj, p))
                .OrderBy(i => IsCategorized ? CategoryOrder(obj, i.Category) : 0)
                .ThenBy(i => IsCategorized ? i.Category : "")
                .ThenBy(i => Order(i.PropertyDescriptor))
                .ThenBy(i => i.DisplayName)
                .ToList();
            string category = null;
            foreach (var item in items)
            {
                if (IsCategorized && item.Category != category)
                {
                    category = item.Category;
                    _rows.Children.Add(new TextBlock { Text = category, FontWeight = FontWeights.Bold, Background = Brushes.Gainsboro, Padding = new Thickness(2) });
                }
                var row = new Grid();
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "Name" });
                row.ColumnDefinitions.Add(new ColumnDefinition());
                var name = new TextBlock { Text = item.DisplayName, ToolTip = item.Description, Margin = new Thickness(4, 2, 8, 2), VerticalAlignment = VerticalAlignment.Center };
                var editor = ResolveEditor(item);
                Grid.SetColumn(editor, 1);
                row.Children.Add(name);
                row.Children.Add(editor);
                item.Content = row;
                _rows.Children.Add(item);
            }
        }

        /// <summary>The order a property's PropertyOrder attribute (of any namespace) gives it; 0 without one.</summary>
        static int Order(PropertyDescriptor p)
        {
            var a = p.Attributes.Cast<Attribute>().FirstOrDefault(x => x.GetType().Name == "PropertyOrderAttribute");
            var v = a?.GetType().GetProperty("Order")?.GetValue(a);
            return v is int i ? i : 0;
        }

        /// <summary>The place a CategoryOrder attribute of the object's class gives a category; int.MaxValue without one.</summary>
        static int CategoryOrder(object obj, string category) =>
            TypeDescriptor.GetAttributes(obj).OfType<Attributes.CategoryOrderAttribute>().FirstOrDefault(a => a.Name == category)?.Order ?? int.MaxValue;

        /// <summary>The EditorName of the property's editor-name attribute, if it has one.</summary>
        static string EditorName(PropertyDescriptor p)
        {
            foreach (Attribute a in p.Attributes)
                if (a.GetType().GetProperty("EditorName")?.GetValue(a) is string s && s.Length > 0)
                    return s;
            return null;
        }

        FrameworkElement ResolveEditor(PropertyItem item)
        {
            var template = EditorDefinitions.OfType<EditorTemplateDefinition>().FirstOrDefault(d => d.Fits(item));
            if (template?.EditingTemplate?.LoadContent() is FrameworkElement fromTemplate)
            {
                fromTemplate.DataContext = item;
                return fromTemplate;
            }

            var editorName = EditorName(item.PropertyDescriptor);
            var def = CustomEditors.FirstOrDefault(d => editorName != null && d.EditorName == editorName)
                ?? CustomEditors.FirstOrDefault(d => d.PropertyType != null && d.PropertyType == item.PropertyType)
                ?? CustomEditors.FirstOrDefault(d => d.PropertyTypeInterface != null && d.PropertyTypeInterface.IsAssignableFrom(item.PropertyType));
            if (def != null && Activator.CreateInstance(def.EditorType) is ITypeEditor custom)
                return custom.ResolveEditor(item);

            var binding = new Binding("Value") { Source = item, Mode = item.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay };
            var type = Nullable.GetUnderlyingType(item.PropertyType) ?? item.PropertyType;
            if (type == typeof(bool))
            {
                var box = new CheckBox { IsEnabled = !item.IsReadOnly, VerticalAlignment = VerticalAlignment.Center };
                box.SetBinding(CheckBox.IsCheckedProperty, binding);
                return box;
            }
            if (type.IsEnum)
            {
                var combo = new ComboBox { ItemsSource = Enum.GetValues(type), IsEnabled = !item.IsReadOnly };
                combo.SetBinding(ComboBox.SelectedItemProperty, binding);
                return combo;
            }
            if (type == typeof(Color))
            {
                var picker = new ColorPicker { IsEnabled = !item.IsReadOnly, HorizontalAlignment = HorizontalAlignment.Left, Width = 70 };
                picker.SetBinding(ColorPicker.SelectedColorProperty, binding);
                return picker;
            }
            binding.Converter = new DescriptorConverter(item.PropertyDescriptor);
            binding.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            binding.ValidatesOnExceptions = true;
            var text = new TextBox { IsReadOnly = item.IsReadOnly || !item.PropertyDescriptor.Converter.CanConvertFrom(typeof(string)) };
            text.SetBinding(TextBox.TextProperty, binding);
            return text;
        }

        /// <summary>Text to value and back through the property's own TypeConverter.</summary>
        class DescriptorConverter : IValueConverter
        {
            readonly PropertyDescriptor _p;
            public DescriptorConverter(PropertyDescriptor p) { _p = p; }
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
                value == null ? "" : _p.Converter.ConvertToString(null, culture, value);
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
                _p.Converter.ConvertFromString(null, culture, (string)value);
        }
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Editors
{
    /// <summary>Makes the editing control of one property row.</summary>
    public interface ITypeEditor
    {
        FrameworkElement ResolveEditor(PropertyItem propertyItem);
    }
}
