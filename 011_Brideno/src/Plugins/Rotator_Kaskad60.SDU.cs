using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Тип события нажатия кнопки (разм-е, замер, ...)
    /// </summary>
    public enum KaskadOpenCloseAction { Open, Close, Cancel }

}
