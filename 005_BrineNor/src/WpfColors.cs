using System.Windows.Media;

namespace BrineNor
{
    /// <summary>
    /// Brushes of the device test windows (window, group and control backgrounds).
    /// </summary>
    public static class WpfColors
    {
        public static SolidColorBrush BackColor { get; } = new SolidColorBrush(Color.FromRgb(0xF0, 0xF0, 0xF0));
        public static SolidColorBrush GroupBackColor { get; } = new SolidColorBrush(Colors.White);
        public static SolidColorBrush ControlBackColor { get; } = new SolidColorBrush(Color.FromRgb(0xD0, 0xD0, 0xD0));
    }
}
