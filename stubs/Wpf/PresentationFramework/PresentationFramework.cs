// Mono only: a plain stand-in of WPF's PresentationFramework (Mono has no WPF). It declares the
// types the program's WPF code touches on its WinForms paths, so that code loads and runs: windows
// keep their state and raise their events but render nothing, and XAML is not loaded
// (Application.LoadComponent gives each named part a plain element of its type). On Windows the
// real assembly in the GAC is loaded instead (same identity).
using System.ComponentModel;
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public object Tag { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        // No XAML is loaded, so no resource is found.
        public object TryFindResource(object resourceKey) => null;
    }

    public class FrameworkTemplate : DependencyObject { }
    public class DataTemplate : FrameworkTemplate { }

    public class Application
    {
        public static Application Current { get; private set; }
        public Threading.Dispatcher Dispatcher => null;
        // The named parts the generated code declares (internal fields of the framework's element
        // types) get plain elements, as the markup would make them; their events are not hooked.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            for (var t = component.GetType(); t != null && t.Assembly != typeof(Application).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsAssembly && f.FieldType.Assembly == typeof(Application).Assembly && typeof(FrameworkElement).IsAssignableFrom(f.FieldType)
                        && !f.FieldType.IsAbstract && f.GetValue(component) == null)
                        f.SetValue(component, Activator.CreateInstance(f.FieldType));
        }
    }

    public class Window : Controls.ContentControl
    {
        public string Title { get; set; }
        public bool Topmost { get; set; }
        public Window Owner { get; set; }
        public event CancelEventHandler Closing;
        public event EventHandler Closed;
        public void Show() => IsVisible = true;
        public void Hide() => IsVisible = false;
        public bool? ShowDialog() { IsVisible = true; return false; }
        public void Close()
        {
            var e = new CancelEventArgs();
            Closing?.Invoke(this, e);
            if (e.Cancel) return;
            IsVisible = false;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;
    }
    public class ToggleButton : ButtonBase { public bool? IsChecked { get; set; } }
    public class Selector : ItemsControl { public object SelectedItem { get; set; } public int SelectedIndex { get; set; } = -1; }
    public class RangeBase : Control { public double Value { get; set; } public double Minimum { get; set; } public double Maximum { get; set; } = 1; }
    public class ScrollBar : RangeBase { }
    public class TextBoxBase : Control { }
}

namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement { }
    public sealed class Line : Shape { }
    public sealed class Polyline : Shape { }
    public sealed class Ellipse : Shape { }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, Globalization.CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, Globalization.CultureInfo culture);
    }
}

namespace System.Windows.Markup
{
    public interface IStyleConnector { void Connect(int connectionId, object target); }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement { }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class ItemsControl : Control { }
    public class HeaderedItemsControl : ItemsControl { public object Header { get; set; } }
    public class HeaderedContentControl : ContentControl { public object Header { get; set; } }
    public class UserControl : ContentControl { }
    public class Button : Primitives.ButtonBase { }
    public class CheckBox : Primitives.ToggleButton { }
    public class RadioButton : Primitives.ToggleButton { }
    public class Panel : FrameworkElement { }
    public class StackPanel : Panel { }
    public class Grid : Panel { }
    public class Canvas : Panel { }
    public class DockPanel : Panel { }
    public class Decorator : FrameworkElement { }
    public class Border : Decorator { }
    public class TextBlock : FrameworkElement { public string Text { get; set; } }
    public class Image : FrameworkElement { public Media.ImageSource Source { get; set; } }
    public class TextBox : Primitives.TextBoxBase { public string Text { get; set; } }
    public class RichTextBox : Primitives.TextBoxBase { }
    public class ComboBox : Primitives.Selector { }
    public class ListBox : Primitives.Selector { }
    public class ListView : ListBox { public ViewBase View { get; set; } }
    public class DataGrid : Primitives.Selector { }
    public class TabItem : HeaderedContentControl { }
    public class GroupBox : HeaderedContentControl { }
    public class ScrollViewer : ContentControl { }
    public class ToolTip : ContentControl { }
    public class Menu : ItemsControl { }
    public class MenuItem : HeaderedItemsControl { }
    public class ProgressBar : Primitives.RangeBase { public bool IsIndeterminate { get; set; } }
    public class Slider : Primitives.RangeBase { }
    public class DatePicker : Control { }
    public class ViewBase : DependencyObject { }
    public class GridView : ViewBase { }
    public class GridViewColumn : DependencyObject { }
    public class GridViewColumnHeader : Primitives.ButtonBase { }
    public class SelectionChangedEventArgs : RoutedEventArgs { }
    public class TextChangedEventArgs : RoutedEventArgs { }
    public class TabControl : ItemsControl { }
}
