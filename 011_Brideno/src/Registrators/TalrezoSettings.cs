/*
 * Describes device settings for a property grid. The visible properties carry display names, type
 * converters and Limiter ranges. The lowercase int properties are hidden with Browsable(false) and
 * tagged with TalrezoParam. Each getter returns a fixed zero, true, default or null, and each
 * setter discards its value, so the settings never change what they report.
 */
using System.ComponentModel;

namespace Brideno.Registrators
{
    public class TalrezoSettings : FilterablePropertyBase
    {
        /// <summary>
        /// All backing fields start at zero (SK's at 0.0), and no property here reads or writes
        /// them.
        /// </summary>
        private int dmgLimitValue = 0;
        private int reversValue = 0;
        private int corrValue = 0;
        private int dmgValue = 0;
        private int transValue = 0;
        private int dmgBeepValue = 0;
        private int sensorTypeValue = 0;
        private decimal skValue = (decimal)0.0;
        private int signalSourceValue = 0;

        /// <summary>
        /// Returns null for any address byte, so a caller building a byte message from these
        /// settings receives no array.
        /// </summary>
        public byte[] GetByteArray(byte adress)
        {
            return null;
        }

        /// <summary>
        /// dmg_limit is the only TalrezoParam property that stays browsable; Limiter declares a
        /// range of 0 to 100, yet the getter always yields 0.
        /// </summary>
        [TalrezoParam(true, 4)]
        [Limiter(Min = 0, Max = 100)]
        [TypeConverter(typeof(LimitedInt32Converter))]
        [GDisplayName("Порог срабатывания ММ")]
        public int dmg_limit { get { return 0; } set { } }

        /// <summary>
        /// Getter-only and marked ReadOnly; it returns the TalrezoTransType value zero.
        /// </summary>
        [ReadOnly(true)]
        [GDisplayName("Тип трансформатора")]
        public TalrezoTransType TransType
        {
            get
            {
                return default(TalrezoTransType);
            }
        }

        /// <summary>
        /// DmgBeep and Revers always read true and ignore assignment, so toggling them in the grid
        /// leaves them unchanged.
        /// </summary>
        [GDisplayName("Звуковой сигнал ММ")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool DmgBeep { get { return true; } set { } }

        [GDisplayName("Реверс")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool Revers { get { return true; } set { } }

        /// <summary>
        /// SensorType, SignalSource and DmgType each read their enum's zero value and discard
        /// writes.
        /// </summary>
        [GDisplayName("Тип датчика глубины")]
        public TalrezoDepthSensorType SensorType
        {
            get { return default(TalrezoDepthSensorType); }
            set { }
        }

        [GDisplayName("Источник сигналов глубины ")]
        public TalrezoSignalSourceType SignalSource
        {
            get { return default(TalrezoSignalSourceType); }
            set { }
        }

        [GDisplayName("Тип датчика ММ")]
        public TalrezoDmgType DmgType
        {
            get
            {
                return default(TalrezoDmgType);
            }
            set
            {
            }
        }

        /// <summary>
        /// Each hidden int below reads 0 and drops writes; their TalrezoParam numbers are 3, 2, 6,
        /// 9, 5, 7 and 10.
        /// </summary>
        [TalrezoParam(true, 3)]
        [Browsable(false)]
        public int revers { get { return 0; } set { } }

        [TalrezoParam(true, 2)]
        [Browsable(false)]
        public int corr { get { return 0; } set { } }

        [TalrezoParam(true, 6)]
        [Browsable(false)]
        public int dmg { get { return 0; } set { } }

        /// <summary>
        /// This is the only TalrezoParam here whose first argument is false.
        /// </summary>
        [TalrezoParam(false, 9)]
        [Browsable(false)]
        public int trans { get { return 0; } set { } }

        [TalrezoParam(true, 5)]
        [Browsable(false)]
        public int dmg_beep { get { return 0; } set { } }

        [TalrezoParam(true, 7)]
        [Browsable(false)]
        public int sensor_type { get { return 0; } set { } }

        [TalrezoParam(true, 10)]
        [Browsable(false)]
        public int signal_source { get { return 0; } set { } }

        /// <summary>
        /// Limiter declares 0 to 9000 for SK, but it always reads 0 and ignores writes.
        /// </summary>
        [Limiter(Min = 0, Max = 9000)]
        [TypeConverter(typeof(NormDecimalConverter))]
        [GDisplayName("Количество импульсов ШК на 1 метр")]
        public decimal SK { get {  return 0; } set { } }

        public TalrezoSettings()
        {
        }

        /// <summary>
        /// Returns 0 for every u, including negative or very large values.
        /// </summary>
        public int GetClosestVoltage(int u)
        {
            return 0;
        }

        /// <summary>
        /// Returns null rather than an empty array, so callers must check for null before
        /// iterating.
        /// </summary>
        public int[] GetVoltages()
        {
            return null;
        }
    }
}
