/*
 * Plugin config of opening and closing voltages and a current limit in milliamps, each labelled
 * through GDisplayName; LastSpeed carries Browsable(false) so property browsers hide it.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Lannolix2StatusConfig : PluginConfig
    {
        [Browsable(false)]
        public int LastSpeed { get; set; }

        [GDisplayName("Напряжение раскрытия, В")]
        public int OpenVoltage { get; set; }

        [GDisplayName("Напряжение закрытия ГГК, В")]
        public int GGKCloseVoltage { get; set; }

        [GDisplayName("Напряжение закрытия Сборки-1, В")]
        public int KisCloseVoltage { get; set; }

        [GDisplayName("Ограничение по току, мА")]
        public int ILimit { get; set; }
    }
}
