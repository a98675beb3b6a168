/*
 * Constructor and state of the plugin: the side panel field that the other partial part fills and
 * reads.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using Brideno;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    // Состояние плагина Calibration
    public partial class KND_Calibration : BasePlugin
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public KND_Calibration()
        {
            jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
        }

        // Главная панель
        private KND_CalibrationControl mainPanel;
    }
}
