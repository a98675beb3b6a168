using System.Windows.Media;

namespace RalnoRia
{
    /// <summary>
    /// Colors of the WinForms side (System.Drawing.Color, ARGB numbers such as StandardColors) as
    /// WPF colors for the brushes of the windows.
    /// </summary>
    public static class SystemColorToSolidBrushConverter
    {
        public static Color ColorToColor(System.Drawing.Color c)
        {
            return Color.FromArgb(c.A, c.R, c.G, c.B);
        }

        public static Color Convert(int argb)
        {
            return ColorToColor(System.Drawing.Color.FromArgb(argb));
        }
    }
}
