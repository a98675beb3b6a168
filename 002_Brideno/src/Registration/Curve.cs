using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using System.Linq;

namespace Brideno.Registration
{
    /// <summary>
    /// Кривая, основной интерфейс для получения необработанных данных с датчика и последующей их обработки в виде параметров бурения
    /// </summary>
    [Serializable()]
    [GlobalizedObject("Brideno.Properties.Planshet"), TypeConverter(typeof(ObjectInListTypeConverter))] 		
    [System.Runtime.InteropServices.ComVisible(true)]
    public abstract class Curve : GlobalizedObject, IXmlClonable, IStringEditable, IHasName
    {
        /// <summary>
        /// Shared by all curves; changing DepthBreakThreshold affects every instance at once.
        /// </summary>
        private static long _DepthBreakThreshold = 200;

        #region IXmlClonable Members

        public IXmlClonable Clone()
        {
            XmlSerializer serializer = new XmlSerializer(GetType());
            MemoryStream stream = new MemoryStream();
            serializer.Serialize(stream, this);
            stream.Position = 0L;
            // Serializing into memory and reading back gives a separate instance of the runtime
            // type; members marked XmlIgnore (selection, Tag, Errors, the error flag, LineColor,
            // ClearRect) come back with their initial values, while the colour survives through
            // IntColor.
            return (Curve)serializer.Deserialize(stream);
        }

        #endregion IXmlClonable Members

        private bool _IsSelected;
        private object _Tag;
        private string _Unit = "";
        private List<string> _Errors = new List<string>();
        [NonSerialized]
        private bool _ErrorWhileCalculating;
        [NonSerialized]
        private Point _ValueTextPosition;
        private string _Description = "";
        protected string _Name;
        private string _Mnemonic = "";
        public string GetTableValueText(OneStepRecord data)
        {
            if (this is LineCurve)
            {
                LineCurve c = this as LineCurve;
                // A curve whose calculation failed shows "*" instead of a value, even if the
                // record holds data for it.
                if (c.ErrorWhileCalculating)
                    return "*";
                // Values are looked up by Name, so renaming a curve detaches it from data already
                // recorded under the old name.
                if (data.CurvesData.ContainsKey(Name))
                    return c.GetTableValueText(data.CurvesData[Name], false);
            }
            // Curves that are not LineCurve, and records without this curve, show an empty cell.
            return "";
        }
        /// <summary>
        /// Вовзращает это значение (можно переопределить в наследниках)
        /// </summary>
        [Browsable(false)]
        public virtual bool NeddHDCToDraw
        {
            get { return false; }
        }

        /// <summary>
        /// Вовзращает тип кривой
        /// </summary>
        [Browsable(false), TxtFormatter(Name = "TYPE")]
        public virtual string MethodTypeName
        {
            get { return GetType().Name; }
        }


		/// <summary>
		/// Отргицательная глубина при конвертации значений из одной шкалы в другую
		/// </summary>
		[Browsable(false)]
		public static long DepthBreakThreshold
		{
			get { return _DepthBreakThreshold; }
			set { _DepthBreakThreshold = value; }
		}

		/// <summary>
		/// Все записи БК с одной и тойже текущей глубиной (с точностью 1 мм)
		/// должны быть записаны в течении этого предела (в секундах)
		/// </summary>
		[Browsable(false)]
		public decimal TimeDiffThreshold
		{
			// Fixed at 600 seconds for all curves; there is no setter.
			get { return 600; }
		}
		/// <summary>
		/// Выделена ли эта кривая в таблице в данный момент
		/// </summary>
		[XmlIgnore, System.ComponentModel.Browsable(false)]
        public bool IsSelected
		{
			get { return _IsSelected;}
			set { _IsSelected = value;}
		}

		[XmlIgnore, System.ComponentModel.Browsable(false)]
		public object Tag
		{
			get { return _Tag; }
			set {_Tag = value;}
		}

		/// <summary>
		/// Единица измерения
		/// </summary>
		[GDisplayName("Unit","Единица измерения")]
		[PropertyOrder(11)]
        public virtual string Unit
		{
			get { return _Unit; }
			set { _Unit = value; }
		}

		/// <summary>
		/// При вычислении показаний возникла ошибка. Данные должны быть выделены каким-либо образом
		/// </summary>
		[System.ComponentModel.Browsable(false), XmlIgnore]
        public List<string> Errors
		{
			get {return _Errors;}
		}

		[XmlIgnore, System.ComponentModel.Browsable(false)]
        public bool ErrorWhileCalculating
		{
			get { return _ErrorWhileCalculating; }
			set { _ErrorWhileCalculating = value;}
		}

		/// <summary>
		/// Координаты левого верхнего угла отображения текущего значения
		/// </summary>
		[XmlIgnore, System.ComponentModel.Browsable(false)]
        public Point ValueTextPosition
		{
			get {return _ValueTextPosition;}
			set {_ValueTextPosition = value;}
		}


