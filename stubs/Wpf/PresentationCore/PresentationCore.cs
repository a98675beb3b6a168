// Mono only: a plain stand-in of WPF's PresentationCore (Mono has no WPF). It declares the types the
// program's WPF code touches on its WinForms paths, so that code loads and runs; it renders nothing.
// On Windows the real assembly in the GAC is loaded instead (same identity).
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media
{
    public abstract class Visual : DependencyObject { }

    public struct Color
    {
        public byte A, R, G, B;
        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color { A = a, R = r, G = g, B = b };
        public static Color FromRgb(byte r, byte g, byte b) => FromArgb(255, r, g, b);
    }

    public abstract class Brush : Animation.Animatable { }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        protected override Freezable CreateInstanceCore() => new SolidColorBrush();
    }

    public abstract class ImageSource : Animation.Animatable { }
}

namespace System.Windows.Media.Animation
{
    public abstract class Animatable : Freezable { }

    public class DoubleAnimation : Animatable
    {
        protected override Freezable CreateInstanceCore() => new DoubleAnimation();
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource { }

    public sealed class WriteableBitmap : BitmapSource
    {
        protected override Freezable CreateInstanceCore() => this;
    }
}

namespace System.Windows.Input
{
    public class InputEventArgs : RoutedEventArgs { }
    public class MouseEventArgs : InputEventArgs { }
    public class MouseButtonEventArgs : MouseEventArgs { }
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
    public sealed class RoutedEvent { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}

namespace System.Windows.Interop
{
    public interface IWin32Window { IntPtr Handle { get; } }
}
