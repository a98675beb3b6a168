// Mono only: a plain stand-in of WPF's WindowsFormsIntegration (Mono has no WPF): the host control
// keeps the WPF element it is given and shows nothing. On Windows the real assembly in the GAC is
// loaded instead (same identity).
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
        public UIElement Child { get; set; }
        public static void EnableModelessKeyboardInterop(Window window) { }
    }

    public class WindowsFormsHost : FrameworkElement
    {
        public Control Child { get; set; }
    }
}
