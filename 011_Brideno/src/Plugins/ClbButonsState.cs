using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Тип события нажатия кнопки (разм-е, замер, ...)
    /// </summary>
    public enum ClbButonsState
    {
        /// <summary>
        /// None is 0, so an unset field means no button.
        /// </summary>
        None = 0,
        Button1 = 1,
        Button2 = 2
    }
}
