using System.Windows.Forms;
using Brideno.Databases;
using Brideno.Endoscope.Scan;
using Brideno.Plugins;
using Brideno.Registration;
using Kaskad;
using Kaskad.Storage;

namespace Brideno.Plugins
{
    /// <summary>
    /// Прибор AKC-48
    /// </summary>
    public class AKC48_Kiev : BasePlugin
    {
        private AKC48_KievControl _ui_AKC;

        /// <summary>
        /// Проверка списка зондов
        /// </summary>
        /// <param name="param">список зондов</param>
        /// <returns>AK-control</returns>
        public override object GetAcControl(object param)
        {
            // The stored field is returned as is. The probe list in param is ignored, and no new
            // control is created here.
            return _ui_AKC;
        }

        /// <summary>
        /// Инструмент получил согласия обмена.
        /// </summary>
        public override void RegistratorConnected()
        {
        }

        /// <summary>
        /// Инструмент потерял согласие обмена.
        /// </summary>
        public override void RegistratorDisconnected()
        {
        }
    }
}
