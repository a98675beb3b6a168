/*
 * Defines the contracts for compiled channel macros and ChanelInfo, the editable and serializable
 * description of one recorder channel. ExtractChannelMacroBase turns the raw ka and kb arrays, the
 * channels computed so far and the masked current value into a channel value. ProcChannelMacroBase
 * reduces an array of doubles to one value. ChanelInfo holds the source reference, mask text,
 * interpretation and processing types, Tau and cycle timing, and the optional extract macro text.
 * Hidden int projections and flags expose these settings to code, and XmlIgnore keeps the
 * runtime-only slots out of serialized files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Brideno
{
    public abstract class ExtractChannelMacroBase
    {
        /// <summary>
        /// Returns the channel value from the raw ka and kb arrays, the dictionary of channels
        /// computed earlier, and cur, the value already derived from the source, mask and
        /// interpretation type.
        /// </summary>
        public abstract double CalcChannel(ushort[] ka, ushort[] kb, Dictionary<string, double> channels, double cur);

        /// <summary>
        /// Defaults to true, and the base setter discards what it is given; a subclass overrides
        /// both accessors to track the recorder's new-data flag.
        /// </summary>
        public virtual bool NewData
        {
            get { return true; }
            set { }
        }
    }

    public abstract class ProcChannelMacroBase
    {
        /// <summary>
        /// Reduces a whole array of samples to the single value for the channel.
        /// </summary>
        public abstract double CalcChannel(double[] data);
    }

    [ComVisible(true)]
    [TypeConverter(typeof(ObjectInListTypeConverter))]
    [GlobalizedObject("Brideno.Properties.PriborConfig")]
    public class ChanelInfo : GlobalizedObject, IStringEditable, IChanelInfo, IHasName
    {
        #region Не сериализуемое
        /// <summary>
        /// The three Tag slots and RKCounterProc are runtime attachments: XmlIgnore keeps them out
        /// of saved configuration, and nothing in this class sets or reads them.
        /// </summary>
        [XmlIgnore]
        public object Tag1;
        [XmlIgnore]
        public object Tag2;
        [XmlIgnore]
        public object Tag3;
        [XmlIgnore]
        public RKCounterProc RKCounterProc;
        #endregion

        string chanName;
        [PropertyOrder(10)]
        [TxtFormatter()]
        [Description("Используется в формулах кривых")]
        public string ChanelName
        {
            get { return chanName; }
            set { chanName = value; }
        }

        /// <summary>
        /// A channel with no name (a row left blank in the table), skipped where channels are numbered.
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsEmpty => string.IsNullOrEmpty(chanName);

        string chanSource;
        [PropertyOrder(20)]
        [TxtFormatter()]
        [Description("Может быть kb[x] (для цифровых каналов полученных от прибора) либо ka[x] (для каналов АЦП), x - номер канала")]
        public string ChanelSource
        {
            get { return chanSource; }
            set { chanSource = value; }
        }

        /// <summary>
        /// Kept as text rather than a number, so expressions such as a mask followed by a shift
        /// survive editing and serialization unchanged.
        /// </summary>
        string mask = "0xFFFF";
        [PropertyOrder(20)]
        [TxtFormatter()]
        [Description("Примеры: '0xFFFF' (2 байта), '0xFF00>>8' (старший байт), '0xFFFFFFFF' (4 байта)")]
        public string Mask
        {
            get { return mask; }
            set { mask = value; }
        }

        ChannelInterpretationType channelInterpretationType = ChannelInterpretationType.Unsigned;
        [TxtFormatter()]
        [PropertyOrder(30)]
        [Description("Тип обработки значения (знаковое или беззнаковое)")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public ChannelInterpretationType InterpretationType
        {
            get { return channelInterpretationType; }
            set { channelInterpretationType = value; }
        }

        /// <summary>
        /// IntrerpType and ProcType expose the enums as plain ints and are hidden from the property
        /// grid.
        /// </summary>
        [Browsable(false)]
        public int IntrerpType => (int)InterpretationType;

        [Browsable(false)]
        public int ProcType => (int)ProcessingType;


        ProcessingType curveProcessingType = ProcessingType.Average;
        [PropertyOrder(40)]
        [TxtFormatter()]
        [Description("Тип обработки на шаг квантования (по умолчанию - Среднее)")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public ProcessingType ProcessingType
        {
            get { return curveProcessingType; }
            // Choosing Tau or TauFloat fills in a 3000 ms Tau only when none is set, so an
            // existing value survives; switching to another type later leaves Tau as it was.
            set
            {
                curveProcessingType = value;
                if ((curveProcessingType == ProcessingType.Tau || curveProcessingType == ProcessingType.TauFloat) && Tau.HasValue == false)
                {
                    Tau = 3000;
                }
            }
        }

        int? tau;
        [PropertyOrder(60)]
        [TxtFormatter()]
        [Description("Время Tau в милисекундах (для типа обработки по Tau)")]
        public int? Tau
        {
            get { return tau; }
            set { tau = value; }
        }

        [Browsable(false)]
        public int TauValue
        {
            // Maps an unset Tau to 0, so callers needing a plain int never see null.
            get
            {
                if (Tau.HasValue)
                    return Tau.Value;
                else
                    return 0;
            }
        }

        int? cicle;
        [TxtFormatter()]
        [Description("Цикл обновления канала в милисекундах (для типа обработки по Tau, если отличается от цикла прибора)")]
        [PropertyOrder(70)]
        public int? Cicle
        {
            get { return cicle; }
            set { cicle = value; }
        }

        string extractMacro = "";
        [PropertyOrder(75)]
        [GDisplayName("Макрос извлечения")]
        [Description("Доступные переменные: double res; ushort[] ka; ushort[] kb; bool NewData; double cur; Dictionary<String, double> ch\r\nres - результат вычисления\r\nka[] и kb[] - массивы данных от прибора (индексация от 1)\r\nNewData - признак новых данных от регистратора\r\ncur - значение на основе источника канала, маски и типа интерпретации\r\nch - словарь предыдущих вычисленных каналов")]
        public string ExtractMacro
        {
            get { return extractMacro; }
            set { extractMacro = value; }
        }

        string extraParams = "";
        [PropertyOrder(77)]
        [GDisplayName("Дополнительные параметры")]
        public string ExtraParams
        {
            get { return extraParams; }
            set { extraParams = value; }
        }

        string _Description;

        [PropertyOrder(80)]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public ChanelInfo()
        {
        }

        public ChanelInfo(string name, string source)
        {
            ChanelName = name;
            ChanelSource = source;
        }

        public override string ToString()
        {
            return ChanelName;
        }

        /// <summary>
        /// Splits the source into a two-character prefix and an integer remainder and adds shift to
        /// the number. For example, "ka5" with shift 10 becomes "ka15". A source of two characters
        /// or fewer, a remainder that does not parse as an int, or a number at or above limitNum is
        /// left unchanged.
        /// </summary>
        public void ShiftChannelSource(int shift, int limitNum = 10000)
        {
            var s = ChanelSource;
            if (ChanelSource.Length > 2)
            {
                var c = 0;
                var prefix = s.Substring(0, 2);
                var numberText = s.Substring(2, s.Length - 2);
                if (int.TryParse(numberText, out c))
                {
                    if (c < limitNum)
                        ChanelSource = prefix + (c + shift);
                }
            }
        }

        #region IStringEditable Members

        public bool CanConvertFromString()
        {
            return true;
        }

        /// <summary>
        /// The string form round-trips only ChanelSource; the name and every other setting are left
        /// untouched by ConvertFromString.
        /// </summary>
        public string ConvertToString()
        {
            return ChanelSource;
        }

        public void ConvertFromString(string str)
        {
            ChanelSource = str;
        }

        #endregion

        [Browsable(false)]
        public bool NeedExtractMacro
        {
            // True only when the macro text holds something other than whitespace; because the
            // field starts as "", a new channel reports false.
            get { return ExtractMacro.Trim().Length > 0; }
        }

        [Browsable(false)]
        public string Name
        {
            // Aliases ChanelName so the channel satisfies IHasName without a second stored copy.
            get { return ChanelName; }
            set { ChanelName = value; }
        }
    }
}