		/// <summary>
		/// Используется при записи в файл и содержит ссылку на объект для записи в файл
		/// </summary>
		[System.ComponentModel.Browsable(false), XmlIgnore]
		public GDTWriter GDT_Writer
		{
			get {return _GDT_Writer;}
			set {_GDT_Writer = value;}
		}

		private GDTWriter _GDT_Writer;
		private int _IntColor;
		/// <summary>
		/// Используется при доступе к кривой из DLL-функций и она должна быть типа int
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int IntColor
		{
			get	{ return _IntColor; }
			set {_IntColor = value;}
		}

		/// <summary>
		/// Более продробное описание возвращает метод GetDescription
		/// </summary>
		[GDisplayName("Description","Описание ")]
		public string Description
		{
			get { return _Description ; }
			set { _Description  = value; }
		}

		[GDisplayName("Name","Имя ", "Ad")]
		[PropertyOrder(10)]
		[TxtFormatter(Name = "NAME")]
        public virtual string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		[GDisplayName("Mnemonic","Мнемоника")]
        [Description("Текстовое представление кривой в LAS и LIS файлах")]
		[PropertyOrder(11)]
        public virtual string Mnemonic
		{
			get 
			{ 
				// An empty mnemonic falls back to the current Name and stores it, so later renames
				// of the curve no longer change the mnemonic; null is not treated as empty.
				if (_Mnemonic == "")
					_Mnemonic = this.Name;
				return _Mnemonic; 
			}
			set { _Mnemonic = value; }
		}
        
        /// <summary>
		/// Смещение датчика относительно головки прибора (кроме GR)
		/// </summary>
		[GDisplayName("Record Point","Точка записи, м", "Qeyd nöqtəsi, m"), PropertyOrder(15), TxtFormatter(Name = "RP")]
        [Description("Расстояние в метрах от датчика до головки прибора. Учитывается при отрисовке на экране и сохранении в файл"), TypeConverter(typeof(NormDecimalConverter))]
		public virtual decimal RecordPoint
		{
			get { return _RecordPoint; }
			set { _RecordPoint = value; }
		}

		/// <summary>
		/// Смещение отн. прибора
		/// </summary>
		[GDisplayName("RecordPointOffset","Смещение точки записи, м", "Ofset nöqtəsi, m"), PropertyOrder(16)]
        [Description("Смещение головки соотв. прибора в сборке. Настраивается автоматически"), TypeConverter(typeof(NormDecimalConverter))]
		public virtual decimal RecordPointOffset
		{
			get { return _RecordPointOffset; }
			set { _RecordPointOffset = value;}
		}

        /// <summary>
        /// Смещение датчика относительно головки прибора в см
        /// </summary>
        [Browsable(false)]
        public int RecordPointCm
        {
            get 
            {
                // The cast truncates toward zero: 1.237 m gives 123 cm, and -0.015 m gives -1 cm.
                return ((int)(_RecordPoint * 100));
            }
        }

		private decimal _RecordPoint;
		private decimal _RecordPointOffset;

		/// <summary>
		/// Значения кривой на изображении дорожки соответ. этой величине
		/// </summary>
		[TypeConverter(typeof(NormDecimalConverter))]
		[GDisplayName("Scale start","Начало отсчета", "İstinad nöqtəsi")]
        [Description("Начальное значение кривой на дорожке")]
        [PropertyOrder(60)]
        public virtual decimal CountStart
		{
			get { return _CountStart; }
			set {_CountStart = value;}
		}

		/// <summary>
		/// Указывает какая единица измерения показаний СООТВ. 2 см на изображении дорожки
		/// </summary>
		[TypeConverter(typeof(NormDecimalConverter))]
        [PropertyOrder(70)]
		[Description("Значение кривой на 2 см экрана")]
        [GDisplayName("Scale factor", "Цена деления", "Bölmə qiyməti")]
        public virtual decimal ValueCost
		{
			get { return _ValueCost; }
			set { _ValueCost = value;}
		}

		private decimal _CountStart;
		private decimal _ValueCost = 10;

        /// <summary>
        /// Специально для констант. поиск файла в назначенной директории
        /// </summary>
        [GDisplayName("Metrology File", "Файл метрологии", "Metrologiya dosyesi")]
        [PropertyOrder(1100), FileSearсh(Path = "const\\", Ext = ".constants")]
        [Description("Если указан, константы и калибровки быдут автоматически загружатся из этого файла в соотв. с номером прибора")]
        public virtual string ConstantSourse
        {
            get { return _ConstantSourse; }
            set { _ConstantSourse = value; }
        }

        private string _ConstantSourse = "";
        private int _Road = 1;

