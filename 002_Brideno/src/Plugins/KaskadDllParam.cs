/*
 * Defines parameter holders for plugin tools: an event argument carrying a typed parameter value,
 * and two parameter sets edited in a property grid, whose display names and converters come from
 * attributes, that build a request parameter string from their settings. In MeltelinAsmItemParam
 * the public state fields, set by Open, Close, StopMotor, ResetOpenClose or directly by the
 * caller, alter the command code that GetPrmString emits, so they must be set before the string is
 * built. Only the Name setters raise PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Brideno.Plugins
{
    public class SpecPrmSetEventArgs : EventArgs
    {
        byte _GectorCommand;
        int _VulcanCommand;
        SpecParamType _ParamType;
        decimal _Value;
        object _VariantValue;
        public byte GectorCommand
        {
            get { return _GectorCommand; }
            set { _GectorCommand = value; }
        }
        public int VulcanCommand
        {
            get { return _VulcanCommand; }
            set { _VulcanCommand = value; }
        }

        public SpecParamType ParamType
        {
            get { return _ParamType; }
            set { _ParamType = value; }
        }
        public decimal Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        public object VariantValue
        {
            get { return _VariantValue; }
            set { _VariantValue = value; }
        }
        /// <summary>Where the setting came from (0: none set) and the name of the parameter set.</summary>
        public int from;
        public string pmt_name;

        public SpecPrmSetEventArgs(SpecParamType type, decimal value)
        {
            _Value = value;
            ParamType = type;
        }

        /// <summary>
        /// Leaves Value at zero and VariantValue null; only the three-argument constructor sets
        /// VariantValue.
        /// </summary>
        public SpecPrmSetEventArgs(SpecParamType type)
        {
            ParamType = type;
        }

        public SpecPrmSetEventArgs(SpecParamType type, decimal value, object variantValue)
        {
            _Value = value;
            ParamType = type;
            _VariantValue = variantValue;
        }
    }

    /// <summary>
    /// Request parameters whose RequestCode carries two 16-bit halves; GetPrmString emits both
    /// halves, the word count and the poll time.
    /// </summary>
    public class MeltelinAksAsmItemParam : IHasName, INotifyPropertyChanged
    {
        #region Properties

        private string _Name;
        [ReadOnly(true)]
        [GDisplayName("Название")]
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }

        [GDisplayName("Код команды запроса данных")]
        [TypeConverter(typeof(IntHexTypeConverter))]
        public int RequestCode { get; set; }


        [GDisplayName("Кол-во байт в ответе")]
        public int ByteCount { get; set; }


        [GDisplayName("Длительность опроса, мс")]
        public int Time { get; set; }


        [GDisplayName("Канал состояния рычагов")]
        public string OpenCloseLevChanel { get; set; }

        [GDisplayName("Канал состояния двигателя")]
        public string OpenCloseMotorChanel { get; set; }

        [GDisplayName("Канал состояния КЗ")]
        public string OpenCloseKZChanel { get; set; }


        [GDisplayName("Канал приема")]
        public string ErrChanel { get; set; }

        private string GetCodeCmd()
        {
            return RequestCode.ToString("X4");
        }

        /// <summary>
        /// Splits RequestCode into its high and low 16-bit halves, high first, each as four hex
        /// digits: 0x00120345 with ByteCount 20 and Time 100 gives "0x0012 0x0345 10 100 ", with a
        /// trailing space.
        /// </summary>
        public string GetPrmString()
        {

            int res = (RequestCode) & 0xFFFF;
            int code_nef = (RequestCode >> 16) & 0xFFFF;
            int t = Time;
            return string.Format("0x{0:X4}", code_nef) + string.Format(" 0x{0:X4}",res) + " " + WordCount.ToString() + " " + t.ToString() + " ";
        }

        /// <summary>
        /// Integer halving, so an odd byte count drops its last byte: 7 bytes give 3 words.
        /// </summary>
        [Browsable(false)]
        public int WordCount
        {
            get
            {
                return ByteCount / 2;
            }
        }
        /// <summary>
        /// Equal to WordCount here, since this type adds no acoustic words.
        /// </summary>
        [Browsable(false)]
        public int FrameSizeWords
        {
            get
            {
                return WordCount;
            }
        }

        #endregion

        public override string ToString()
        {
            return Name;
        }

        #region INotifyPropertyChanged Members

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        [GDisplayName("Драйвер акустики")]
        public string AcDriver { get; set; } = "";
    }

    /// <summary>
    /// Request parameters whose command code is adjusted by the speed, STI, motor, gain and
    /// override fields before it is emitted.
    /// </summary>
    public class MeltelinAsmItemParam : IHasName, INotifyPropertyChanged
    {
        #region Properties

        private string _Name;
        [ReadOnly(true)]
        [GDisplayName("Название")]
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged("Name");
            }
        }


        [GDisplayName("Тактовая частота передачи, кГц")]
        [Description("0 - частота по умолчанию")]
        public int Freq { get; set; }

        [GDisplayName("Код команды запроса данных")]
        [TypeConverter(typeof(IntHexTypeConverter))]
        public int RequestCode { get; set; }


        [GDisplayName("Кол-во байт в ответе")]
        public int ByteCount { get; set; }


        [GDisplayName("Длительность опроса, мс")]
        public int Time { get; set; }


        [GDisplayName("Длительность опроса для высокой скорости, мс")]
        public int TimeHiSpeed { get; set; }


        [GDisplayName("Опрос в конце сборки")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool LastPosition { get; set; }


        [GDisplayName("Количество слов акустики")]
        public int AcWordCount { get; set; }


        [GDisplayName("Раздельные КУ зондов акустики")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool TwoAcKU { get; set; }


        [GDisplayName("Открытие/Закрытие рычагов")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool OpenClose { get; set; }


        [GDisplayName("Управление скоростью")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool CanChangeSpeed { get; set; }


        [GDisplayName("Управление СТИ")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool STI { get; set; }


        [GDisplayName("Управление режимом работы")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool HasMode { get; set; }


        [GDisplayName("Канал состояния рычагов")]
        public string OpenCloseLevChanel { get; set; }

        [GDisplayName("Канал состояния двигателя")]
        public string OpenCloseMotorChanel { get; set; }

        [GDisplayName("Канал состояния КЗ")]
        public string OpenCloseKZChanel { get; set; }


        [GDisplayName("Канал приема")]
        public string ErrChanel { get; set; }



        #endregion

        #region Utils

        /// <summary>
        /// Emits frequency, the adjusted command code, word count and poll time; in HiSpeedMode the
        /// time comes from TimeHiSpeed instead of Time.
        /// </summary>
        public string GetPrmString()
        {
            int t = Time;
            if (HiSpeedMode)
                t = TimeHiSpeed;
            return Freq.ToString() + " 0x" + GetCodeCmd() + " " + WordCount.ToString() + " " + t.ToString() + " ";
        }
        [Browsable(false)]
        public int WordCount
        {
            get
            {
                return ByteCount / 2;
            }
        }
        /// <summary>
        /// Total frame length in words, acoustic words included: ByteCount 20 and AcWordCount 256
        /// give 266.
        /// </summary>
        [Browsable(false)]
        public int FrameSizeWords
        {
            get
            {
                return WordCount + AcWordCount;
            }
        }

        /// <summary>
        /// Either configured acoustic words or a named acoustic driver is enough to count as
        /// acoustic.
        /// </summary>
        [Browsable(false)]
        public bool IsAcoustic
        {
            get
            {
                return AcWordCount > 0||!string.IsNullOrEmpty(AcDriver);
            }
        }

        [Browsable(false)]
        public bool HiSpeedMode { get; set; }

        #endregion

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Builds the code step by step: sets bit 0x100 for high speed, adds 0x44 and/or 0x55 for
        /// the STI flags, adds one of 0xCC, 0xDD or 0xEE with stop taking precedence over open and
        /// open over close, adds AcGainCode, and finally lets a nonzero SetParamCode replace all of
        /// it. RequestCode 0x0010 in HiSpeedMode while opening gives 0x0110 + 0xDD = 0x01ED,
        /// printed "01ED"; X4 is only a minimum width, so codes above 0xFFFF print more digits.
        /// </summary>
        private string GetCodeCmd()
        {
            int code = RequestCode;
            if (HiSpeedMode)
                code |= 0x100;
            if (STI_ON)
                code += 0x44;
            if (STI_OFF)
                code += 0x55;
            if (StopngMotor)
                code += 0xCC;
            else
                if (Opening)
                    code += 0xDD;
                else
                    if (Closing)
                        code += 0xEE;
            code += AcGainCode;
            if (SetParamCode != 0)
                code = SetParamCode;
            return code.ToString("X4");
        }

        #region INotifyPropertyChanged Members


        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region OpenCloseLev

        /// <summary>
        /// Open, Close and StopMotor each leave exactly one of the three motor flags set, so
        /// GetCodeCmd adds one motor offset; ResetOpenClose clears all three so none is added.
        /// </summary>
        public void Open()
        {
            StopngMotor = false;
            Closing = false;
            Opening = true;

        }
        public void Close()
        {
            StopngMotor = false;
            Opening = false;
            Closing = true;

        }

        public void StopMotor()
        {
            StopngMotor = true;
            Closing = false;
            Opening = false;
        }

        public void ResetOpenClose()
        {
            StopngMotor = false;
            Closing = false;
            Opening = false;
        }

        #endregion

        /// <summary>
        /// Plain fields, which a property grid does not show; callers set them directly, and a
        /// nonzero SetParamCode overrides the whole computed command code.
        /// </summary>
        public int SetParamCode;
        public bool Opening;
        public bool Closing;
        public bool StopngMotor;
        public int AcGainCode;
        public int Mode;
        public bool STI_ON;
        public bool STI_OFF;

        [GDisplayName("Драйвер акустики")]
        public string AcDriver { get; set; } = "";
    }
}
