/*
 * Holds one step of a logging record: the raw device samples for that step and the channel values,
 * curve values and per-channel sample arrays derived from them, keyed by a destination index that
 * ToString prints as a depth. Raw samples come in through AddData, which also picks up a magnetic
 * mark from channel 0. CalculateChanels then fills Chanels and the per-ADC arrays, and
 * CalculateCurves fills the curves. The arithmetic, serialization and size estimation are
 * forwarded to the static Calculator, and one static ExpressionParser is shared by every instance.
 * The nested RKCounterProc turns successive two-byte counter readings into a revolution count,
 * which ToString uses for its report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Brideno.Hardware;
using Brideno.Registration;
using Brideno.Parser;
using System.Runtime.CompilerServices;

namespace Brideno
{
    /// <summary>
    /// Описывает одну строку одношагового
    /// </summary>
    [Serializable]
    public class OneStepRecord:IOneStepRecord
    {
        /// <summary>
        /// Makes a copy in which each list and dictionary is a new container holding the same
        /// entries. The ushort[] and float[] values are references, so the clone and the original
        /// point to the same arrays, and changing an element in one shows in the other.
        /// </summary>
        public OneStepRecord GetClone()
        {
            OneStepRecord one = new OneStepRecord(DestIndex);
            one._RawData = new List<RegistredData>(RawData);
            one._Chanels = new Dictionary<string, double>(Chanels);
            // CurvesData and FloatArray are set through their public setters, while the other
            // collections are written to the private fields directly, because RawData, Chanels and
            // AcData have no setters.
            one.CurvesData = new Dictionary<string, double>(CurvesData);
            one._AcData = new Dictionary<string, ushort[]>(AcData);
            one.FloatArray = new Dictionary<string, float[]>(FloatArray);
            one.Time = Time;
            one.Speed = Speed;
            one.MM = MM;
            return one;
        }
        /// <summary>
        /// Создает одну запись и заполняет поля
        /// </summary>
        /// <param name="destIndex"></param>
        public OneStepRecord(long destIndex)
        {
            // Every collection starts empty and never null, so AddData, DataArray and
            // CalculateChanels can use them without null checks. _MM starts as a default MMark, so
            // MMCode and ToString can read it before any mark arrives.
            _RawData = new List<RegistredData>();
            _Chanels = new Dictionary<string, double>();
            _CurvesData = new Dictionary<string, double>();
            _AcData = new Dictionary<string, ushort[]>();
            _FloatArray = new Dictionary<string, float[]>();
            _Time = DateTime.MinValue;
            _Speed = 0;
            _DestIndex = destIndex;
            _MM = new MMark();
        }
        /// <summary>
        /// Массив данных
        /// </summary>
        public float[] DataArray
        {
            get
            {
                // Forward-fills the first byte of each raw sample. A sample with no DataBlock
                // repeats the last value seen, or gives 0 if none has been seen yet. For example,
                // blocks [null, 5, null, 7] give [0, 5, 5, 7]. This local prevData hides the
                // static field of the same name.
                int prevData = -1;
                float[] arr = new float[_RawData.Count];
                for (int i = 0; i < _RawData.Count; i++)
                {
                    if (_RawData[i].DataBlock == null && prevData < 0)
                    {
                        arr[i] = 0;
                    }
                    else if (_RawData[i].DataBlock == null)
                    {
                        arr[i] = prevData;
                    }
                    else
                    {
                        arr[i] = prevData = _RawData[i].DataBlock[0];
                    }
                }
                return arr;
            }
        }
        /// <summary>
        /// Добавляет данные к одношагу
        /// </summary>
        /// <param name="data"></param>
        public void AddData(RegistredData data)
        {
            // Only channel 0 can carry a magnetic mark, and only when its first byte is above 128.
            // A first byte of 129 replaces _MM with a mark built from the block, while 128 leaves
            // the earlier mark in place. In every case the sample is still appended to RawData.
            if (data.Chanel == 0)
            {
                if (data.DataBlock != null && data.DataBlock.Length > 0 && data.DataBlock[0] > 128)
                {
                    _MM = new MMark(data.DataBlock);
                }
            }
            RawData.Add(data);
        }
        /// <summary>
        /// Код магнитной метки
        /// </summary>
        public int MMCode
        {
            get
            {
                // Reads the code of the current mark, so the result depends on the last channel-0
                // sample that passed the check in AddData, or on a value assigned through MM.
                return _MM.Code;
            }
        }

        /// <summary>
        /// Samples are kept in arrival order. DataArray, CalculateChanels and ToString all rely on
        /// index i matching the i-th sample added.
        /// </summary>
        private List<RegistredData> _RawData;
        /// <summary>
        /// Список данных от АЦП и счетчиков
        /// </summary>
        public List<RegistredData> RawData
        {
            get { return _RawData; }
        }

        /// <summary>
        /// Keyed by channel caption. CalculateChanels writes through the indexer, so running it
        /// again overwrites earlier values instead of failing on an existing key.
        /// </summary>
        private Dictionary<string, double> _Chanels;
        /// <summary>
        /// Список каналов
        /// </summary>
        public Dictionary<string, double> Chanels
        {
            get { return _Chanels; }
        }
        private Dictionary<string, double> _CurvesData;
        /// <summary>
        /// Список значений всех кривых
        /// </summary>
        public Dictionary<string, double> CurvesData
        {
            get { return _CurvesData; }
            set { _CurvesData = value; }
        }
        /// <summary>
        /// Holds three ushort values per date-and-time channel, filled in CalculateChanels.
        /// </summary>
        private Dictionary<string, ushort[]> _AcData;
        /// <summary>
        /// Массив данных АЦП (соответствие имениканала и массив)
        /// </summary>
        public Dictionary<string, ushort[]> AcData
        {
            get { return _AcData; }
        }
        /// <summary>
        /// Holds one float per raw sample for each non-date ADC channel, filled in
        /// CalculateChanels.
        /// </summary>
        private Dictionary<string, float[]> _FloatArray;
        /// <summary>
        /// Массив данных АЦП (соответствие имениканала и массив)
        /// </summary>
        public Dictionary<string, float[]> FloatArray
        {
            get { return _FloatArray; }
            set { _FloatArray = value; }
        }

        /// <summary>
        /// Время
        /// </summary>
        private DateTime _Time;
        public DateTime Time
        {
            get { return _Time; }
            set { _Time = value; }
        }
        /// <summary>
        /// Скорость
        /// </summary>
        private double _Speed;
        public double Speed
        {
            get { return _Speed; }
            set { _Speed = value; }
        }
        /// <summary>
        /// Координата
        /// </summary>
        private long _DestIndex;
        public long DestIndex
        {
            get { return _DestIndex; }
            set { _DestIndex = value; }
        }
        /// <summary>
        /// Массив магнитных меток
        /// </summary>
        private MMark _MM;
        public MMark MM
        {
            get { return _MM; }
            set { _MM = value; }
        }
        public long TrueDepth { get; set; }

        /// <summary>
        /// Фактическая задержка каждого оцифровываения
        /// </summary>
        public double TimeSec { get; set; }

        /// <summary>
        /// This static field and pk are shared by all instances. The DataArray getter declares its
        /// own local prevData and does not touch this field.
        /// </summary>
        private static int prevData = 0;
        private static PerfCounter pk = new PerfCounter();

        /// <summary>
        /// Выделяет из массива отсчетов магнитные метки
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExtractMM()
        {
            _MM = new MMark(_RawData);
        }
        /// <summary>
        /// Рассчитывает инклинометрию
        /// </summary>
        /// <param name="ch">Описание канала</param>
        /// <param name="RawData">Сырые данные</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double CalcInkl(ChanelInfo ch, List<RegistredData> RawData)
        {
            // Like the other private Calc wrappers here, this passes its arguments unchanged to
            // the static Calculator and returns the result. NoInlining stops the JIT from folding
            // these wrappers into their callers.
            return Calculator.CalcInkl(ch, RawData);
        }
        /// <summary>
        /// Рассчитывает показания с таймера EVEN 
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="RawData"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double CalcEven(ChanelInfo ch, List<RegistredData> RawData)
        {
            return Calculator.CalcEven(ch, RawData);
        }
        /// <summary>
        /// Алгоритм скользящей средней. Средняя арифметическая рассчитывается за несколько вызовов
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="val"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double CalcMovingAvg(ChanelInfo ch, double val, int count)
        {
            return Calculator.CalcMovingAvg(ch, val, count);
        }
        /// <summary>
        /// Алгоритм скользящей средней. Средняя арифметическая рассчитывается за несколько вызовов
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="RawData"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double CalcMovingAvg(ChanelInfo ch, List<RegistredData> RawData)
        {
            return Calculator.CalcMovingAvg(ch, RawData);
        }

        /// <summary>
        /// Разность значений двух байт данных
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="RawData"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double CalcDiffByCounter(ChanelInfo ch, List<RegistredData> RawData)
        {
            return Calculator.CalcDiffByCounter(ch, RawData);
        }

        /// <summary>
        /// Отбрасывает минимум [_skipCount] значений и рассчитывает среднее значение
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double CalcAvgException(double[] data)
        {
            return Calculator.CalcAvgException(data);
        }

        /// <summary>
        /// Рассчитывает значения каналов одного шага
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CalculateChanels(PriborConfig cfg, Planshet plt)
        {
            // Takes the channel list and default cycle from the device configuration and forwards
            // them together with the planshet.
            CalculateChanels(cfg.Chanels, cfg.DefaultCicle, plt);
        }
        /// <summary>
        /// Рассчитывает значения каналов одного шага
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CalculateChanels(ChanelInfoCollection col, double defaultCicle, Planshet plt)
        {
            // Время 
            Calculator.TimeCalculate(this, col, defaultCicle);

            foreach (ChanelInfo ch in col)
            {
                // Each channel has its own try block, so an exception in one channel is shown in a
                // message box and the loop moves on to the next channel. A value already written
                // to Chanels for the failing channel is kept.
                try
                {
                    // Ищем код канала
                    int idx = 0;
                    idx = ch.Code;

                    // A negative code marks a channel that is skipped entirely: it gets no Chanels
                    // entry and no array.
                    if (idx < 0) continue;
                    Chanels[ch.Caption] = Calculator.CalcChanel(defaultCicle, RawData, ch);
                    // Arrays are built only when a planshet is given and one of its ADC channels
                    // has the same name as this channel's caption. With a null planshet, only
                    // Chanels is filled.
                    if (plt != null)
                    {
                        foreach (ADCChanel adc in plt.ADCChanels)
                        {
                            if (adc.Name == ch.Caption)
                            {
                                // For a date-and-time signal, only the first three samples are
                                // stored, each as the first byte of its block, with 0 used for a
                                // missing block. Convert.ToUInt16 throws OverflowException for a
                                // value outside 0 to 65535, and the catch below reports it.
                                if (ch.Signal == "Даты и времени")
                                {
                                    // Массив значений каждого канала
                                    ushort[] arr_short = new ushort[RawData.Count];
                                    for (int i = 0; i < RawData.Count; i++)
                                    {
                                        double val = 0;
                                        if (RawData[i].DataBlock != null) val = RawData[i].DataBlock[0];
                                        arr_short[i] = Convert.ToUInt16(val);
                                    }
                                    ushort[] arr = new ushort[3];
                                    arr[0] = arr_short[0];
                                    arr[1] = arr_short[1];
                                    arr[2] = arr_short[2];

                                    // Dictionary.Add throws if the caption is already present, for
                                    // example on a second CalculateChanels call on the same
                                    // record. The catch then shows the message and the existing
                                    // array stays unchanged.
                                    _AcData.Add(ch.Caption, arr);

                                }
                                else
                                {
                                    // Other signals keep every sample: the first byte of each
                                    // block as a float, with 0 where the block is missing.
                                    float[] arr = new float[RawData.Count];
                                    for (int i = 0; i < RawData.Count; i++)
                                    {
                                        double val = 0;
                                        if (RawData[i].DataBlock != null) val = RawData[i].DataBlock[0];

                                        arr[i] = (float)val;
                                    }
                                    _FloatArray.Add(ch.Caption, arr);
                                }
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }

            }            
        }
        /// <summary>
        /// Вычисляет значение счетчика импульсов для 1 метра
        /// </summary>
        /// <param name="ch"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double CalcTauFloat(ChanelInfo ch, List<RegistredData> rawData, double defaultCicle)
        {
            // Both CalcTauFloat overloads pass their arguments straight to Calculator. One works
            // from raw data and the default cycle, the other from a tau value, an impulse count
            // and a time interval already extracted.
            return Calculator.CalcTauFloat(ch, rawData, defaultCicle);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double CalcTauFloat(ChanelInfo ch, double tauVal, double impCount, double timeInterval)
        {
            return Calculator.CalcTauFloat(ch, tauVal, impCount, timeInterval);
        }

        static double calcTime = 0;
        /// <summary>
        /// Вычисляет кривые
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CalculateCurves(Planshet planshet)
        {
            // Curve computation is done entirely by Calculator, which gets this record and the
            // planshet.
            Calculator.CalculateCurves(this, planshet);
        }
        /// <summary>
        /// Вычисляет значение выражения кривой
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double CalculateExpression(Registration.LineCurve curve, Dictionary<string, double> chanels, Dictionary<string, double> curveVaribles)
        {
            // Every call uses the same static Parser, so all records share one parser instance.
            return Calculator.CalculateExpression(Parser, curve, chanels, curveVaribles);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OneStepRecord Deserialize(Stream s)
        {
            // Both Deserialize overloads build a new record from Calculator, one reading from a
            // Stream and one from a BinaryReader. The matching Serialize overloads are below.
            return Calculator.Deserialize(s);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OneStepRecord Deserialize(BinaryReader br)
        {
            return Calculator.Deserialize(br);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Serialize(Stream s)
        {
            Calculator.Serialize(this, s);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long CalculateRecordSize(Planshet plt, PriborConfig cfg)
        {
            // Estimates the size of a record from the planshet and configuration alone, so it can
            // be called before any record exists.
            return Calculator.CalculateRecordSize(plt, cfg);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long CalculateSize()
        {
            // Only the raw samples, the ADC and float arrays and the curve values are passed to
            // Calculator. Chanels, Time, Speed and the mark are not among the arguments.
            return Calculator.CalculateSize(RawData, _AcData, _FloatArray, _CurvesData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Serialize(BinaryWriter bw)
        {
            Calculator.Serialize(this, bw);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsShownChanel(KeyValuePair<string, double> k)
        {
            // Hides a channel whose caption is longer than four characters and ends in "$ETP". For
            // example, "TEMP$ETP" is hidden, while a caption of exactly "$ETP" is still shown
            // because its length is not above 4.
            return !(k.Key.Length > 4 && k.Key.Substring(k.Key.Length - 4, 4) == "$ETP");
        }
        public override string ToString()
        {
            // Lines are separated by a lone carriage return rather than a newline pair.
            string text = "\r";

            text += "---------------------------------------------------\r";
            text += "Время: " + Time.ToString("dd.MM.yyyy HH:mm:ss.fffffff") + "\r";

            // _DestIndex is divided by 1000 and shown with three decimals, so 12345 prints as
            // 12.345.
            text += "Глубина: " + (_DestIndex / 1000.0).ToString("0.000") + "\r";
            text += "Задержка: " + TimeSec.ToString("0.000") + "\r";
            text += "Угол: " + Speed.ToString("0.000") + "\r";
            text += "Переключатель: " + MMCode + "\r";
            text += "Отметка: " + MM.DepthMark + "\r";
            text += "---------------------------------------------------\r";
            text += "\rКанал ADC:\r";
            foreach (RegistredData d in RawData)
            {
                text += d.ToString() + "\r";
            }
            text += "\r";
            text += "---------------------------------------------------\r";
            text += "Данные счетчиков:\r";
            // One processor collects readings from every shown channel. Its result is the
            // revolution total over all of them, printed once after the loop.
            OneStepRecord.RKCounterProc rkProc = new OneStepRecord.RKCounterProc();
            IEnumerable<KeyValuePair<string, double>> chs = Chanels.Where(IsShownChanel);
            foreach (KeyValuePair<string, double> kvp in chs)
            {
                text += kvp.Key + " = " + kvp.Value + "\r";
                foreach (RegistredData rd in RawData)
                {
                    if (rd.RusCounterName == kvp.Key)
                    {
                        // The reading is built from the first two bytes as a big-endian value. For
                        // example, bytes [1, 44] give 1·256 + 44 = 300. The counter flag is used
                        // as the counter number, so changing flags between samples resets the
                        // baseline instead of producing a delta.
                        rkProc.AddValues(rd.RusCounterFlag, (uint)(rd.DataBlock[0] * 256 + rd.DataBlock[1]), rd.RealCicleSeconds);
                    }
                }
            }
            text += "Обороты за исследуемый интервал = " + rkProc.CurrentValue + "\r";

            text += "---------------------------------------------------\r";
            return text;
        }

        /// <summary>
        /// Initialized once per process and shared by every OneStepRecord through
        /// CalculateExpression.
        /// </summary>
        private static Parser.ExpressionParser Parser = new Parser.ExpressionParser();

        /// <summary>
        /// Подсчет оборотов по показаниям счетчика
        /// </summary>
        public class RKCounterProc
        {
            /// <summary>
            /// Holds the sliding window of per-cycle deltas, oldest first. Its sum divided by
            /// _tauCounter gives _currentValue.
            /// </summary>
            private List<CounterValue> _values;
            private bool _activated;
            private uint _lastCounter;
            private uint _maxCounter;
            /// <summary>
            /// Holds the previous raw reading. The next reading on the same counter is measured
            /// against it, and _hasLast says whether it is valid yet.
            /// </summary>
            private uint _lastValue;
            private string _counterName;
            private int _cicle;
            private string _realCicleName;
            private double _currentValue;
            private bool _hasLast;
            /// <summary>
            /// The counter rolls over after this value. It sets the wrap-around correction in
            /// AddValues and defaults to 65535 for a 16-bit counter.
            /// </summary>
            private uint _maxValue;
            /// <summary>
            /// Pulses per revolution. A value of 0 makes CalculateCurrentValue return the raw pulse
            /// sum instead of dividing by zero.
            /// </summary>
            private uint _tauCounter;

            /// <summary>
            /// Обработчик подключен к каналу
            /// </summary>
            public bool Activated
            {
                get { return _activated; }
                set { _activated = value; }
            }
            /// <summary>
            /// Наибольшее число хранимых отсчетов
            /// </summary>
            public uint MaxCounter
            {
                // A value of 0 disables trimming, so the window grows without limit. Lowering the
                // value takes effect only on the next added delta.
                get { return _maxCounter; }
                set { _maxCounter = value; }
            }
            /// <summary>
            /// Наибольшее значение счетчика до переполнения
            /// </summary>
            public uint MaxValue
            {
                get { return _maxValue; }
                set { _maxValue = value; }
            }
            /// <summary>
            /// Число импульсов на один оборот
            /// </summary>
            public uint TauCounter
            {
                get { return _tauCounter; }
                set { _tauCounter = value; }
            }
            /// <summary>
            /// Имя канала счетчика
            /// </summary>
            public string CounterName
            {
                get { return _counterName; }
                set { _counterName = value; }
            }
            /// <summary>
            /// Число обработанных циклов
            /// </summary>
            public int Cicle
            {
                get { return _cicle; }
                set { _cicle = value; }
            }
            /// <summary>
            /// Имя канала фактической длительности цикла
            /// </summary>
            public string RealCicleName
            {
                get { return _realCicleName; }
                set { _realCicleName = value; }
            }
            /// <summary>
            /// Обороты за исследуемый интервал
            /// </summary>
            public double CurrentValue
            {
                get { return _currentValue; }
                set { _currentValue = value; }
            }
            /// <summary>
            /// Подключает обработчик к каналу счетчика
            /// </summary>
            /// <param name="ch"></param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Activate(ChanelInfo ch)
            {
                // Clears the window, the baseline, the cycle count and the result, so readings
                // taken before activation never mix with the new channel's readings.
                if (ch == null) return;
                _counterName = ch.Caption;
                _values.Clear();
                _hasLast = false;
                _cicle = 0;
                _currentValue = 0;
                _activated = true;
            }
            /// <summary>
            /// Добавляет показания счетчика канала из сырых данных
            /// </summary>
            /// <param name="ch"></param>
            /// <param name="RawData"></param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AddValues(ChanelInfo ch, List<RegistredData> RawData)
            {
                if (ch == null || RawData == null) return;
                // If the processor has not been activated yet, the first call activates it for
                // this channel. Later calls with a different channel do not reset it.
                if (!_activated) Activate(ch);
                foreach (RegistredData rd in RawData)
                {
                    // Only samples on this channel's code with at least two data bytes are used.
                    // Others are skipped without changing the baseline.
                    if (rd.Chanel != ch.Code || rd.DataBlock == null || rd.DataBlock.Length < 2) continue;
                    AddValues((uint)ch.Code, (uint)(rd.DataBlock[0] * 256 + rd.DataBlock[1]), rd.RealCicleSeconds);
                }
            }
            /// <summary>
            /// Добавляет одно показание счетчика
            /// </summary>
            /// <param name="cnt">Номер счетчика</param>
            /// <param name="val">Показание</param>
            /// <param name="realCicle">Фактическая длительность цикла</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AddValues(uint cnt, uint val, double realCicle)
            {
                // The first reading, or the first after switching counters, only sets the
                // baseline. A delta is recorded only between two successive readings of the same
                // counter.
                if (_hasLast && cnt == _lastCounter)
                {
                    uint delta;
                    // A reading lower than the last one means the counter wrapped. With MaxValue
                    // 65535, last 65530 and new 4, the delta is 4 + 65536 − 65530 = 10. The ulong
                    // arithmetic stops the + 1 from overflowing when MaxValue is uint.MaxValue.
                    if (val >= _lastValue)
                        delta = val - _lastValue;
                    else
                        delta = (uint)((ulong)val + _maxValue + 1 - _lastValue);

                    CounterValue item = new CounterValue();
                    item.Counter = cnt;
                    item.Value = delta;
                    item.Cicle = realCicle;
                    _values.Add(item);
                    _cicle++;

                    // The window is trimmed before the sum is taken, so the result covers at most
                    // MaxCounter of the latest deltas.
                    RemoveOldValues();
                    CalculateCurrentValue();
                }
                // The baseline moves to every reading, including the first, so each delta covers
                // exactly one interval between readings.
                _lastCounter = cnt;
                _lastValue = val;
                _hasLast = true;
            }
            /// <summary>
            /// Пересчитывает обороты по накопленным приращениям
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void CalculateCurrentValue()
            {
                double count = 0;
                foreach (CounterValue v in _values)
                {
                    count += v.Value;
                }
                // For example, deltas 10, 20 and 30 with TauCounter 4 give 60 / 4 = 15
                // revolutions.
                _currentValue = _tauCounter > 0 ? count / _tauCounter : count;
            }
            /// <summary>
            /// Отбрасывает самые старые отсчеты сверх допустимого числа
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void RemoveOldValues()
            {
                // Removes entries from the front, where the oldest deltas are. With the default
                // limit of 16, the 17th delta pushes out the first.
                while (_maxCounter > 0 && _values.Count > _maxCounter)
                {
                    _values.RemoveAt(0);
                }
            }
            public RKCounterProc()
            {
                _values = new List<CounterValue>();
                _activated = false;
                _lastCounter = 0;
                // The defaults are a 16-delta window, a 16-bit rollover at 65535 and 1 pulse per
                // revolution, so the result starts as a plain pulse sum.
                _maxCounter = 16;
                _lastValue = 0;
                _counterName = "";
                _cicle = 0;
                _realCicleName = "";
                _currentValue = 0;
                _hasLast = false;
                _maxValue = 65535;
                _tauCounter = 1;
            }
            /// <summary>
            /// Приращение счетчика за один цикл
            /// </summary>
            private class CounterValue
            {
                private uint _counter;
                private uint _value;
                private double _cicle;

                public uint Counter
                {
                    get { return _counter; }
                    set { _counter = value; }
                }
                public uint Value
                {
                    get { return _value; }
                    set { _value = value; }
                }
                public double Cicle
                {
                    get { return _cicle; }
                    set { _cicle = value; }
                }
                public CounterValue()
                {
                    _counter = 0;
                    _value = 0;
                    _cicle = 0;
                }
            }
        }
    }
}
