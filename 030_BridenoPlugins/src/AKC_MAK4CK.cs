using System.Windows.Forms;

using Brideno;

namespace Brideno.Plugins
{
    /// <summary>
    /// Плагин отображения ответов на кадр для блока АКС-МАК4-СК.
    /// Читает из каналов полученного кадра параметры Vch ku и int ku
    /// и передает их в боковую панель.
    /// </summary>
    public class AKC_MAK4CK : BasePlugin
    {
        /// <summary>
        /// Static, so every instance of this plugin shares the one panel; it stays null until
        /// GetSidePanelControl runs, and until then frames are ignored.
        /// </summary>
        private static MAK4CK_Control _controlSide;

        /// <summary>
        /// Обновляет состояние боковой панели по данным полученного кадра.
        /// Если признаки состояния отсутствуют или не равны нулю, панель блокируется.
        /// Иначе параметры Vch ku и int ku берутся из Chanels и передаются
        /// в MAK4CK_Control.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (!raw.HasNewData || _controlSide == null)
                return;

            var channels = data.Chanels;

            // Both status channels must be present and zero. A missing or non-zero one disables
            // the panel and skips the gain readings.
            if (!channels.ContainsKey(GetKey(32262)) ||
                !channels.ContainsKey(GetKey(21734)) ||
                channels[GetKey(32262)] != 0 ||
                channels[GetKey(21734)] != 0)
            {
                _controlSide.SetEnabledState(false);
                return;
            }

            // If either gain channel is missing, the panel keeps its previous enabled state and
            // readings, even when the status checks passed.
            if (!channels.ContainsKey(GetKey(32290)) ||
                !channels.ContainsKey(GetKey(32320)))
                return;

            _controlSide.SetEnabledState(true);

            // The cast drops any fractional part, so 12.7 becomes 12.
            int vch_ku = (int)channels[GetKey(32290)];
            int int_ku = (int)channels[GetKey(32320)];

            _controlSide.SetState(vch_ku, int_ku);
        }

        private static string GetKey(int id)
        {
            return (string)HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
        }

        /// <summary>
        /// Возвращает Control для боковой панели.
        /// </summary>
        public override object GetSidePanelControl()
        {
            // Each call replaces the shared panel, so updates reach only the most recently
            // returned control.
            _controlSide = new MAK4CK_Control();
            return _controlSide;
        }

        public AKC_MAK4CK()
        {
            jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
        }
    }
}