        /// <summary>
        /// Номер дорожки. Компонент выведет эти данные на эту дорожку
        /// </summary>
        [GDisplayName("Track", "Дорожка", "Yol")]
        [PropertyOrder(20)]
        public virtual int Road
        {
            get { return _Road; }
            set
            {
                // Negative track numbers are ignored without an error, leaving the previous track
                // in place.
                if (value >= 0)
                    _Road = value;
            }
        }

		/// <summary>
		/// Цвет линии. 
		/// </summary>
		[GDisplayName("Line Color","Цвет кривой", "Əyri rəng")]
		[XmlIgnore, PropertyOrder(30)]
		public virtual System.Drawing.Color LineColor
		{
			// The colour is kept only as the ARGB int so that it serializes and can be passed as
			// an int; a default IntColor of 0 reads back as fully transparent black.
			get { return System.Drawing.Color.FromArgb(IntColor); } 
			set { IntColor = value.ToArgb(); }
		}
        /// <summary>
        /// Координаты, куда обнулять область новых данных
        /// </summary>
        [XmlIgnore]
        public Rectangle? ClearRect;
       /// <summary>
        /// Возвращает название метода (единицу измерения, тип кривой) в зависимости от типа свойства Function, например "(Ом)"
        /// </summary>
        /// <returns></returns>
        public virtual string GetMethodName()
        {
            return "".Loc(" (", ")");
        }

        /// <summary>
        /// Возвращает более подробное описание по данному методу, если оно существует, например "Удельное лектрическое сопротивление"
        /// </summary>
        /// <returns></returns>
        public virtual string GetDescription()
        {
            return "";
        }

        public virtual string ConvertToString()
        {
            return Name;
        }

        public virtual bool CanConvertFromString()
        {
            return false;
        }

        public virtual void ConvertFromString(string str)
        {
            // The base class never converts from a string; subclasses that override
            // CanConvertFromString to return true must also override this method, or the call does
            // nothing.
            if (CanConvertFromString() == false)
                throw new Exception("Преобразование невозможно");
            else
                return;
        }

        /// <summary>
        /// -9999 is the value written when a record has no usable reading, and it is also the value
        /// returned before any reading has been seen.
        /// </summary>
        private double prevData = -9999;
        /// <summary>
        /// Очистка предыдущих данных
        /// </summary>
        public virtual void ClearPrevData()
        {
            prevData = -9999;
        }

        /// <summary>
        /// Данные, которые будут записаны в файл
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public virtual object GetDataForGdt(OneStepRecord r, bool previousIfEmpty)
        {
            if (r != null)
            {
                // A missing key and a NaN value are treated alike as no reading; only a real
                // number replaces the remembered value.
                if (r.CurvesData.ContainsKey(Name) && double.IsNaN(r.CurvesData[Name]) == false)
                {
                    prevData = r.CurvesData[Name];
                    return prevData;
                }
            }
            
            // With previousIfEmpty set, a gap repeats the last real reading, so ClearPrevData must
            // be called between runs or the first gap of a new run repeats the old run's value.
            if (previousIfEmpty)
                return prevData;
            return -9999d;
        }

        /// <summary>
        /// Удаление греческих символов из имени кривой
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string RemoveGreekSymbols(string str)
        {
            // Only these three letters are replaced, and the result becomes the name passed to the
            // file writer.
            str = str.Replace("φ", "Fi").
                Replace("δ", "Delta").
                Replace("α", "Alpha");
            return str;
        }

        /// <summary>
        /// Возвращает объект Writer по умолчанию для записи данных в файл
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public virtual GDTWriter GetGdtWriter(string fileName)
        {
            GDTWriter w = new GDTWriter(fileName, RemoveGreekSymbols(Name));
            // Every curve's default writer uses the S3FMT format unless a subclass overrides this
            // method.
            w.Params.Format = GDTWriter.FileFormat.S3FMT;
            return w;
        }

        /// <summary>
        /// Возвращает текст который будет выведет с указанной риски
        /// </summary>
        public virtual string GetRulerLabelText(int labelNum, int labelCount)
        {
            return "";
        }

        public void AddError(string err)
        {
            // Errors are kept without duplicates, compared by exact string equality, so repeated
            // failures on each step add the message once.
            foreach (string val in Errors)
            {
                if (val == err)
                    return;
            }
            Errors.Add(err);
        }

        /// <summary>
        /// Возвращает, с какого шага начинать брать элемент массива при отрисовке трубы или другого оборудования, 
        /// чтобы размер массива стал 2 м
        /// </summary>
        protected int CalcOffset(int step, UnitConvert uc)
        {
            // The step count that covers 2 m is divided by the step, and the result is at least 1,
            // so a step wider than 2 m still yields an offset of 1.
            int res = uc.PointsToDepth(2) / step;
            return Math.Max(1, res);
        }


        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// The default name is localized when the curve is created, so it depends on the language
        /// active at that moment.
        /// </summary>
        protected Curve() {_Name = "Параметр".Loc();}
    }
}
