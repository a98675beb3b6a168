// Mono only: a plain stand-in of WPF's PresentationFramework (Mono has no WPF). It declares the
// types the program's WPF code touches on its WinForms paths, so that code loads and runs: windows
// keep their state and raise their events but render nothing, and XAML is not loaded
// (Application.LoadComponent leaves the named parts unset). On Windows the real assembly in the GAC
// is loaded instead (same identity).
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
    }

    public class Application
    {
        public static Application Current { get; private set; }
        public Threading.Dispatcher Dispatcher => null;
        public static void LoadComponent(object component, Uri resourceLocator) { }
    }

    public class Window : Controls.ContentControl
    {
        public string Title { get; set; }
        public bool Topmost { get; set; }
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
    public class UserControl : ContentControl { }
    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;
    }
    public class TabControl : ItemsControl { }
}
