/*
 * Holds the settings for a two-wave acoustic measurement so they can be edited in a property grid.
 * Each wave has a name and a time window, given as a start and an end in microseconds. Shared
 * options are a threshold in ADC counts and a base distance in metres. Category attributes with
 * English and Russian titles sort the properties into the groups "1. First Wave", "2. Second Wave"
 * and "Options". The type converter and the PropertyOrder values control the order of properties
 * within those groups.
 */
using Brideno.Registration;
using System.ComponentModel;

namespace Brideno.Plugins
{

    /// <summary>
    /// PropertySorter replaces the default converter for the whole class, so the grid asks it for
    /// the property list instead of reflecting the properties directly.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class AkCntConfig : PluginConfig
    {
        private string wave1Name;
        private string wave2Name;
        private int att;
        /// <summary>
        /// This field is decimal, matching the Base property, rather than double like the plugin's
        /// range fields.
        /// </summary>
        private decimal baseDistance;
        private int ws0;
        private int we0;
        private int ws1;
        private int we1;

        public AkCntConfig()
        {
        }

        /// <summary>
        /// Order 10 puts the name ahead of the window start (20) and window end (30). The Second
        /// Wave group reuses the same numbers, so both groups list in the same sequence.
        /// </summary>
        [PropertyOrder(10)]
        [GDisplayName("Название 1-й волны")]
        [GlobalizedCategory("1. First Wave", "1. Первая волна")]
        public string Wave1Name
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        [PropertyOrder(10)]
        [GlobalizedCategory("2. Second Wave", "2. Вторая волна")]
        [GDisplayName("Название 2-й волны")]
        public string Wave2Name
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Threshold and Base have no PropertyOrder and share the Options category.
        /// </summary>
        [GlobalizedCategory("Options", "Параметры")]
        [GDisplayName("Порог, ацп")]
        public int Threshold
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// NormDecimalConverter formats and parses this value's text in the grid, unlike the int
        /// properties, which use the default conversion.
        /// </summary>
        [GlobalizedCategory("Options", "Параметры")]
        [TypeConverter(typeof(NormDecimalConverter))]
        [GDisplayName("База, м")]
        public decimal Base
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        [GlobalizedCategory("1. First Wave", "1. Первая волна")]
        [PropertyOrder(20)]
        [GDisplayName("Начало 1-го окна, мкс")]
        public int Wave1WindowStart
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        [GlobalizedCategory("1. First Wave", "1. Первая волна")]
        [GDisplayName("Конец 1-го окна, мкс")]
        [PropertyOrder(30)]
        public int Wave1WindowEnd
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        [PropertyOrder(20)]
        [GlobalizedCategory("2. Second Wave", "2. Вторая волна")]
        [GDisplayName(" Начало 2-го окна, мкс")]
        public int Wave2WindowStart
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        [PropertyOrder(30)]
        [GlobalizedCategory("2. Second Wave", "2. Вторая волна")]
        [GDisplayName("Конец 2-го окна, мкс")]
        public int Wave2WindowEnd
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }
    }
}
