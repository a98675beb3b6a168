// Mono only: a plain stand-in of WPF's PresentationCore (Mono has no WPF). It declares the types the
// program's WPF code touches on its WinForms paths, so that code loads and runs; it renders nothing.
// On Windows the real assembly in the GAC is loaded instead (same identity).
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media
{
    public abstract class Visual : DependencyObject { }
}

namespace System.Windows
{
    public class UIElement : Media.Visual
    {
        public Visibility Visibility { get; set; }
        public bool IsEnabled { get; set; } = true;
        public bool IsVisible { get; protected set; }
    }

    public enum Visibility { Visible, Hidden, Collapsed }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}

namespace System.Windows.Interop
{
    public interface IWin32Window { IntPtr Handle { get; } }
}
