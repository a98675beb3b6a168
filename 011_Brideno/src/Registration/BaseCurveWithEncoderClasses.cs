using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Brideno.Registration.CurveProperties;

namespace Brideno.Registration
{
    /// <summary>
    /// Base curve class
    /// </summary>
    
    [Serializable]
    [TypeConverter(typeof(ObjectInListTypeConverter))]
    [Editor(typeof(SingleObjectEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [System.Runtime.InteropServices.ComVisible(true)]
    [GlobalizedObject("vCWW1e12UInJSF7fhk.UTQ9Ba21Gln3wgp2jQ")]
    public abstract class Curve : GlobalizedObject, IXmlClonable, IStringEditable, IHasName
    {
        /// <summary>
        /// ms
        /// </summary>
        static Int64 m_DepthBreakThreshold = 200;

        


        
        /// <summary>
        /// Говорит о необходимости для например таблицы частоты определять есть ли данные от аппарата
        /// </summary>
        [Browsable(false)]
        public virtual bool NeddHDCToDraw { get { return true; } }
        
        /// <summary>
        /// Тип информации, передаваемый в файле LAS в разделе Curve информации в поле MethodType
        /// </summary>
        [TxtFormatter(Name="TYPE")]
        [Browsable(false)]
        public virtual string MethodTypeName { get { return null; } }

        /// <summary>
        /// Разница в единицах глубины, при которой считаем, что глубина изменилась
        /// </summary>
        [Browsable(false)]
        public static Int64 DepthBreakThreshold
        {
            // This threshold is static, so changing it affects every curve at once.
            get { return m_DepthBreakThreshold; }
            set { m_DepthBreakThreshold = value; }
        }

      
        
        /// <summary>
        /// "Свой" размер экрана на экране
        /// </summary>
        [Browsable(false)]
        public decimal TimeDiffThreshold
        { get { return VisibleDepthMeters * CurrentOptions.ScrollTimeThreshold / 1000.0M; } }

        private bool _IsSelected;
        /// <summary>
        /// Выбрана ли кривая в меню
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool IsSelected
        {
            // Selection is menu state only and is not saved to XML.
            get { return _IsSelected; }
            set { _IsSelected = value; }
        }

        private object _Tag;
        /// <summary>
        /// Свойство для произвольного использования
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public object Tag
        {
            // Tag is free for any use and is not serialized, so anything stored in it is lost on
            // Clone.
            get { return _Tag; }
            set { _Tag = value; }
        }

        private string _Unit;
        /// <summary>
        /// Единица измерения
        /// </summary>
        [PropertyOrder(11)]
        public virtual string Unit
        {
            // Unit is a free string; no conversion is done here.
            get { return _Unit; }
            set { _Unit = value; }
        }


        private List<string> _Errors;
        /// <summary>
        /// Список ошибок, возникших в процессе отрисовки
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public List<string> Errors
        {
            get
            {
                // The list is created on first access, so Errors is never null. It is XmlIgnore
                // and is not carried through Clone.
                if (_Errors == null)
                    _Errors = new List<string>();
                return _Errors;
            }
        }


        [NonSerialized]
        private bool _ErrorWhileCalculating;
        /// <summary>
        /// Данные кривой.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool ErrorWhileCalculating
        {
            get
            {
                // This flag is not serialized and resets to false on Clone.
                return _ErrorWhileCalculating;
            }
            set
            {
                _ErrorWhileCalculating = value;
            }
        }



        [NonSerialized]
        Point _ValueTextPosition;
        /// <summary>
        /// Точка на экране, в которой рисовать значение кривой (для таблицы)
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Point ValueTextPosition
        {
            get
            {
                // The screen position for the table value is not serialized.
                return _ValueTextPosition;
            }
            set
            {
                _ValueTextPosition = value;
            }
        }

        private GDTWriter _GDT_Writer;
        /// <summary>
        /// Для записи данных в файл GDT
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public GDTWriter GDT_Writer
        {
            // The writer is not serialized and is dropped on Clone.
            get { return _GDT_Writer; }
            set { _GDT_Writer = value; }
        }

        /// <summary>
        /// Шрифт для отображения текущего значения
        /// </summary>
        [NonSerialized]
        Font _ValueTextFont;

        /// <summary>
        /// Nothing in this class assigns the font, so it stays null unless a subclass sets the
        /// field.
        /// </summary>
        [Browsable(false)]
        public Font ValueTextFont
        {
            get
            {
                return _ValueTextFont;
            }
        }

        /// <summary>
        /// Кисть для отображения текущего значения.
        /// </summary>
        [NonSerialized]
        SolidBrush _ValueTextBrush;

        [Browsable(false)]
        public SolidBrush ValueTextBrush
        {
            get
            {
                return _ValueTextBrush;
            }
        }

        private int _IntColor;
        /// <summary>
        /// This is an ARGB integer in the Color.FromArgb layout, and it is what feeds
        /// ValueTextBrush.
        /// </summary>
        [Browsable(false)]
        public int IntColor
        {
            get
            {
                return _IntColor;
            }
            set
            {
                _IntColor = value;
                // Every colour change builds a new brush, so ValueTextBrush stays null until
                // IntColor is set at least once. The old brush is replaced and not disposed here.
                _ValueTextBrush = new SolidBrush(Color.FromArgb(_IntColor));
            }
        }

        /// <summary>
        /// Область, которую надо очистить при отрисовке линии (попытка реализации механизма оптимизации на стороне отрисовки, а не на стороне модели)
        /// </summary>
        [XmlIgnore]
        public Rectangle? ClearRect;



        /// <summary>
        /// Название рисунка кривой
        /// </summary>
        protected string _Name;
        /// <summary>
        /// Name is written to text export as NAME.
        /// </summary>
        [PropertyOrder(10)]
        [TxtFormatter(Name="NAME")]
        public virtual string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        string _Mnemonic;
        [GDisplayName("Мнемоника")]
        [PropertyOrder(11)]
        [Description("Текстовое представление кривой в LAS и LIS файлах")]
        public virtual string Mnemonic
        {
            // Mnemonic names the curve in LAS and LIS files.
            get
            {
                return _Mnemonic;
            }
            set
            {
                _Mnemonic = value;
            }
        }

        decimal _RecordPoint;
        [TypeConverter(typeof(NormDecimalConverter))]
        [Description("Расстояние в метрах от датчика до головки прибора. Учитывается при отрисовке на экране и сохранении в файл")]
        [TxtFormatter(Name = "RP")]
        [PropertyOrder(15)]
        public virtual decimal RecordPoint
        {
            // Record point is in metres and is written to text export as RP.
            get
            {
                return _RecordPoint;
            }
            set
            {
                _RecordPoint = value;
            }
        }

        decimal _RecordPointOffset;
        [GDisplayName("Смещение точки записи, м")]
        [Description("Смещение головки соотв. прибора в сборке. Настраивается автоматически")]
        [TypeConverter(typeof(NormDecimalConverter))]
        [PropertyOrder(16)]
        public virtual decimal RecordPointOffset
        {
            // Record point offset is in metres; CalcOffset multiplies it by 100 to get
            // centimetres.
            get
            {
                return _RecordPointOffset;
            }
            set
            {
                _RecordPointOffset = value;
            }
        }

        [Browsable(false)]
        public int RecordPointCm
        {
            get
            {
                // The metres-to-centimetres cast drops the fraction, so 1.237 m gives 123 cm.
                // Negative record points are clamped to 0, so callers never get a negative
                // centimetre value.
                int ret =  (int)(RecordPoint * 100.0M);
                if(ret < 0)
                    ret = 0;
                return ret;
            }
        }

        decimal _CountStart;
        /// <summary>
        /// Значение шкалы на дорожке. Начинает отрисовку слева.
        /// </summary>
        [Description("Начальное значение кривой на дорожке")]
        [GDisplayName("Scale start", "Начало отсчета")]
        [PropertyOrder(60)]
        [TypeConverter(typeof(NormDecimalConverter))]
        
        public virtual decimal CountStart
        {
            // CountStart is the value at the left edge of the track.
            get
            {
                return _CountStart;
            }
            set
            {
                _CountStart = value;
            }
        }

        decimal _ValueCost;
        [GDisplayName("Scale factor", "Цена деления")]
        [TypeConverter(typeof(NormDecimalConverter))]
        [Description("Значение кривой на 2 см экрана")]
        [PropertyOrder(70)]
        public virtual decimal ValueCost 
        {
            // ValueCost sets the value span used by the ruler labels.
            get
            {
                return _ValueCost;
            }
            set
            {
                _ValueCost = value;
            }
        }

        string _ConstantSourse;
        [PropertyOrder(1100)]
        [FileSearсh(Path = @"const\", Ext = ".constants")]
        [Editor(typeof(SelectFileTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [GDisplayName("Metrology File", "Файл метрологии")]
        [Description("Если указан, константы и калибровки быдут автоматически загружатся из этого файла в соотв. с номером прибора")]
        public virtual string ConstantSourse
        {
            // If set, constants and calibrations are loaded from this file under const\ with the
            // .constants extension.
            get
            {
                return _ConstantSourse;
            }
            set
            {
                _ConstantSourse = value;
            }
        }


        int _Road;
        [PropertyOrder(20)]
        public virtual int Road
        {
            get
            {
                // Road is the track index the curve is drawn on.
                return _Road;
            }
            set
            {
                _Road = value;
            }
        }

        private double prevData;

        /// <summary>
        /// Цвет линии для отрисовки на экране
        /// В методе, отвечающем за рисунок кривой должен быть использован именно этот цвет.
        /// Ошибок не возникает, если не так, но будет некорректное отображение и растерянность пользователя.
        /// </summary>
        [PropertyOrder(30)]
        [XmlIgnore]
        public virtual Color LineColor
        {
            // LineColor is excluded from XML and so is lost on Clone; IntColor is the colour that
            // survives serialization.
            get;
            set;
        }

        /// <summary>
        /// Походное имя типа кривой для вывода в скроллиемом меню дорожки.
        /// Т.к. делается отрисовкой под текст можно всунуть знак перехода либо на английсий, либо на русский.
        /// Например, TG/ТК
        /// </summary>
        /// <returns></returns>
        public virtual string GetMethodName()
        {
            // Subclasses return the short type name shown in the track menu; the base class
            // returns null.
            return null;
        }

        /// <summary>
        /// Описание кривой для вывода в Dialog
        /// </summary>
        /// <returns></returns>
        public virtual string GetDescription()
        {
            return null;
        }

        /// <summary>
        /// Переводит в строку для вида с запятыми
        /// </summary>
        /// <returns></returns>
        public virtual string ConvertToString()
        {
            return null;
        }

        /// <summary>
        /// Может ли данный рисунок кривой сам себя задавать из стоки вида с запятыми
        /// </summary>
        public virtual bool CanConvertFromString()
        {
            // This returns true while ConvertFromString does nothing, so subclasses that parse
            // strings must override both.
            return true;
        }

        /// <summary>
        /// Задает себя из строки. Если не может сгенерировать исключение или молча не делать ничего.
        /// Т.е. если проверять CanConvetFromString это не вызовется.
        /// </summary>
        /// <returns></returns>
        public virtual void ConvertFromString(string str)
        { }


        /// <summary>
        /// Предыдущие данные кривой 
        /// В принципе задумывать для кривой с самой маленькой глубиной, но по задаче не очень понятно, какую создавать, 
        /// т.к. то,что не считается "записью кривой" в DrawSession пример кривой длины
        /// </summary>
        public virtual void ClearPrevData()
        { }

        /// <summary>
        /// Получает данные для внесения в GDT файл
        /// </summary>
        /// <param name="r">Данные, из которых надо будет получить сведения для записи (берется текущая структура)</param>
        /// <param name="previousIfEmpty">если в данной точке нет записи, надо ли брать данные предыдущей записи?</param>
        /// <returns></returns>
        public virtual object GetDataForGdt(OneStepRecord r, bool previousIfEmpty)
        {
            // The base class has no GDT data and returns null.
            return null;
        }

        /// <summary>
        /// Создает класс для записи кривой
        /// Надо перекрывать когда надо писать в GDT файл. 
        /// Созданный класс сам будет подписываться на события, актуальные для записи GDT (RecSessionInfoChanged, RecSessionInfoFixed)
        /// </summary>
        /// <param name="fileName">Имя файла, в котором создает данные</param>
        public virtual GDTWriter GetGdtWriter(string fileName)
        {
            // Returning null means this curve writes no GDT file.
            return null;
        }
        /// <summary>
        /// Отрисовка на экран сессии
        /// </summary>
        /// <param name="s">Отрисовываемая сессия</param>
        /// <param name="c">Куда рисовать картинку</param>
        public virtual void DrawSession(RecSession s, MainGraphicsControl c, DepthDiapason diap)
        {

        }

        #region Вкладка "Таблица"
        /// <summary>
        /// Возвращает текст для отображения в окошке под именем кривой 
        /// </summary>
        public virtual string GetTableValueText(OneStepRecord data)
        {
            // "--" is shown in the table when a subclass provides no value text.
            return "--";
        }
        #endregion
        #region Вкладка "Дорожки"
        /// <summary>
        /// Текст, который необходимо нарисовать в дорожке
        /// </summary>
        /// <param name="labelNum">Номер линии на дорожке</param>
        /// <param name="labelCount">Всего на дорожке будет</param>
        /// <returns></returns>
        public virtual string GetRulerLabelText(int labelNum, int labelCount)
        {
            // Label labelNum of labelCount spreads evenly from CountStart to CountStart +
            // ValueCost, so ValueCost here is the span of the whole track. Example: CountStart 0,
            // ValueCost 10, labelCount 6 gives 0.00, 2.00, 4.00, 6.00, 8.00, 10.00. A labelCount
            // of 1 divides by zero and throws DivideByZeroException.
            decimal dispText = labelNum * ValueCost / (labelCount - 1) + CountStart;
            return dispText.ToString("F2");
        }



        #endregion
        #region Методы доступа к данным
        /// <summary>
        /// Для RecSession.GetMiddleValue - прочитает значение с имененем имя класса
        /// </summary>
        protected double? GetMiddleValue(RecSession s, long depth, long depth_size)
        {
            // The data column is looked up by the runtime type name, so renaming a subclass
            // changes which recorded values it reads.
            return GetMiddleValue(this.GetType().Name, s, depth, depth_size);
        }
        /// <summary>
        /// Для RecSession.GetMiddleValue - прочитает значение в кривую, заданную именем
        /// </summary>
        /// <returns>null если нет данных</returns>
        protected double? GetMiddleValue(string name, RecSession s, long depth, long depth_size)
        {
            // A null result means the session has no data for that name over the requested depth
            // range.
            return s.GetMiddleValue(name, depth, depth_size);
        }
        #endregion


        /// <summary>
        /// Добавляет ошибку в список.
        /// </summary>
        /// <param name="err"></param>
        public void AddError(string err)
        {
            // Errors keeps growing; nothing in this class clears it.
            Errors.Add(err);
        }

        /// <summary>
        /// Быстрый клон - сериализует себя в "словарь" и создает заного
        /// </summary>
        /// <returns></returns>
        #region IXmlClonable Members

        public IXmlClonable Clone()
        {
            XmlDictionaryHolder2 dh = new XmlDictionaryHolder2();
            dh.RefreshContent(this);
            // The clone is rebuilt from the serialized form, so members marked XmlIgnore or
            // NonSerialized (Tag, Errors, ClearRect, LineColor, the GDT writer, the selection
            // flag) come back with default values.
            IXmlClonable ret = dh.RestoreObject() as IXmlClonable;
            // A restored object that does not implement IXmlClonable yields null rather than an
            // exception.
            if (ret == null)
                return null;
            
            return ret;
        }

        #endregion

        /// <summary>
        /// Конвертация в строку
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // GetMethodName returns null in this base class, so ToString is null unless a subclass
            // overrides it.
            return GetMethodName();
        }



        /// <summary>
        /// Смещение головки прибора в см, принимая во внимание его размер в см.
        /// </summary>
        /// <param name="step">глубина в мм</param>
        /// <param name="uc"></param>
        /// <returns></returns>
        protected int CalcOffset(int step, UnitConvert uc)
        {
            try
            {
                // With no current session there is nothing to offset against, so the offset is 0.
                if (DataRegistrationProject.Instance.CurrentSession == null)
                    return 0;

                // RecordPointCm is already clamped to zero or more, so this check never changes
                // the value.
                decimal tmp = RecordPointCm < 0 ? 0 : RecordPointCm;

                // Это расстояние, на которое ушла головка с точки записи (в см)
                decimal absOffset = step / 10.0M - tmp - CurveSizeCm  + RecordPointOffset * 100.0M;
                // The head offset is converted to depth units by dividing by uc.DepthInCm, and the
                // cast to int drops the fraction toward zero. A DepthInCm of zero throws here, and
                // the catch below turns it into an offset of 0.
                return (int)(absOffset / uc.DepthInCm);
            }
            catch (Exception ex)
            {
                // Every exception is logged and mapped to offset 0, so drawing goes on with the
                // unshifted position instead of failing.
                DataRegistrationProject.Instance.PLog.Exception(ex,this);
                return 0;
            }
        }
        
        protected Curve()
        {

        }
    }

    /// <summary>
    /// XmlInclude - есть ошибка нужно сохранить коллекцию и объект по .xml или нельзя сделать коллекцию объекта, а только список, я не стал все выяснять и наследоваться от List
    /// </summary>
    [XmlInclude(typeof(LineCurve))]
    public class CommonCurvesCollection : CurvesCollection
    {
        public override object NewItem()
        {
            // New items added through the collection editor are always LineCurve; the XmlInclude
            // above lets that type be serialized inside the collection.
            return new LineCurve();
        }
    }
}
