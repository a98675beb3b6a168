using System.Windows.Forms.Integration;

namespace BrineNor
{
    /// <summary>
    /// Host of a plug-in's WinForms panel in a WPF window (side panel, acoustics, spectra).
    /// </summary>
    public class WindowsFormsHostEx : WindowsFormsHost
    {
    }
}
