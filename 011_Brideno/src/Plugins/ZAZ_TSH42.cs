using IGK42Lib;
using System.IO;
using System.Windows.Forms;
using GarteDex.DeviceDrivers.Engine.Json;
using Brideno.Engine.Json;
using System.Xml.Serialization;
using GarteDex.DeviceDrivers.Data;
using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    /// Пример реализации интерфейса поддержки пользовательских плагинов
    /// </summary>
    public class ZAZ_TSH42 : BasePlugin
    {
        /// <summary>
        /// This field is never assigned in the shown class and stays null.
        /// </summary>
        private ZAZ_TSH_ACVIEW_Control acViewControl;

        /// <summary>
        /// Each key comes from Runner.Create with a GUID string and a 0 or 1 argument. The keys are
        /// built when the plugin is constructed and are not read anywhere in this class.
        /// </summary>
        private string firstRunnerKey = Runner.Create("a1558e5d-94fe-449c-a1e7-9cbf7da62b03", 1);

        private string secondRunnerKey = Runner.Create("24160c0c-27c7-4fe5-8d18-4016a568d88a", 0);

        private string thirdRunnerKey = Runner.Create("be1a5ee7-80ad-42cb-8b3c-e495b2f49134", 1);

        /// <summary>
        /// Возвращает элемент управления для отображения в панели.
        /// Включается на выбор во вкладках пользовательских настроек
        /// </summary>
        /// <returns>Элемент управления для отображения в панели</returns>
        public override object GetSidePanelControl()
        {
            // Returning null means this plugin offers no control for the side panel.
            return null;
        }

        /// <summary>
        /// Обработка отключения от прибора
        /// </summary>
        public override void RegistratorDisconnected()
        {
        }

        /// <summary>
        /// Обработка расчета тестирования
        /// </summary>
        /// <param name="data">Интерпретированные данные</param>
        /// <param name="raw">Сырые данные</param>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        /// <summary>
        /// Обработка старта регистрации
        /// </summary>
        public override void StartRegistring()
        {
        }

        /// <summary>
        /// Получаем компонент для выбора методики тестирования
        /// </summary>
        /// <param name="param">Для каких параметров ищется контрол</param>
        public override object GetAcControl(object param)
        {
            // Returning null for every param means no control is supplied, whatever parameters are
            // asked for.
            return null;
        }

        /// <summary>
        /// Выполняет запись интервальной секции
        /// </summary>
        /// <param name="fileName">Файл, в который идет запись</param>
        /// <param name="info">Заполняются поля конфигурации интервальной записи.</param>
        /// <param name="session">Сессия регистрации</param>
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
        }
    }
}
