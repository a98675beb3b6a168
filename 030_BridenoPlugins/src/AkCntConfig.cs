/*
 * Holds the settings for two waves: each wave has a name and a time window with a start and an
 * end, and both share a threshold and a base length. A property grid shows them under localized
 * categories and labels. Fields are plain backing stores, and setters apply no checks, so a window
 * end below its start or a negative threshold is kept as given.
 */
using Brideno;

namespace Brideno.Plugins
{
    [System.ComponentModel.TypeConverter(typeof(PropertySorter))]
    public class AkCntConfig : PluginConfig
    {
        private string wave1Name;
        private string wave2Name;
        private int threshold;
        private decimal baseLength;
        private int wave1WindowStart;
        private int wave1WindowEnd;
        private int wave2WindowStart;
        private int wave2WindowEnd;
        /// <summary>
        /// Sets defaults so both windows start out the same, 100 to 200 in the labels'
        /// microseconds, with threshold 14 and base 0.5; the wave names stay null until assigned.
        /// </summary>
        public AkCntConfig()
        {
            Threshold = 14;
            // The inner assignment runs first, and its result, 100, is then stored in the
            // second-wave start as well.
            Wave2WindowStart = (Wave1WindowStart = 100);
            Base = 0.5m;
            Wave1WindowEnd = (Wave2WindowEnd = 200);
        }

        /// <summary>
        /// Order 10 here, with 20 and 30 on the window bounds, ranks name, start and end within the
        /// first-wave category; the second-wave properties reuse the same three numbers.
        /// </summary>
        [GlobalizedCategory("1. First Wave", "1. Первая волна")]
        [GDisplayName("Название 1-й волны")]
        [PropertyOrder(10)]
        public string Wave1Name
        {
            get
            {
                return wave1Name;
            }
            set
            {
                wave1Name = value;
            }
        }

        [GDisplayName("Название 2-й волны")]
        [PropertyOrder(10)]
        [GlobalizedCategory("2. Second Wave", "2. Вторая волна")]
        public string Wave2Name
        {
            get
            {
                return wave2Name;
            }
            set
            {
                wave2Name = value;
            }
        }

        /// <summary>
        /// Threshold and Base carry no order number and sit together in the shared Options
        /// category.
        /// </summary>
        [GDisplayName("Порог, ацп")]
        [GlobalizedCategory("Options", "Параметры")]
        public int Threshold
        {
            get
            {
                return threshold;
            }
            set
            {
                threshold = value;
            }
        }

        /// <summary>
        /// Base alone is bound to NormDecimalConverter, which governs how its decimal value is
        /// shown and parsed when edited in the grid.
        /// </summary>
        [GlobalizedCategory("Options", "Параметры")]
        [GDisplayName("База, м")]
        [System.ComponentModel.TypeConverter(typeof(NormDecimalConverter))]
        public decimal Base
        {
            get
            {
                return baseLength;
            }
            set
            {
                baseLength = value;
            }
        }

        [PropertyOrder(20)]
        [GDisplayName("Начало 1-го окна, мкс")]
        [GlobalizedCategory("1. First Wave", "1. Первая волна")]
        public int Wave1WindowStart
        {
            get
            {
                return wave1WindowStart;
            }
            set
            {
                wave1WindowStart = value;
            }
        }

        [GDisplayName("Конец 1-го окна, мкс")]
        [GlobalizedCategory("1. First Wave", "1. Первая волна")]
        [PropertyOrder(30)]
        public int Wave1WindowEnd
        {
            get
            {
                return wave1WindowEnd;
            }
            set
            {
                wave1WindowEnd = value;
            }
        }

        [PropertyOrder(20)]
        [GlobalizedCategory("2. Second Wave", "2. Вторая волна")]
        [GDisplayName(" Начало 2-го окна, мкс")]
        public int Wave2WindowStart
        {
            get
            {
                return wave2WindowStart;
            }
            set
            {
                wave2WindowStart = value;
            }
        }

        [GlobalizedCategory("2. Second Wave", "2. Вторая волна")]
        [PropertyOrder(30)]
        [GDisplayName("Конец 2-го окна, мкс")]
        public int Wave2WindowEnd
        {
            get
            {
                return wave2WindowEnd;
            }
            set
            {
                wave2WindowEnd = value;
            }
        }
    }
}
