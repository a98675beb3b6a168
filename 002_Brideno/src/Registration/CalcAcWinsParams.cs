using System;
using System.ComponentModel;

namespace Brideno.Registration
{
    /// <summary>
    /// Настройки цифровой акустики
    /// </summary>
    public class CalcAcWinsParams : FilterablePropertyBase
    {
        #region Properties

        private int _maxADC = 8192;
        /// <summary>
        /// Максимальное значение АЦП
        /// </summary>
        [GDisplayName("Максимальное значение АЦП")]
        [DynamicPropertyFilter("IsDigitalAcoustic", "Да,True")]
        public int MaxADC
        {
            get => _maxADC;
            set
            {
                _maxADC = value;
            }
        }

        private bool _IsDigitalAcoustic = false;
        /// <summary>
        /// Признак использования цифровой акустики или традиционной
        /// </summary>
        [GDisplayName("Цифровая акустика")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool IsDigitalAcoustic
        {
            get => _IsDigitalAcoustic;
            set
            {
                _IsDigitalAcoustic = value;
            }
        }

        double _E_T1 = 358;
        /// <summary>
        /// Задержка Т1 на канале излучателей в эталоне при температуре 20 град.Цельсия, мкс
        /// </summary>
        [GlobalizedCategory("Эталонировка", "Эталонировка")]
        [GDisplayName("T1, Эталон, мкс")]
        [TypeConverter(typeof(NormDoubleConverter))]
        public double T1_Etalon
        {
            get => _E_T1;
            set
            {
                _E_T1 = value;
            }
        }

        double _E_T2 = 449;
        /// <summary>
        /// Задержка Т2 на канале излучателей в эталоне при температуре 20 град.Цельсия, мкс
        /// </summary>
        [GlobalizedCategory("Эталонировка", "Эталонировка")]
        [GDisplayName("T2, Эталон, мкс")]
        [TypeConverter(typeof(NormDoubleConverter))]
        public double T2_Etalon
        {
            get => _E_T2;
            set
            {
                _E_T2 = value;
            }
        }

        double _D_etalon = 0.123;
        /// <summary>
        /// Диаметр внутренний в калибровке, на эталонном изделии, м
        /// </summary>
        [GlobalizedCategory("Эталонировка", "Эталонировка")]
        [GDisplayName("Внутр D Эталон, м")]
        [TypeConverter(typeof(NormDoubleConverter))]
        public double D_Etalon
        {
            get => _D_etalon;
            set
            {
                _D_etalon = value;
            }
        }

        double _F = 19;
        /// <summary>
        /// Частота основного тона зондирующего акустического импульса, кГц
        /// </summary>
        [GlobalizedCategory("Прибор", "Прибор")]
        [GDisplayName("F излучателя, кГц")]
        [TypeConverter(typeof(NormDoubleConverter))]
        public double F
        {
            get => _F;
            set
            {
                _F = value;
            }
        }
        #endregion


        #region Length
        double _L1 = 1;
        /// <summary>
        /// Длина ближнего зонда, до оси трубы, м
        /// </summary>
        [GDisplayName("Длина ближнего зонда L1, м")]
        [TypeConverter(typeof(NormDoubleConverter))]
        public double L1
        {
            get => _L1;
            set
            {
                _L1 = value;
            }
        }

        double _L2 = 1.5;
        /// <summary>
        /// Длина дальнего зонда, до оси трубы, м
        /// </summary>
        [GDisplayName("Длина дальнего зонда L2, м")]
        [TypeConverter(typeof(NormDoubleConverter))]
        public double L2
        {
            get => _L2;
            set
            {
                _L2 = value;
            }
        }

        /// <summary>
        /// База
        /// </summary>
        [GDisplayName("База, м")]
        public double Base
        {
            // Rounded to two decimals, so with the defaults 1.5 - 1 gives 0.5. It is negative when
            // L1 exceeds L2.
            get => Math.Round(L2 - L1, 2);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Расчет акустических параметров результата от фазометра
        /// </summary>
        /// <param name="dWell"></param>
        /// <returns></returns>
        public CalcAcWinsParamsRes[] Calc(double dWell)
        {
            // Always two results: index 0 comes from T1_Etalon and index 1 from T2_Etalon.
            CalcAcWinsParamsRes[] WaveParams = new CalcAcWinsParamsRes[2];
            WaveParams[0] = new CalcAcWinsParamsRes();
            WaveParams[1] = new CalcAcWinsParamsRes();
            // Period of the emitter's fundamental tone in microseconds, since F is in kHz: F = 19
            // gives 1000 / 19 ≈ 52.6 µs. F = 0 yields infinity and every window becomes infinite
            // or NaN.
            double dIn = 1 / F * 1000;
            // Delay added per metre of diameter difference, applied with the factor 100 below; the
            // same slope is used for both probes.
            double dAlpha = 6.4;

            // Window start shifts with the diameter difference from the reference and is moved a
            // quarter period earlier. With the defaults and dWell = 0.150: 358 + 0.027 * 640 -
            // 13.16 ≈ 362.1 µs.
            WaveParams[0].Wave_T1 = T1_Etalon + (dWell - D_Etalon) * dAlpha * 100 - dIn / 4;
            // Each window spans exactly one period of the emitter tone, so its width depends only
            // on F.
            WaveParams[0].Wave_T2 = WaveParams[0].Wave_T1 + dIn;

            // The second wave uses the same diameter shift and quarter-period offset, starting
            // from T2_Etalon instead of T1_Etalon. With the defaults and dWell = 0.150 it starts
            // near 453.1 µs.
            WaveParams[1].Wave_T1 = T2_Etalon + (dWell - D_Etalon) * dAlpha * 100 - dIn / 4;
            WaveParams[1].Wave_T2 = WaveParams[1].Wave_T1 + dIn;

            return WaveParams;
        }


        /// <summary>
        /// Результат от вычислителя
        /// </summary>
        public class CalcAcWinsParamsRes
        {
            private double _wave_T1;
            /// <summary>
            /// Задержка Т1 при одном облучении - в изделии
            /// </summary>
            public double Wave_T1 { get => _wave_T1; set { _wave_T1 = value; } }

            private double _wave_T2;
            /// <summary>
            /// Задержка t2 при одном облучении - в изделии
            /// </summary>
            public double Wave_T2 { get => _wave_T2; set { _wave_T2 = value; } }
        }
        #endregion
    }
}
