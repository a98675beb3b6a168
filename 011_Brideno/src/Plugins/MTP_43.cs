using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    /// Плагин регистратора МТП-4-3
    /// </summary>
    public class MTP_43 : BasePlugin
    {
        /// <summary>
        /// Боковая панель
        /// </summary>
        MTP_43_Control sidePanel = null;

        /// <summary>
        /// Боковая панель приложения
        /// </summary>
        /// <returns></returns>
        public override object GetSidePanelControl()
        {
            // Returns null even though sidePanel is declared, so the host gets no side panel from
            // this plug-in.
            return null;
        }

        /// <summary>
        /// Получены данные
        /// </summary>
        /// <param name="raw"></param>
        public override void RegDataReceived(RegData raw)
        {
        }
    }
}
