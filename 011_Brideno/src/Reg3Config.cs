/*
 * Reg3Config holds the program's settings as one shared object that is loaded lazily. The Instance
 * getter reads it from the file named by FileName on first access, under a lock, and Save writes
 * the current object back through the same SerializationHelper. Reload and NewConfig drop or
 * replace the cached object without touching the file. Attributes on each property decide how a
 * PropertyGrid groups, labels and edits it, and Browsable(false) hides values that only code sets.
 * ConfigForm shows any object in such a grid with OK and Cancel buttons, and asks whether to save
 * when it is closed after an edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using Brideno.Dialogs;
using Brideno.Registration;
using Brideno.Registration.Print;
using System.IO;
using System.Runtime.CompilerServices;

namespace Brideno
{

/// <summary>
/// Описывает опции текущей конфигурации
/// </summary>

[GlobalizedObject("FBThC1RVsxvkAyiyJv.ePeSG3bhM9gdKd3TGm"), TypeConverter(typeof(PropertySorter))]
    public partial class Reg3Config : GlobalizedObject
	{
        /// <summary>
        /// Leaves every field at its declared starting value. colorSettings gets a new
        /// PlanshColorSettings, v3TrainEnableMM is true and DepthCoefficient is 100. Every other
        /// field starts at its type's default: null, false, 0 or the first enum member.
        /// </summary>
        public Reg3Config()
        {

        }

        public void ConfigLoaded()
        {
        }


        /// <summary>
        /// Hidden from the grid and null until it is assigned or loaded; nothing in this class
        /// creates one.
        /// </summary>
        private BigDepthSettings bigDepthSettings;

        [Browsable(false)]
        public BigDepthSettings BigDepthSettings
        {
            get { return bigDepthSettings; }
            set { bigDepthSettings = value; }
        }
		
		/// <summary>
		/// Hidden from the grid, so only code sets this value.
		/// </summary>
		private string currentTask;
        [Browsable(false)]
        public string CurrentTask
        {
            get { return currentTask; }
            set { currentTask = value; }
        }
        #region Зонд для bluetooth модема
         
        /// <summary>
        /// Edited through the COM-port selector editor; the value is stored as the text the editor
        /// returns, with no check here.
        /// </summary>
        private string bluetoothComPort;

        [GDisplayName("COM порт bluetooth устройства")]
        [Editor(typeof(ComPortNumberSelectorEditor), typeof(UITypeEditor))]
        [GlobalizedCategory("Bluetooth", "Bluetooth"),BluetoothPort]
        public string BluetoothComPort
        {
            get { return bluetoothComPort; }
            set { bluetoothComPort = value; }
        }
        

      

        /// <summary>
        /// Grouped with the Bluetooth port in the same grid category; the setter only stores the
        /// flag.
        /// </summary>
        bool v3ACPowerOnBluetooth;

        [GlobalizedCategory("Bluetooth", "Bluetooth")]
        [GDisplayName("Подключать источник переменного тока")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool V3ACPowerOnBluetooth
        {
            get { return v3ACPowerOnBluetooth; }
            set { v3ACPowerOnBluetooth = value; }
        }
  

        #endregion

        #region НЗ
        private string v6TcpAdress;

        [GlobalizedCategory("Vulan-6", "Вулкан-6")]
        public string V6TcpAdress
        {
            get { return v6TcpAdress; }
            set { v6TcpAdress = value; }
        }

        /// <summary>
        /// The file picker is limited by the FileSearсh attribute to .elf files under DRV6\ and
        /// shows the extension; the property keeps whatever string it receives.
        /// </summary>
        private string v6ElfFile;
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        [GDisplayName("Файл сервера (elf)")]
        [FileSearсh(Path = @"DRV6\", Ext = ".elf", ShowExt = true)]
        [GlobalizedCategory("Vulan-6", "Вулкан-6")]
        public string V6ElfFile
        {
            get { return v6ElfFile; }
            set { v6ElfFile = value; }
        }

        /// <summary>
        /// This and the hidden path fields below (LasSaveFolder, LastExportPath, LastPlanshet) are
        /// stored with the other settings but never shown in the grid, so only code updates them.
        /// </summary>
        private string lastRawDataPath;
        [Browsable(false)]
        public string LastRawDataPath
        {
            get { return lastRawDataPath; }
            set { lastRawDataPath = value; }
        }

        string lasSaveFolder;
        [Browsable(false)]
        public string LasSaveFolder
        {
            get { return lasSaveFolder; }
            set { lasSaveFolder = value; }
        }

        /// <summary>
        /// Edited through IntervalsFolderTypeEditor; no check here that the folder exists.
        /// </summary>
        private string intervalsFolder;
        [Editor(typeof(IntervalsFolderTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [GlobalizedCategory("Data recording", "Запись данных")]
        [GDisplayName("Папка сохранения интервалов")]
        public string IntervalsFolder
        {
            get { return intervalsFolder; }
            set { intervalsFolder = value; }
        }

        string lastExportPath;
        [Browsable(false)]
        public string LastExportPath
        {
            get { return lastExportPath; }
            set { lastExportPath = value; }
        }

        string lastPlanshet;
        [Browsable(false)]
        public string LastPlanshet
        {
            get { return lastPlanshet; }
            set { lastPlanshet = value; }
        }

        /// <summary>
        /// Bare file name with no folder, shared by every use of the class. Change it through
        /// FileName before the first Instance access to load from a different file, and before Save
        /// to write elsewhere.
        /// </summary>
        static string fileName = "Reg3Config.xml";
        /// <summary>
        /// Lock object that makes sure only one thread at a time runs the first load inside
        /// Instance.
        /// </summary>
        static object locker = new object();
        /// <summary>
        /// Cached shared settings object; null means nothing is loaded yet, or Reload has cleared
        /// it.
        /// </summary>
        static Reg3Config instance;

        

        /// <summary>
        /// Static event raised only by the Scale setter, with a null sender and null event args, so
        /// handlers must read the new value from the config itself.
        /// </summary>
        static public event EventHandler<System.EventArgs> ScaleResolutionChanged;

        
        /// <summary>
        /// Максиальное количество планшетов в списке последних открытых
        /// </summary>
        public const int MaxRecentPlanshetCount = 15;

        /// <summary>
        /// No initializer: this stays null until loading or the setter supplies a list, and
        /// AddRecentPlanshet uses it without a null check.
        /// </summary>
        List<string> recentPlanshets;
        [Browsable(false)]
        public List<string> RecentPlanshets
        {
            get 
            { 
                return recentPlanshets;
            }
            set 
            {
                recentPlanshets = value;
            }
        }
        /// <summary>
        /// Puts a path at the front of the recent list only if it is not already there, matching by
        /// ordinal, case-sensitive string equality through List.IndexOf. A path already in the list
        /// keeps its position and is not moved to the front.
        /// </summary>
        public void AddRecentPlanshet(string p)
        {
            if (recentPlanshets.IndexOf(p) == -1)
                recentPlanshets.Insert(0, p);
            // Trims from the end, so the oldest entries go and the indices of those still to check
            // do not shift. Example: 15 entries plus one new gives 16, and the loop removes index
            // 15 once. A loaded list of 20 loses indices 19 down to 15.
            for (int i = recentPlanshets.Count - 1; i >= MaxRecentPlanshetCount; i--)
                recentPlanshets.RemoveAt(i);
        }

		#endregion

        #region Запись данных

        /// <summary>
        /// PropertyOrder 10 places this first in its category, and AutoWriteTimeLasInterval (order
        /// 20) follows it.
        /// </summary>
        private bool autoWriteTimeLas;

        [GlobalizedCategory("Data recording", "Запись данных")]
        [Description("При записи по времени, файлы LAS сохраняются в папку 'Registration 3.0 Data\\RecordedData\\TimeRecords\\AutoLas' через каждый указанный интервал времени")]
        [GDisplayName("Автоматически создавать LAS по времени")]
        [TypeConverter(typeof(BooleanTypeConverter)), PropertyOrder(10)]
        public bool AutoWriteTimeLas
        {
            get { return autoWriteTimeLas; }
            set { autoWriteTimeLas = value; }
        }

        /// <summary>
        /// The 1 to 60 minute limit is applied by LimitedInt32Converter when the grid edits it. The
        /// setter does not clamp, so code or a loaded file can store 0 or any other int.
        /// </summary>
        int autoWriteTimeLasInterval;
        [GDisplayName("Интервал авто сохранения LAS по времени, мин")]
        [Description("Интервал в минутах для автоматического сохранения LAS при записи по времени")]
        [TypeConverter(typeof(LimitedInt32Converter))]
        [GlobalizedCategory("Data recording", "Запись данных")]
        [Limiter(Min = 1, Max = 60), PropertyOrder(20)]
        public int AutoWriteTimeLasInterval
        {
            get { return autoWriteTimeLasInterval; }
            set { autoWriteTimeLasInterval = value; }
        }

        /// <summary>
        /// The property is spelled WriteMMToGDt; any code or serialized data that refers to it by
        /// name must use that spelling.
        /// </summary>
        private bool writeMMToGDT;
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("Data recording", "Запись данных")]
        [GDisplayName("Формировать кривую ММ в GDT")]
        public bool WriteMMToGDt
        {
            get { return writeMMToGDT; }
            set { writeMMToGDT = value; }
        }

        private bool sk0ForTimeLas;
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("Data recording", "Запись данных")]
        [GDisplayName("STEP=0 для LAS по времени")]
        public bool Sk0ForTimeLas
        {
            get { return sk0ForTimeLas; }
            set { sk0ForTimeLas = value; }
        }

        /// <summary>
        /// Defaults to OpenOffice, the first enum member, when no value is loaded.
        /// </summary>
        private ExcelProviderType excelType;
        [GlobalizedCategory("Data recording", "Запись данных")]
        [GDisplayName("Создавать справку с помощью")]
        public ExcelProviderType ExcelProviderType
        {
            get { return excelType; }
            set
            {
                excelType = value;
            }
        }

		private bool makeINIForLAS;
        [GDisplayName("Создавать INI для LAS файлов")]
        [GlobalizedCategory("Data recording", "Запись данных")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool MakeINIForLAS
        {
        	get { return makeINIForLAS; }
        	set { makeINIForLAS = value; }
        }
		/// <summary>
		/// Null until loaded or set; the setter takes any string, including an empty or
		/// multi-character one.
		/// </summary>
		private string lasDateSeparator;
		[GDisplayName("Разделитель в дате в LAS")]
        [GlobalizedCategory("Data recording", "Запись данных")]
        public string LASDateSeparator
		{
			get { return lasDateSeparator; }
			set { lasDateSeparator = value; }
		}
		
		bool fillReferDataFromGloal;
        [GDisplayName("Заполнять данные по исследованию в соотв. с целью ГИС")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("Data recording", "Запись данных")]
		public bool FillReferDataFromGloal
		{
			get { return fillReferDataFromGloal; }
			set { fillReferDataFromGloal = value; }
		}

		bool altLasDescription;
        [GlobalizedCategory("Data recording", "Запись данных")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Альтернативное описание кривых в LAS")]
		public bool AltLasDescription
		{
			get { return altLasDescription; }
			set { altLasDescription = value; }
		}
        /// <summary>
        /// Controls saving of source data in general; RecordIntervalRD below is a separate flag for
        /// intervals, and nothing here links the two.
        /// </summary>
        private bool recordRawData;
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Сохранять исходные данные")]
        [GlobalizedCategory("Data recording", "Запись данных")]
        public bool RecordRawData
        {
            get { return recordRawData; }
            set { recordRawData = value; }
        }
		private bool recordIntervalRD;
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("Data recording", "Запись данных")]
        [GDisplayName("Сохранять исходные данные для интервалов")]
        public bool RecordIntervalRD
        {
            get { return recordIntervalRD; }
            set { recordIntervalRD = value; }
        }

        /// <summary>
        /// Has no GDisplayName, unlike most settings in this category; the setter only stores the
        /// value.
        /// </summary>
        private TextEncoding lasEncoding;
        [GlobalizedCategory("Data recording", "Запись данных")]
        public TextEncoding LasEncoding
        {
            get { return lasEncoding; }
            set { lasEncoding = value; }
        }

		/// <summary>
		/// Edited through FileMaskEditor; the mask text is stored as given and not checked here.
		/// </summary>
		private string fileNameMask;
        [GlobalizedCategory("Data recording", "Запись данных")]
        [GDisplayName("Маска имени файла интервала")]  
        [Editor(typeof(FileMaskEditor), typeof(UITypeEditor))]
        public string FileNameMask
        {
            get { return fileNameMask; }
            set { fileNameMask = value; }
        }
		/// <summary>
		/// Uses the same mask editor as FileNameMask but is kept separately.
		/// </summary>
		private string kipFileNameMask;
        [GDisplayName("Маска имени файлов для КИП")]
        [GlobalizedCategory("Data recording", "Запись данных")]
        [Editor(typeof(FileMaskEditor), typeof(UITypeEditor))]
        public string KipFileNameMask
        {
            get { return kipFileNameMask; }
            set { kipFileNameMask = value; }
        }

        private bool writeToLAS;
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("Data recording", "Запись данных")]
        public bool WriteToLAS
        {
            get { return writeToLAS; }
            set { writeToLAS = value; }
        }
	
		bool correctStartStopInLas;
        [GlobalizedCategory("Data recording", "Запись данных")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Учитывать направление записи в LAS (параметры START/STOP)")]
		public bool CorrectStartStopInLas
		{
			get { return correctStartStopInLas; }
			set { correctStartStopInLas = value; }
		}
		
		/// <summary>
		/// Declared as System.Boolean, which is the same type as bool.
		/// </summary>
		System.Boolean  writeToLIS;
		[TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("Data recording", "Запись данных")]
		public bool WriteToLIS
		{
			get 
			{ 
				return writeToLIS;
			}
			set 
			{ 
				writeToLIS = value;
			}
		}
		
		private bool writeToGDT;
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("Data recording", "Запись данных")]
        public bool WriteToGDT
        {
            get { return writeToGDT; }
            set { writeToGDT = value; }
        }

        /// <summary>
        /// The display attribute here takes two names where most others take one; the setter only
        /// stores the value.
        /// </summary>
        private RegByTimeMode regByTimeMode;
        [GlobalizedCategory("Data recording", "Запись данных")]
        [GDisplayName("RegByTimeMode", "Режим записи по времени")]
        public RegByTimeMode RegByTimeMode
        {
            get { return regByTimeMode; }
            set { regByTimeMode = value; }
        }

        bool recoverMisses;
        [GDisplayName("Восстанавливать пропуски")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("Data recording", "Запись данных")]
        public bool RecoverMisses
        {
            get { return recoverMisses; }
            set { recoverMisses = value; }
        }
		
		private bool writeGDTToIntervalFolder;
		[GlobalizedCategory("Data recording", "Запись данных")]
		[TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Писать GDT  в папку интервала")]
        public bool WriteGDTToIntervalFolder
		{
			get { return writeGDTToIntervalFolder; }
			set { writeGDTToIntervalFolder = value; }
		}
		
        /// <summary>
        /// Chosen with the folder editor; stored as text, with no existence check.
        /// </summary>
        string lasAutoSaveFolder;
        [GDisplayName("Папка для сохранения LAS файлов")]
        [GlobalizedCategory("Data recording", "Запись данных")]
        [Editor(typeof(FolderTypeEditor), typeof(UITypeEditor))]
		public string LasAutoSaveFolder
		{
			get { return lasAutoSaveFolder; }
			set { lasAutoSaveFolder = value; }
		}

        /// <summary>
        /// A plain flag; any zeroing of curves it refers to happens outside this class.
        /// </summary>
        bool zeroDataOnManualMark;
        [GDisplayName("Обнулять кривые при ручной метке")]
        [GlobalizedCategory("Data recording", "Запись данных")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool ZeroDataOnManualMark
        {
            get { return zeroDataOnManualMark; }
            set { zeroDataOnManualMark = value; }
        }


        bool shiftWaveInWPI;
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Смещать начало волны в WPI")]
        [GlobalizedCategory("Data recording", "Запись данных")]
        public bool ShiftWaveInWPI
        {
            get { return shiftWaveInWPI; }
            set { shiftWaveInWPI = value; }
        }



		#endregion

        #region Отображение
        /// <summary>
        /// The first of the View settings; each one is only stored here and read by other code.
        /// </summary>
        private bool mmOnWholeWidth;
        [GDisplayName("Полоса ММ на весь экран")]
        [GlobalizedCategory("View")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool MMOnWholeWidth
        {
            get { return mmOnWholeWidth; }
            set { mmOnWholeWidth = value; }
        }

        bool rememberWindowState;
        [GlobalizedCategory("View")]
        [GDisplayName("Запоминать положение окна")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool RememberWindowState
        {
            get { return rememberWindowState; }
            set { rememberWindowState = value; }
        }

        bool showWellInfoOnStart;
        [GDisplayName("Показывать Информацию по скважине при старте")]
        [GlobalizedCategory("View")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool ShowWellInfoOnStart
        {
            get { return showWellInfoOnStart; }
            set { showWellInfoOnStart = value; }
        }

		/// <summary>
		/// No range check: negative or very large digit counts are stored as given.
		/// </summary>
		private int decimapPieces;
        [GlobalizedCategory("View")]
        [GDisplayName("Число знаков после запятой")]
        public int DecimapPieces
		{
			get 
			{
				return decimapPieces;
				
			}
			set 
			{ 
				decimapPieces = value;
			}
		}
		
        /// <summary>
        /// Shown as a percentage, but no limiter attribute or setter check keeps it within 0 to
        /// 100.
        /// </summary>
        private int scrollig;
        [GlobalizedCategory("View")]
        [GDisplayName("Скроллинг (%)")]
        public int Scrollig
		{
			get { return scrollig; }
			set { scrollig = value; }
		}
		
		/// <summary>
		/// Starts with a new object, so a freshly built config never has null colour settings. The
		/// setter still accepts null.
		/// </summary>
		private Brideno.Registration.PlanshColorSettings colorSettings = new Brideno.Registration.PlanshColorSettings();
        [GDisplayName("Раскраска планшета")]
        [GlobalizedCategory("View")]
        public Brideno.Registration.PlanshColorSettings ColorSettings
		{
			get { return colorSettings; }
			set { colorSettings = value; }
		}

        /// <summary>
        /// BooleanConverterNames supplies the two labels the grid shows in place of True and False.
        /// </summary>
        private bool drawCurveWithSteps;
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Способ отрисовки кривых")]
        [BooleanConverterNames("Ступеньки", "Линии")]
        [GlobalizedCategory("View")]
        public bool DrawCurveWithSteps
        {
            get { return drawCurveWithSteps; }
            set { drawCurveWithSteps = value; }
        }
		
		bool showExchangeErrorsMessage;
        [GlobalizedCategory("View")]
        [GDisplayName("Показывать сообщение об ошибках обмена")]
        [TypeConverter(typeof(BooleanTypeConverter))]
		public bool ShowExchangeErrorsMessage
		{
			get 
			{
				return showExchangeErrorsMessage;
			}
			set 
			{ 
				showExchangeErrorsMessage = value;
			}
		}
		
		/// <summary>
		/// Changing Resolution does not raise ScaleResolutionChanged; only Scale does.
		/// </summary>
		private int resolution;
        [GlobalizedCategory("View")]
        public int Resolution
		{
			get { return resolution; }
			set { resolution = value; }
		}

		/// <summary>
		/// Hidden from the grid; unlike every other setter here, Scale notifies listeners.
		/// </summary>
		int scale;
        [Browsable(false)]
		public int Scale
		{
			get { return scale; }
			set 
            {
                // Compares first, so assigning the current value again raises nothing. The field
                // is updated before the event fires, so handlers see the new scale.
                if(scale != value)
                {
                    scale = value;
                    if(ScaleResolutionChanged != null)
                        ScaleResolutionChanged(null, null);
                }
            }
		}

		/// <summary>
		/// Defaults to the first member of Language; the setter stores the value and raises no
		/// event.
		/// </summary>
		Language language;
		[GlobalizedCategory("View")]
		public Language Language
		{
			get
			{
				return language;
			}
			set
			{
				language = value;
			}
		}

		bool graphicsHQ;
		[TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("View")]
		public bool GraphicsHQ
		{
			get { return graphicsHQ; }
			set { graphicsHQ = value; }
		}
        #endregion

        #region Выполнение работ
        /// <summary>
        /// Auto-property that defaults to 0 days; the standard DisplayName attribute labels it
        /// rather than GDisplayName.
        /// </summary>
        [DisplayName("Срок истечения калибровок, дней")]
        [GlobalizedCategory("Registration")]
        public int ClbExparationTimeD { get; set; }

        [DisplayName("Проверять сроки калибровок при старте")]
        [GlobalizedCategory("Registration")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool CheckClbDatesOnStart { get; set; }

        /// <summary>
        /// PropertyOrder 20 and 30 here and on GektorAcpChannelsNumbers fix their order in the
        /// Registration category. CommonLibs is null until loaded or set.
        /// </summary>
        [PropertyOrder(20)]
        [DisplayName("Общие библиотеки")]
        [GlobalizedCategory("Registration")]
        public string[] CommonLibs { get; set; }

        [PropertyOrder(30)]
        [DisplayName("Номера каналов АЦП для Гектора")]
        [GlobalizedCategory("Registration")]
        public string GektorAcpChannelsNumbers { get; set; }

        /// <summary>
        /// The grid shows the two labels from BooleanConverterNames in place of True and False.
        /// </summary>
        [GlobalizedCategory("Registration")]
        [BooleanConverterNames("Запрещено","Разрешено")]
        [GDisplayName("Одновременная запись по глубине и времени")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool BlockTimeAndDepthRecord { get; set; }

        [GDisplayName("Задержка вывода глубины, с")]
        [GlobalizedCategory("Registration")]
        public int SpeedDelayTime { get; set; }

        /// <summary>
        /// Four label names are given here instead of two; the setter only stores the flag.
        /// </summary>
        private bool setDepthAtLoadDriver;
       
        [BooleanConverterNames("Показывать", "Не показывать", "Show", "Don't show")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Ввод глубины после загрузке драйвера")]
        [GlobalizedCategory("Registration")]
        public bool SetDepthAtLoadDriver 
        {
            get { return setDepthAtLoadDriver; }
            set 
            {
                setDepthAtLoadDriver = value;
            }
        }

        /// <summary>
        /// Hidden from the grid; only code sets this flag.
        /// </summary>
        bool regByTimeStretchToDepth;
        [Browsable(false)]
        public bool RegByTimeStretchToDepth
        {
            get { return regByTimeStretchToDepth; }
            set { regByTimeStretchToDepth = value; }
        }



        /// <summary>
        /// Null until loaded or set; the grid edits it as a string array.
        /// </summary>
        string[] necessaryWellInfo;
        [GDisplayName("Необходимая информация о скважине ")]
        [GlobalizedCategory("Registration")]
        public string[] NecessaryWellInfo
        {
            get { return necessaryWellInfo; }
            set { necessaryWellInfo = value; }
        }


        bool checkMetrNames;
        [GlobalizedCategory("Registration")]
        [GDisplayName("Проверять имена кривых в метрологии")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool CheckMetrNames
        {
            get { return checkMetrNames; }
            set { checkMetrNames = value; }
        }



        /// <summary>
        /// The field is named mmReceiveType but the property is MMType. It defaults to Triger, the
        /// first MMReceiveType member.
        /// </summary>
        MMReceiveType mmReceiveType;
        [GlobalizedCategory("Registration")]
        [GDisplayName("Тип приёма метки")]
        public MMReceiveType MMType
        {
            get { return mmReceiveType; }
            set { mmReceiveType = value; }
        }
        [GlobalizedCategory("Registration")]
        [BooleanConverterNames("Разрешено","Запрещено")]
        [GDisplayName("Ввод глубины во время записи")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool DepthChangeWhileReording { get; set; }

        /// <summary>
        /// NormDecimalConverter formats the value for the grid; the setter takes any decimal,
        /// including zero or negative.
        /// </summary>
        decimal distanceBetweenMM_M;       
        [TypeConverter(typeof(NormDecimalConverter))]
        [GDisplayName("Расстояние между ММ, м")]
        [GlobalizedCategory("Registration")]
        public decimal DistanceBetweenMM_M
        {
            get { return distanceBetweenMM_M; }
            set 
            {
                distanceBetweenMM_M = value;
            }
        }

        private bool mmDepthCorrect;
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Корректировать глубину по ММ")]
        [GlobalizedCategory("Registration")]
        public bool MMDepthCorrect
        {
            get { return mmDepthCorrect; }
            set { mmDepthCorrect = value; }
        }
         

        /// <summary>
        /// Nothing in this class converts Step, SkIn1M or SkIn1Ft when this value changes.
        /// </summary>
        DepthUnits depthUnits;
        [GlobalizedCategory("Registration")]
        [GDisplayName("Единица измерения глубины")]
        public DepthUnits DepthUnits
        {
            get { return depthUnits; }
            set { depthUnits = value; }
        }

        /// <summary>
        /// The display name gives the unit as centimetres or hundredths of a foot; the value is a
        /// plain int that defaults to 0.
        /// </summary>
        [GDisplayName("Depth step (sm, 1/100 ft)", "Шаг квантования по глубине (см, 1/100 фт)")]
        [GlobalizedCategory("Registration")]
        public int Step { get; set; }

        /// <summary>
        /// Тип регистратора
        /// </summary>
        RegistratorType regType;
        [GlobalizedCategory("Registration")]
        public RegistratorType RegType
        {
            get { return regType; }
            set 
            {
                regType = value;
            }
        }

        /// <summary>
        /// Hidden and stored on its own. No setter here keeps SkIn1Unit, SkIn1M, SkIn1Ft and
        /// DepthUnits consistent with one another.
        /// </summary>
        decimal skIn1Unit;
        [Browsable(false)]
        public decimal SkIn1Unit
        {
            get { return skIn1Unit; }
            set 
            { 
                skIn1Unit = value;
            }
        }

        /// <summary>
        /// Count per metre, kept apart from the per-foot count below; both default to 0.
        /// </summary>
        decimal skInM;
        [GDisplayName("SK impuls count per M", "Количество импульсов ШК на 1 метр")]
        [GlobalizedCategory("Registration")]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal SkIn1M
        {
            get { return skInM; }
            set 
            {
                skInM = value;
            }
        }

        decimal skInFt;
        [GDisplayName("SK impuls count per ft", "Количество импульсов ШК на 1 фут")]
        [TypeConverter(typeof(NormDecimalConverter))]
        [GlobalizedCategory("Registration")]
        public decimal SkIn1Ft
        {
            get { return skInFt; }
            set 
            {
                skInFt = value;
            }
        }

        /// <summary>
        /// Depth correction in percent (100 = none) that Compare to current works out and sends
        /// to the registrator as SkIn1M * 100 / DepthCoefficient marks per metre.
        /// </summary>
        [GDisplayName("Depth coefficient, %", "Коэффициент глубины, %")]
        [GlobalizedCategory("Registration")]
        public decimal DepthCoefficient { get; set; } = 100;

        /// <summary>
        /// Chosen with the COM-port selector, as BluetoothComPort is, but stored separately.
        /// </summary>
        string comPort;
        [Editor(typeof(ComPortNumberSelectorEditor), typeof(UITypeEditor))]
        [GlobalizedCategory("Registration")]
        public string ComPort
        {
            get { return comPort; }
            set 
            {
                comPort = value;
            }
        }

        [GlobalizedCategory("Registration")]
        [GDisplayName("Звуковой сигнал при остановке (сек)")]
        public int StopBeepTime { get; set; }


        /// <summary>
        /// Hidden decimal that only code updates; it defaults to 0.
        /// </summary>
        private decimal lastEnteredDepth;
        [Browsable(false)]
        public decimal LastEnteredDepth
        {
            get { return lastEnteredDepth; }
            set { lastEnteredDepth = value; }
        }
        
        /// <summary>
        /// The picker is limited to .bit files under Drv\ and shows the extension.
        /// </summary>
        string v3DriverA;
        [GlobalizedCategory("Registration")]
        [GDisplayName("Драйвер модуля А Вулкана")]
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        [FileSearсh(Path = @"Drv\", Ext = ".bit", ShowExt = true)]
        public string V3DriverA
        {
            get { return v3DriverA; }
            set { v3DriverA = value; }
        }
        
		
         #endregion
        #region Имитатор
        /// <summary>
        /// Settings in the Imitator group are only stored here; any simulation that reads them runs
        /// outside this class.
        /// </summary>
        decimal imDepthSpeed;
        [GlobalizedCategory("Imitator")]
        public decimal ImDepthSpeed
        {
            get { return imDepthSpeed; }
            set { imDepthSpeed = value; }
        }
        int imFrameInterval;
        [GlobalizedCategory("Imitator")]
        public int ImFrameInterval
        {
            get { return imFrameInterval; }
            set { imFrameInterval = value; }
        }

        int imDataCount;
        [GlobalizedCategory("Imitator")]
        public int ImDataCount
        {
            get { return imDataCount; }
            set { imDataCount = value; }
        }

        string[] imRules;
        [GlobalizedCategory("Imitator")]
        public string[] ImRules
        {
            get { return imRules; }
            set { imRules = value; }
        }

        /// <summary>
        /// ImMaxVal and ImMinVal are set independently, and nothing here enforces that the minimum
        /// is not above the maximum.
        /// </summary>
        int imMaxVal;
        [GlobalizedCategory("Imitator")]
        public int ImMaxVal
        {
            get { return imMaxVal; }
            set { imMaxVal = value; }
        }

        int imMinVal;
        [GlobalizedCategory("Imitator")]
        public int ImMinVal
        {
            get { return imMinVal; }
            set { imMinVal = value; }
        }
        #endregion        
        #region Соединение с сервером

        /// <summary>
        /// The first Network setting; every setter in this group only stores its value.
        /// </summary>
        bool runMobileAppSuport;


        [GlobalizedCategory("Network", "Сеть"), TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Включить поддержку мобильного приложения")]
        public bool RunMobileAppSuport
        {
            get { return runMobileAppSuport; }
            set { runMobileAppSuport = value; }
        }

        string updateServerAdress;
        [GlobalizedCategory("Network", "Сеть")]
        [GDisplayName("Адрес сервера обновлений")]
        public string UpdateServerAdress
        {
            get { return updateServerAdress; }
            set { updateServerAdress = value; }
        }

        string netName;
        [GDisplayName("Имя компьютера")]
        [GlobalizedCategory("Network", "Сеть")]
        public string NetName 
        {
            get { return netName; }
            set { netName = value; }
        }

        private string serverConstFolder;
        [GDisplayName("Путь для загрузки констант")]
        [GlobalizedCategory("Network", "Сеть")]
        [Editor(typeof(FolderTypeEditor), typeof(UITypeEditor))]
        public string ServerConstFolder
        {
            get { return serverConstFolder; }
            set { serverConstFolder = value; }
        }

        /// <summary>
        /// Has a category and display name but is hidden by Browsable(false), so it never appears
        /// in the grid.
        /// </summary>
        ServerMode serverMode;
        [GDisplayName("Режим работы сервера")]
        [Browsable(false), GlobalizedCategory("Network", "Сеть")]
        public ServerMode ServerMode
        {
            get { return serverMode; }
            set { serverMode = value; }
        }


        bool doStartServer;
        [GDisplayName("Подключаться к серверу мониторинга")]
        [GlobalizedCategory("Network", "Сеть")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool DoStartServer
        {
            get { return doStartServer; }
            set { doStartServer = value; }
        }


        bool doStartRemoting;
        [GDisplayName("Запускать Remoting")]
        [GlobalizedCategory("Network", "Сеть")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool DoStartRemoting
        {
            get { return doStartRemoting; }
            set { doStartRemoting = value; }
        }
        

        /// <summary>
        /// Stored as free text, with no address format check here.
        /// </summary>
        string serverAdress;
        [GDisplayName("Адрес сервера мониторинга")]
        [GlobalizedCategory("Network", "Сеть")]
        public string ServerAdress
        {
            get { return serverAdress; }
            set { serverAdress = value; }
        }

        /// <summary>
        /// Подключаться к серверу и получать планшет
        /// </summary>
        bool receiveSettings;
        [GlobalizedCategory("Network", "Сеть")]
        [GDisplayName("Получать настройки")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool ReceiveSettings
        {
            get { return receiveSettings; }
            set { receiveSettings = value; }
        }

        /// <summary>
        /// Free-text address; the setter does not parse or check it.
        /// </summary>
        string registrTCPAdress;
        [GlobalizedCategory("Network", "Сеть")]
        [GDisplayName("Адрес программы 'Registr'")]
        public string RegistrTCPAdress
        {
            get { return registrTCPAdress; }
            set { registrTCPAdress = value; }
        }
        #endregion



        #region Печать
        /// <summary>
        /// Hidden and null until loaded or assigned.
        /// </summary>
        PrintSettings printSettings;
        [Browsable(false)]
        public PrintSettings PrintSettings
        {
            get { return printSettings; }
            set { printSettings = value; }
        }
        /// <summary>
        /// The picker is limited to .bmp files under Bmp; the auto-property defaults to null.
        /// </summary>
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        [GDisplayName("Print Header File", "Файл заголовка")]
        [GlobalizedCategory("Print", "Печать")]
        [FileSearсh(Path = @"Bmp", Ext = ".bmp", ShowExt = true)]
        public string PltPrintHeader { get; set; }
        #endregion

        #region Натяжение
        /// <summary>
        /// A ushort, so the channel number can only be 0 to 65535 and never negative.
        /// </summary>
        ushort tenseACPNum;
        [GlobalizedCategory("Tense", "Натяжение")]
        [GDisplayName("Номер канала АЦП для натяжения")]
        public ushort TenseACPNum
        {
            get { return tenseACPNum; }
            set { tenseACPNum = value; }
        }


        /// <summary>
        /// Kept as raw text; nothing in this class parses or evaluates the formula.
        /// </summary>
        string tenseExpression;
        [GlobalizedCategory("Tense", "Натяжение")]
        [GDisplayName("Формула для натяжения (от x)")]
        public string TenseExpression
        {
            get { return tenseExpression; }
            set { tenseExpression = value; }
        }

        /// <summary>
        /// Null until loaded or set; the grid edits it through CurveConstants' own properties.
        /// </summary>
        CurveConstants tenseConstants;
        [GlobalizedCategory("Tense", "Натяжение")]
        [GDisplayName("Константы для натяжения")]
        public CurveConstants TenseConstants
        {
            get { return tenseConstants; }
            set { tenseConstants = value; }
        }

        string tenseResultChannel;
        [GlobalizedCategory("Tense", "Натяжение")]
        [GDisplayName("Канал натяжения")]
        public string TenseResultChannel
        {
            get { return tenseResultChannel; }
            set { tenseResultChannel = value; }
        }
        #endregion

        #region Горизонталь
        /// <summary>
        /// Chosen with the folder editor and stored as text.
        /// </summary>
        string horizIniPath;
        [GlobalizedCategory("Horizontal", "Горизонталь")]
        [GDisplayName("Папка с константами INI")]
        [Editor(typeof(FolderTypeEditor), typeof(UITypeEditor))]
        public string HorizIniPath
        {
            get { return horizIniPath; }
            set { horizIniPath = value; }
        }

        bool updateHorizINIConsts;
        [GlobalizedCategory("Horizontal", "Горизонталь")]
        [GDisplayName("Обновлять константы перед обработкой hrz")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool UpdateHorizINIConsts
        {
            get { return updateHorizINIConsts; }
            set { updateHorizINIConsts = value; }
        }

        bool shiftAsmLenght;
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Учитывать длину сборки при сведении")]
        [GlobalizedCategory("Horizontal", "Горизонталь")]
        public bool ShiftAsmLenght
        {
            get { return shiftAsmLenght; }
            set { shiftAsmLenght = value; }
        }
        #endregion

        #region Модуль проверки

        /// <summary>
        /// Starts true on a new object, unlike the other flags here, which start false.
        /// </summary>
        bool v3TrainEnableMM = true;
        [GlobalizedCategory("V3 Train", "Тренажер Вулкан")]
        [GDisplayName("Магнитные метки"), TypeConverter(typeof(BooleanTypeConverter))]
        public bool V3TrainEnableMM
        {
            get { return v3TrainEnableMM; }
            set { v3TrainEnableMM = value; }
        }

        /// <summary>
        /// The field is named v3TrainImmSpeedh while the property is V3TrainImmSpeed.
        /// </summary>
        int v3TrainImmSpeedh;
        [GlobalizedCategory("V3 Train", "Тренажер Вулкан")]
        [GDisplayName("Скорость имитатора глубины")]
        public int V3TrainImmSpeed
        {
            get { return v3TrainImmSpeedh; }
            set { v3TrainImmSpeedh = value; }
        }

        /// <summary>
        /// The field is v3TrainImmNabeg but the property is V3TrainNabeg; it defaults to 0.
        /// </summary>
        int v3TrainImmNabeg;
        [GlobalizedCategory("V3 Train", "Тренажер Вулкан")]
        [GDisplayName("Набег")]
        public int V3TrainNabeg
        {
            get { return v3TrainImmNabeg; }
            set { v3TrainImmNabeg = value; }
        }
        #endregion

        #region Настройки
        /// <summary>
        /// Static and marked XmlIgnore, so the path is never part of the saved settings. Changing
        /// it after the config is loaded does not reload anything; it only changes where Save
        /// writes.
        /// </summary>
        [XmlIgnore]
        public static string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
        #endregion

        #region Доступ к конфигурации
        /// <summary>
        /// Serializes whatever Instance returns. If nothing is loaded yet, Instance first reads the
        /// file, so Save then writes the same settings back. It does not take the lock.
        /// </summary>
        static public void Save()
		{
            Registration.SerializationHelper.Serialize(FileName, Instance);
		}

        /// <summary>
        /// Passes Instance to SerializationHelper.DeepClone, so a first call also loads the file.
        /// The cached instance itself is left in place.
        /// </summary>
        static public Reg3Config GetClone()
		{
			return Registration.SerializationHelper.DeepClone(Instance);
		}

        /// <summary>
        /// Replaces the cached object without saving it. Passing null has the same effect as
        /// Reload, so the next Instance access reads the file again.
        /// </summary>
        static public void NewConfig(Reg3Config cfg)
		{
			instance = cfg;
		}

		/// <summary>
		/// Only clears the cache. The file is read again on the next Instance access, so any read
		/// error shows up there, not here.
		/// </summary>
		static public void Reload()
		{
            instance = null;
		}

        
		[XmlIgnore]
		static public Reg3Config Instance
		{
			get
			{
			    // Checks without the lock so that later calls return quickly. The inner check
			    // inside the lock stops a second thread from loading again after the first thread
			    // has finished.
			    if(instance == null)
			    {
					// Any failure is wrapped in an exception whose message starts with a fixed
					// prefix and keeps the original as the inner exception. instance stays null,
					// so the next access tries to load again.
					try
					{
					    lock(locker)
					    {
				            if(instance == null)
				            {
                                // Reads through the static fileName field, the same value that
                                // FileName returns.
                                instance = Registration.SerializationHelper.Deserialize<Reg3Config>(fileName);
				            }
					    }
					}
					catch (Exception e)
					{
						throw new Exception("Невозможно загрузить конфигурацию:\n" + e.Message, e);
					}
				}			
				
				return instance;
            }
		}
        #endregion
    }

	/// <summary>
	/// Тип провайдера интерпретации
	/// </summary>
	public enum ExcelProviderType
	{
		/// <summary>
		/// The first member, and so the default for ExcelProviderType when nothing sets it.
		/// </summary>
		OpenOffice,
		MicrosoftOffice
	}

	/// <summary>
	/// The Description attributes on the members supply their display text.
	/// </summary>
	public enum MMReceiveType
	{
		[Description("Тригерный")]
		Triger,
		[Description("По уровню")]
		Level
	}

    /// <summary>
    /// Modal editor for any object that the grid edits in place. It records whether the user
    /// changed a value and, when it closes, turns an unsaved edit into a Save, Discard or Stay
    /// prompt.
    /// </summary>
    public class ConfigForm : Form
    {
        /// <summary>
        /// Starts true in every constructor; setting CheckChange to false lets the form close
        /// without prompting.
        /// </summary>
        private bool checkChange;
        /// <summary>
        /// Reset to false on Load and set to true by any edit made in the grid. Changes made to the
        /// object directly from code leave it unchanged.
        /// </summary>
        private bool changed;
        private IContainer components;
        private PropertyGrid propertyGrid;
        private Button okButton;
        private Button cancelButton;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigForm()
        {
            InitializeComponent();
            checkChange = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigForm(object obj)
        {
            InitializeComponent();
            checkChange = true;
            propertyGrid.SelectedObject = obj;
        }
        /// <summary>
        /// Returns the object currently in the grid, which is the one passed to the constructor
        /// unless something has replaced it since.
        /// </summary>
        public object SelectedObject
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return propertyGrid.SelectedObject;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigForm(object obj, bool toolBarVisible, PropertySort prSort)
        {
            InitializeComponent();
            checkChange = true;
            propertyGrid.ToolbarVisible = toolBarVisible;
            propertyGrid.PropertySort = prSort;
            propertyGrid.SelectedObject = obj;
        }
        public bool CheckChange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return checkChange;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                checkChange = value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Initialize()
        {
            // Clears the change flag, so edits made before the form loads do not trigger the close
            // prompt.
            changed = false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConfigForm_Load(object sender, EventArgs e)
        {
            Initialize();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void okButton_Click(object sender, EventArgs e)
        {
            // Because DialogResult is already OK, FormClosing returns at once and no prompt is
            // shown.
            DialogResult = DialogResult.OK;
            Close();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // DialogResult is not OK here, so if anything was edited, FormClosing still asks
            // whether to save.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void propertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            changed = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConfigForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form see Escape before the grid does, and Escape then takes the
            // same path as the Cancel button.
            if (e.KeyCode == Keys.Escape)
                cancelButton_Click(sender, e);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConfigForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Skips the prompt when prompting is off, nothing was edited, or the user accepted
            // with OK. Any other close, including the window's close button, continues on to the
            // question.
            if (!checkChange || !changed || DialogResult == DialogResult.OK)
                return;
            // Yes turns the close into OK so the caller sees the edits as accepted, and No reports
            // Cancel. Any other answer, such as the box's Cancel, sets e.Cancel and keeps the form
            // open.
            switch (MessageBox.Show(this, "Сохранить изменения?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Yes: DialogResult = DialogResult.OK; break;
                case DialogResult.No: DialogResult = DialogResult.Cancel; break;
                default: e.Cancel = true; break;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only on an explicit Dispose, then lets the base
            // Form release its controls.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout in code. The grid is added before the panel, so the bottom-docked
        /// panel takes its 36 px strip first and Fill gets the rest. The buttons are placed against
        /// the panel's default 200 px width (OK at x 30, Cancel at x 115, each 75 wide). Anchored
        /// right, they keep 95 px and 10 px gaps to the right edge when docking widens the panel.
        /// Enter and Escape map to OK and Cancel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            components = new Container();
            propertyGrid = new PropertyGrid();
            okButton = new Button();
            cancelButton = new Button();
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.PropertyValueChanged += propertyGrid_PropertyValueChanged;
            okButton.Text = "OK";
            okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            okButton.SetBounds(buttons.Width - 170, 6, 75, 24);
            okButton.Click += okButton_Click;
            cancelButton.Text = "Отмена";
            cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cancelButton.SetBounds(buttons.Width - 85, 6, 75, 24);
            cancelButton.Click += cancelButton_Click;
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            ClientSize = new System.Drawing.Size(420, 520);
            Controls.Add(propertyGrid);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            KeyPreview = true;
            StartPosition = FormStartPosition.CenterParent;
            Load += ConfigForm_Load;
            KeyDown += ConfigForm_KeyDown;
            FormClosing += ConfigForm_FormClosing;
        }
    }
}	
