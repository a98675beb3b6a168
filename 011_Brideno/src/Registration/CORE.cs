using System.Drawing;

namespace Brideno.Registration
{
    /// <summary>
    /// Colours of the flat app-bar buttons (CurveTypeSelectorDlg): the system button colours.
    /// </summary>
    public static class CORE
    {
        public static readonly Color APP_BAR_BUTTON_DEFAULT_BG_COLOR = SystemColors.Control;
        public static readonly Color APP_BAR_BUTTON_OVER_BG_COLOR = SystemColors.ControlLight;
        public static readonly Color APP_BAR_BUTTON_PREASED_BG_COLOR = SystemColors.ControlDark;
    }
}
