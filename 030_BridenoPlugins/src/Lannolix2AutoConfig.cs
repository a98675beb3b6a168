/*
 * Holds the Lannolix2Auto open/close settings: the power source, the open and close voltages in
 * volts, and a time limit in seconds. Defaults come from field initializers and the constructor.
 */
using System.ComponentModel;

namespace Brideno.Plugins
{
    public class Lannolix2AutoConfig:PluginConfig
    {
        public Lannolix2AutoConfig()
        {
            // The default power source is Vulcan.
            PowerType = Lannolix2Auto.OpenClosePowerType.Vulcan;
        }
        [GDisplayName("Источник питания раскрытия/закрытия")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public Lannolix2Auto.OpenClosePowerType PowerType { get; set; }

        /// <summary>
        /// Both voltages default to 50 V.
        /// </summary>
        int _OpenVoltage = 50;
        [GDisplayName("Напряжение раскрытия, В")]
        public int OpenVoltage 
        { 
            get
            {
                return _OpenVoltage;
            }
            set
            {
                _OpenVoltage = value;
            }
        }

        int _CloseVoltage = 50;
        [GDisplayName("Напряжение закрытия, В")]
        public int CloseVoltage
        {
            get
            {
                return _CloseVoltage;
            }
            set
            {
                _CloseVoltage = value;
            }
        }
        /// <summary>
        /// Defaults to 600 seconds, which is ten minutes.
        /// </summary>
        double _MaxOpenTimeS = 10 * 60;
        [GDisplayName("Максимальное время открытия/закрытия, с")]
        public double MaxOpenTimeS
        {
            get
            {
                return _MaxOpenTimeS;
            }
            set
            {
                _MaxOpenTimeS= value;
            }
        }

        /// <summary>
        /// Hidden from property editors but still a public, settable property.
        /// </summary>
        [Browsable(false)]
        public Lannolix2AutoTablesData Table { get; set; }

    }
}
