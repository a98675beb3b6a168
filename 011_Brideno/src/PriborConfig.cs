using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using Brideno.ConfigEditorControls;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Brideno.Devices;
using Brideno.Controls;
using BridenoMacroCompiler;
using System.IO;
using Brideno.VulkanVersions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Brideno.VulkanVersions.Vulkan6;
using Brideno.Macro;
using Brideno.SskFile;
using Brideno.Helpers;

namespace Brideno
{
    [ComVisible(true)]
    /// <summary>
    /// Коллекция параметров для работы с ВУЛКАНом и GTForms
    /// </summary>
    [GlobalizedObject("BvZkYa5uCLdUxaSPyV.rpXyTTWRlJBn5rZR2i")]
    [TypeConverter(typeof(PropertySorter))]
    public class PriborConfig : XmlSerrializedObject,IPriborConfig
    {

        #region private variables
        /// <summary>
        /// время накопления, с
        /// </summary>
        [Browsable(false)]
        public int SpecAcumTimeS
        {
            // Always returns 0, and any value set is dropped.
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Усиление для режима спектроскопии
        /// </summary>
        [Browsable(false)]
        public int GKSGain
        {
            // Always returns 0, and any value set is dropped.
            get { return 0; }
            set { }
        }

        private int framePartsCount;
        private int framePartSize;
        private int framePartShift;
        private short maxChanelNumber;
        private ChanelInfoCollection chanels;
        private string macroFunctions;
        private string[] libs;
        private bool autoGainEnabled;
        private int autoGainGainNum;
        private string autoGainPorogNum;
        private decimal autoGainPorogLevel;
        private decimal autoGainGainLevel;
        public const int PorogLength = 6;
        public const int GainLength = 3;
        /// <summary>
        /// Fixed sizes: six thresholds and three gains. A Porogs or Gains setter can replace these
        /// arrays with ones of any length.
        /// </summary>
        private float[] porogs = new float[PorogLength];
        private float[] gains = new float[GainLength];
        private string v3Driver;
        private string v3AddDriver;
        private int argonU;
        private int argonI;
        private int argonRele;
        private short v3StartParam;
        private PriborCommandCollecton vulkanCommands;
        private STIParams stiParams;
        private bool loadVEND_AX_driver;
        private string vendAXFile;
        private bool loadAddDriver;
        /// <summary>
        /// Defaults to true. Files saved without this flag load the additional driver after the
        /// main one.
        /// </summary>
        private bool loadAddDriverAfterMain = true;
        public int _V3AcGainNumber = 2;
        private int slowVoltageDelay = 2;
        private string v6BitFile;
        private string v6PrgBinFIle;
        private ToolPowerMode powerMode;
        private int talrezoU;
        private int talrezoI;
        private string gektorDriver;
        private PriborCommandCollecton gektorCommands;
        private string gektorStartParam;
        private string spectr3Driver;
        private string spectr6Driver;
        /// <summary>
        /// Defaults to true. The first word is read as the byte count unless it is turned off.
        /// </summary>
        private bool firstWordIsCount = true;
        private PriborCommandCollecton a485Commands;
        private int lannolix2DataShift;
        private string lannolix2InputBytes;
        /// <summary>
        /// Defaults to true, so a CRC is appended to A485 queries unless it is turned off.
        /// </summary>
        private bool isAddCrcToQuery = true;
        private int lannolix2BaudRate;
        private int lannolix2ByteCount;
        private bool a485InvertBytes;
        private string lannolix2Port;
        private int lannolixTimeOut;
        private bool checkCRC8;
        private bool notShowCmdMEssages;
        private string errorChannels;
        private bool autoLoadNumbers;
        private NumberDecoderCollection numberDecodeCollection;
        private VulkanMode vulcanMode;
        private bool sendEmptyData;
        private decimal priborLenght;
        private int deviceCicle;
        private int stabTime;
        private string[] additionalStrings;
        private string description;
        private string[] requiredFiles;
        /// <summary>
        /// Default polling interval, in the units the registrar poller uses. It is kept when the
        /// file has no value.
        /// </summary>
        private int dataReceiveInterval = 500;
        private string ecnConnectParams;
        private MacroCompiler compiler;
        #endregion

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="PriborConfig"/>.
        /// </summary>
        public PriborConfig()
	    {
        }

        /// <summary>
        /// Представляет текущие объект в формате строки.
        /// </summary>
        /// <returns>
        /// Строка, которая представляет собой текущий объект.
        /// </returns>
        public override string ToString()
        {
            try
            {
                // An empty string is returned for a null config or when building the text throws.
                if (!IsNullConfig )
                    return head + ":" + v3Driver;
                else
                    return "";
            }
            catch
            {
                return "";
            }
        }
       
        #region properties
        /// <summary>
        /// Заголовок окна настройки прибора.
        /// </summary>
        public override string EditorCaption { get { return "Параметры " + head; } }


        /// <summary>
        /// Создаёт экземпляр класса и возвращает его в виде <see cref="XmlSerrializedObject"/>.
        /// </summary>
        /// <returns>Объект <see cref="XmlSerrializedObject"/>.</returns>
        public override XmlSerrializedObject CreateNew()
        {
            PriborConfig pprm = new PriborConfig();
            // The new object shares the same channel collection instance and does not get its own
            // copy.
            pprm.Chanels = chanels;
            return pprm;
        }

        /// <summary>
        /// Фильтр файлов для диалогов открытия и сохранения.
        /// </summary>
        [Browsable(false)]
        public override string FileFilter { get { return "Параметры прибора Ирбис|*.par"; } }
        /// <summary>
        /// Директория, где храняться конфигурации.
        /// </summary>
        public override string DefaultDir
        {
            get { return Configs.DefaultConfigDir; }
        }

        /// <summary>
        /// Возвращает созданную копию объекта.
        /// </summary>
        /// <returns>Копия текущего объекта.</returns>
        public PriborConfig GetClone()
        {           
            // The clone is read again from SavedFileName, so changes that have not been saved are
            // not copied, and an unsaved config can give null.
            return FromFile(SavedFileName);
        }

        /// <summary>
        /// Открывает файл с настройками прибора.
        /// </summary>
        /// <param name="fileName">Полное имя файла.</param>
        /// <returns>Объект настроек прибора</returns>
        public PriborConfig Open(string fileName)
        {
            return FromFile(fileName);            
        }

        /// <summary>
        /// Открывает файл с настройками прибора.
        /// </summary>
        /// <returns>Объект настроек прибора</returns>
        public PriborConfig Open()
        {
            return Open(SavedFileName);
        }

        /// <summary>
        /// Получает объект настроек прибора из файла.
        /// </summary>
        /// <param name="fileName">Имя файла.</param>
        /// <returns>Объект настроек прибора</returns>
        public static PriborConfig FromFile(string fileName)
        {
            try
            {	 
			    // XmlResolver is set to null so external entities and DTDs in the file are not
			    // resolved.
			    XmlSerializer xmlSerializer=new XmlSerializer(typeof (PriborConfig));
			    PriborConfig config;
			    using (var reader = new XmlTextReader(fileName) { XmlResolver = null })
			        config=(PriborConfig)xmlSerializer.Deserialize (reader);
                // An XML file without channels gets an empty collection. This keeps chanels
                // non-null for the loops that enumerate it.
                if (config.Chanels==null)
                    config.Chanels= new ChanelInfoCollection();
                config.XmlLoadComplited();
                config.SavedFileName=fileName;
			    return config;
            }
            catch {                
                // Any failure to read the file as XML, including a missing file, falls back to the
                // older binary formats.
                return PriborConfig.FromOldConfig(fileName);
            }
        }

        /// <summary>
        /// Открывает файл прибора созданного старой версией ПО.
        /// </summary>
        /// <param name="fileName">Имя файла.</param>
        /// <returns>Объект настроек прибора.</returns>
        public static PriborConfig FromOldConfig(string fileName)
        {
            try
            {
                PriborConfig res = new PriborConfig();
                // The extension chooses the format. ".iv6" is read as a V6 file, in any case, and
                // every other extension is read as V3.
                if (fileName.ToLower().EndsWith(".iv6"))
                    (res as IPriborConfig).LoadFromOldV6Config(ManagedConfig.OpenFromV6File(fileName));
                else
                    (res as IPriborConfig).LoadFromOldV3Config(ManagedConfig.OpenFromV3File(fileName));
                res.SavedFileName = fileName;
                return res;
            }
            catch
            {
                // null is returned when neither the XML nor the old format can be read. Callers of
                // FromFile and Open get null as well.
                return null;
            }
        }

        /// <summary>
        /// Загружает драйвер Вулкана 
        /// </summary>
        /// <param name="v3drv">Полное имя файла.</param>
        public void FillV3Data(string v3drv)
        {            
            V3DriverB = v3drv;
            // The environment is reset to a copy of the default before the driver config is
            // loaded.
            v3EnviromentParam = DefaultV3Enviroment.Instance.GetCopy();
            V3.LoadConfig(V3DriverB);            
        }
        #endregion

        #region browseble properties

        /// <summary>
        /// Количество частей при разбиении кадра настроек на стоянке
        /// </summary>
        [GlobalizedCategory("Data")]
        [GDisplayName("Разбиение кадра: количество частей")]
        public int FramePartsCount
        {
            get { return framePartsCount; }
            set { framePartsCount = value; }
        }

        /// <summary>
        /// размер каждой части, на которую разбивается кадр
        /// </summary>
        [GlobalizedCategory("Data")]
        [GDisplayName("Разбиение кадра: размер кадра")]
        public int FramePartSize
        {
            get { return framePartSize; }
            set { framePartSize = value; }
        }

        /// <summary>
        /// смещение начала каждой части, на которую разбивается кадр
        /// </summary>
        [GDisplayName("Разбиение кадра: смещение начала")]
        [GlobalizedCategory("Data")]
        public int FramePartShift
        {
            get { return framePartShift; }
            set { framePartShift = value; }
        }

        /// <summary>
        /// Кол-во каналов, на основе которых строятся множества исходных данных
        /// </summary>
        [Browsable(false)]
        public  int ChannelsCount
        {
            // The count comes from MaxChanelNumber, so it equals Chanels.Count only after Chanels
            // has been set or after XML loading finishes.
            get { return MaxChanelNumber + 1; }
        }
      
        /// <summary>
        /// Возвращает канал по его номеру
        /// </summary>
        /// <param name="num">Номер канала</param>
        /// <returns>Канал с номером num либо null, если номер вне диапазона</returns>
        public  ChanelInfo GetChannel(int num)
        {
            // The range check uses MaxChanelNumber and not Chanels.Count, so both must stay in
            // step.
            if (num < 0 || num > MaxChanelNumber)
                return null;
            return Chanels[num];
        }

        /// <summary>
        /// Список каналов для вычисления
        /// </summary>
        [TxtFormatter]
        [Description("Определяет какие каналы данных будут выделены из кадров данных идущих от прибора")]
        [GlobalizedCategory("Data")]
        public ChanelInfoCollection Chanels
        {
            get { return chanels; }
            set
            {
                chanels = value;
                // Setting null leaves maxChanelNumber at its previous value. An empty collection
                // sets it to -1, and ChannelsCount becomes 0.
                if (chanels!=null)
                    maxChanelNumber =(short) (chanels.Count - 1);
            }            
        }

        /// <summary>
        /// Код на C#, вычисляющий дополнительные константы-функции для каждого канала
        /// </summary>
        [GlobalizedCategory("Data")]
        [GDisplayName("Функции для макросов")]
        [Description("Код на C# с пользовательскими функциями, которые будут доступны в макросах для всех каналов. Также может содержать переменные, глобальные для канала.")]
        [Editor(typeof(StringEditor), typeof(UITypeEditor))]       
        public string MacroFunctions 
        {
            get { return macroFunctions; }
            set { macroFunctions = value; }
        }

        /// <summary>
        /// Дополнительные библиотеки для обработки данных
        /// в разных формата: com.codeplex.mshelpers_(1, 7, 2).dll, ffteklib_(0, 8, 4).dll, Numerical Recipes.gtl либо просто имя файла
        /// </summary>
        [GlobalizedCategory("Data")]
        [TypeConverter(typeof(StringArrayConverter))]
        [Description("Определяет список дополнительных библиотек для расчёта, записи и отображения")]
        public string[] Libs
        {
            get { return libs; }
            set { libs = value; }           
        }

        #region autoGain
       

        /// <summary>
        /// Флаг доступности автонастройки режим доступен
        /// </summary>
        [GDisplayName("Автонастройка Доступна")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("Vulcan. Auto gain tune", "Вулкан. Автонастройка")]
        public bool AutoGainEnabled { get { return autoGainEnabled; } set { autoGainEnabled = value; } }

        /// <summary>
        /// Номер усиления в режиме автонастройки
        /// </summary>
        [GDisplayName("Номер усиления")]
        [GlobalizedCategory("Vulcan. Auto gain tune", "Вулкан. Автонастройка")]
        public int AutoGainGainNum { get { return autoGainGainNum; } set { autoGainGainNum = value; } }

        /// <summary>
        /// Номер порога в режиме автонастройки
        /// </summary>
        [GlobalizedCategory("Vulcan. Auto gain tune", "Вулкан. Автонастройка")]
        [GDisplayName("Номер порога")]
        public string AutoGainPorogNum { get { return autoGainPorogNum; } set { autoGainPorogNum = value; } }

        /// <summary>
        /// Уровень порога в режиме автонастройки
        /// </summary>
        [GDisplayName("Уровень порога, В")]
        [TypeConverter(typeof(NormDecimalConverter))]
        [GlobalizedCategory("Vulcan. Auto gain tune", "Вулкан. Автонастройка")]
        public decimal AutoGainPorogLevel { get { return autoGainPorogLevel; } set { autoGainPorogLevel = value; } }

        /// <summary>
        /// Уровень усиления в режиме автонастройки
        /// </summary>
        [GDisplayName("Уровень усиления, В")]
        [TypeConverter(typeof(NormDecimalConverter))]
        [GlobalizedCategory("Vulcan. Auto gain tune", "Вулкан. Автонастройка")]
        public decimal AutoGainGainLevel { get { return autoGainGainLevel; } set { autoGainGainLevel = value; } }  

        #endregion

        #region Vulkan

        /// <summary>
        /// Драйвер Вулкана
        /// </summary>
        [PropertyOrder(2)]
        [GlobalizedCategory("Vulkan")]
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        [FileSearсh(Path=@"Drv\", ShowExt = true, Ext = ".bit")]
        public string V3DriverB
        {
            get { return v3Driver; }
            set { v3Driver = value; }
        }

        /// <summary>
        /// Дополнительный драйвер Вулкана
        /// </summary>
        [PropertyOrder(3)]
        [GlobalizedCategory("Vulkan")]
        [GDisplayName("Дополнительный драйвер")]
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        [FileSearсh(Path = @"Drv\", ShowExt = true, Ext = ".bin")]
        public string V3AddDriver
        {
            get { return v3AddDriver; }
            set { v3AddDriver = value; }
        }

        /// <summary>
        /// Напряжение питания Вулкана
        /// </summary>
        [PropertyOrder(10)]
        [Limiter(Max=300,Min=0)]
        [GlobalizedCategory("Vulkan")]
        [TypeConverter(typeof(LimitedInt32Converter))]
        public int VulkanU 
        {
            get { return argonU; }
            set { argonU = value; }
        }

        /// <summary>
        /// Ток Вулкана
        /// </summary>
        [PropertyOrder(20)]
        [GlobalizedCategory("Vulkan")]
        [TypeConverter(typeof(LimitedInt32Converter))]
        public int VulkanI
        {
            // The value goes through a double but stays the same stored integer.
            get { return (int)(double)argonI; }
            set { argonI = value; }
        }

        /// <summary>
        /// Можно ли врубать реле для Вулкана
        /// </summary>
        [PropertyOrder(30)]
        [GlobalizedCategory("Vulkan")]
        [TypeConverter(typeof(ReleTypeConverter))]
        public int Rele
        {
            get { return argonRele; }
            set { argonRele = value; }
        }

       

        /// <summary>
        /// Начальный параметр
        /// </summary>
        [PropertyOrder(40)]
        [GlobalizedCategory("Vulkan")]
        [GDisplayName("Начальный параметр")]
        public short V3StartParam
        {
            get { return v3StartParam; }
            set { v3StartParam = value; }
        }

        /// <summary>
        /// Таблица порогов
        /// </summary>
        [PropertyOrder(60)]
        [TypeConverter(typeof(PorogsGainsArrayConvertor))]
        [Editor(typeof(PorogdsGainsCollectionEditor), typeof(UITypeEditor))]
        [GlobalizedCategory("Vulkan")]
        public float[] Porogs
        {
            get { return porogs; }
            set { porogs = value; }
        }

        /// <summary>
        /// Таблица усилений
        /// </summary>
        [PropertyOrder(70)]
        [TypeConverter(typeof(PorogsGainsArrayConvertor))]
        [Editor(typeof(PorogdsGainsCollectionEditor), typeof(UITypeEditor))]
        [GlobalizedCategory("Vulkan")]
        public float[] Gains
        {
            get { return gains; }
            set { gains = value; }
        }

        /// <summary>
        /// Команды Вулкана
        /// </summary>
        [PropertyOrder(80)]
        [GlobalizedCategory("Vulkan")]
        public PriborCommandCollecton VulcanCommands
        {	get { return vulkanCommands; }
            set { vulkanCommands = value; }
        }

        /// <summary>
        /// Параметры передачи команд Вулкана
        /// (Только для версии Vaikanf R2C0T10+).
        /// </summary>
        [Browsable(false)]
        public STIParams STIParams
        {
            get { return stiParams; }
            set { stiParams = value; }
        }

        /// <summary>
        /// Флаг: Обновлять ли прошивку АЦП
        /// </summary>
        [PropertyOrder(100)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Обновлять прошивку USB")]
        [GlobalizedCategory("Vulkan")]
        public bool LoadVEND_AX { get { return loadVEND_AX_driver; } set { loadVEND_AX_driver = value; } }

        /// <summary>
        /// Файл прошивки АЦП
        /// </summary>
        [PropertyOrder(101)]
        [GlobalizedCategory("Vulkan")]
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        [FileSearсh(ShowExt = true,Ext=".HEX")]
        [GDisplayName("Файл прошивки USB")]
        public string VEND_AX_File
        {
            get { return vendAXFile; }
            set { vendAXFile = value; }
        }        

        /// <summary>
        /// Загружать ли дополнительный драйвер при запуске приложения
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Загружать доп. драйвер при старте")]
        [GlobalizedCategory("Vulkan")]
        public bool LoadAddDriver
        {
            get { return loadAddDriver; }
            set { loadAddDriver = value; }
        }

        /// <summary>
        /// Флаг загрузки доп драйвера после основного
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Загружать доп. драйвер после основного")]
        [GlobalizedCategory("Vulkan")]
        public bool LoadAddDriverAfterMain
        {
            get { return loadAddDriverAfterMain; }
            set { loadAddDriverAfterMain = value; }
        }

        /// <summary>
        /// Какой последовательностью в массиве данных расположены данные по усилениям Вулкана
        /// </summary>
        [GlobalizedCategory("Vulkan")]
        [GDisplayName("Номер усиления для акустики")]
        public int V3AcGainNumber { get { return _V3AcGainNumber; } set { _V3AcGainNumber = value; } }

        #endregion

        /// <summary>
        /// Задержка при плавной подаче напряжения Вулкана и Ионы2 в мс.
        /// </summary>
        [GlobalizedCategory("Vulkan")]
        [GDisplayName("Задержка при плавном изменении питания, мс")]
        [PropertyOrder(2)]
        public int SlowVoltageDelay
        {
            get { return slowVoltageDelay; }
            set { slowVoltageDelay = value; }
        }


        /// <summary>
        /// Файл с прошивкой Вулкана 
        /// </summary>
        [GDisplayName("Файл BIT")]
        [GlobalizedCategory("Vulan-6", "Вулкан-6")]
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        [FileSearсh(Path=@"DRV6\", ShowExt = true, Ext = ".bit6")]
        public string V6BitFile
        {
            get { return v6BitFile; }
            set { v6BitFile = value; }
        }

        /// <summary>
        /// Файл с программой загрузки Вулкана
        /// </summary>
        [Browsable(false)]
        [GDisplayName("Файл BIN")]
        [GlobalizedCategory("Vulan-6", "Вулкан-6")]
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        [FileSearсh(Path = @"DRV6\", ShowExt = true, Ext = ".bin6")]
        public string V6PrgBinFile
        {
            get { return v6PrgBinFIle; }
            set { v6PrgBinFIle = value; }
        }

        /// <summary>
        /// тип питания для В6
        /// </summary>
        [GDisplayName("Тип питания прибора")]
        [GlobalizedCategory("Power", "Питание прибора")]
        public ToolPowerMode PowerMode
        {
            get { return powerMode; }
            set { powerMode = value; }
        }

        /// <summary>
        /// выходное напряжение питания инвертора в В
        /// </summary>
        [GlobalizedCategory("Power", "Питание прибора")]
        [GDisplayName("Напряжение 50 Гц")]
        public int TalrezoU { get { return talrezoU; } set { talrezoU = value; } }
        /// <summary>
        /// Выходной ток питания инвертора в А
        /// </summary>
        [GlobalizedCategory("Power", "Питание прибора")]
        [GDisplayName("Ограничение тока 50 Гц")]
        public int TalrezoI { get { return talrezoI; } set { talrezoI = value; } }

        /// <summary>
        /// Флаг: питание от акторов
        /// </summary>
        public bool IsActorPower { get { return true; } }

       
        #region Gektor
        
        /// <summary>
        /// драйвер Гектора
        /// </summary>
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        [FileSearсh(Path = @"Drv\", ShowExt = true, Ext = ".drv")]
        [PropertyOrder(10)]
        [GlobalizedCategory("Gektor")]
        public string GektorDriver
        {
            get { return gektorDriver; }
            set { gektorDriver = value; }
        }

        /// <summary>
        /// команды Гектора
        /// </summary>
        [PropertyOrder(20)]
        [GlobalizedCategory("Gektor")]
        public PriborCommandCollecton GektorCommands
        {
            get { return this.gektorCommands; }
            set { gektorCommands = value; }
        }

        /// <summary>
        /// Старнртовый параметр Гектора
        /// </summary>
        [PropertyOrder(30)]
        [GlobalizedCategory("Gektor")]
        public string GektorStartParam
        {
            get { return gektorStartParam; }
            set { gektorStartParam = value; }
        }
        #endregion

        /// <summary>
        /// Драйвер Спектра (Вулкан 3)
        /// </summary>
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        [GlobalizedCategory("Spectr", "Спектр")]
        [FileSearсh(Path = @"Drv\", ShowExt = true, Ext = ".gva")]
        public string Spectr3Driver
        {
            get { return spectr3Driver; }
            set { spectr3Driver = value; }
        }

        /// <summary>
        /// Драйвер Спектра( Вулкан 6)
        /// </summary>
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        [GlobalizedCategory("Spectr", "Спектр")]
        [FileSearсh(Path = @"Drv\", ShowExt = true, Ext = ".gva")]
        public string Spectr6Driver
        {
            get { return spectr6Driver; }
            set { spectr6Driver = value; }
        }

        #region A485

        /// <summary>
        /// Флаг: первая буква содержит число байтов в кадре
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Количество байт в начале посылки")]
        [GlobalizedCategory("A485", "A485")]
        public bool FirstWordIsCount
        {
            get { return firstWordIsCount; }
            set { firstWordIsCount = value; }
        }

        /// <summary>
        /// Комадны для A485
        /// </summary>
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("Команды")]
        public PriborCommandCollecton A485Commands
        {
            get { return a485Commands; }
            set { a485Commands = value; }
        }

        /// <summary>
        /// Смещение данных
        /// </summary>
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("Смещение данных")]
        public int Lannolix2DataShift
        {
            get { return lannolix2DataShift; }
            set { lannolix2DataShift = value; }
        }

        /// <summary>
        /// Запрос без CRC
        /// </summary>
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("Запрос (без CRC)")]
        public string Lannolix2InputBytes
        {
            get { return lannolix2InputBytes; }
            set { lannolix2InputBytes = value; }
        }

        /// <summary>
        /// Добавлять ли контрольную сумму(CRC8) в запрос
        /// </summary>
        [GDisplayName("Добавлять CRC в запрос")]
        [GlobalizedCategory("A485", "A485")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool AddCrcToQuery
        {
            get { return isAddCrcToQuery; }
            set { isAddCrcToQuery = value; }
        }

        /// <summary>
        /// Скорость порта
        /// </summary>
        [GDisplayName("Скорость порта")]
        [GlobalizedCategory("A485", "A485")]
        public int Lannolix2BaudRate
        {
            get { return lannolix2BaudRate; }
            set { lannolix2BaudRate = value; }
        }

        /// <summary>
        /// Число байтов на приём
        /// </summary>
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("Число байт на приём (включая CRC)")]
        public int Lannolix2ByteCount
        {
            get { return lannolix2ByteCount; }
            set { lannolix2ByteCount = value; }
        }

        /// <summary>
        /// Сортировать ли байты в словах пришедших через порт
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("Обратный порядок байт в словах")]
        public bool A485InvertBytes
        {
            get { return a485InvertBytes; }
            set { a485InvertBytes = value; }
        }

        /// <summary>
        /// Имя порта
        /// </summary>
        [GDisplayName("Порт")]
        [GlobalizedCategory("A485", "A485")]
        public string Lannolix2Port
        {
            get { return lannolix2Port; }
            set { lannolix2Port = value; }
        }

        /// <summary>
        /// Таймаут
        /// </summary>
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("Таймаут")]
        public int LannolixTimeOut
        {
            get { return lannolixTimeOut; }
            set { lannolixTimeOut = value; }
        }

        /// <summary>
        /// Выполнять проверку CRC
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Выполнять проверку CRC8")]
        [GlobalizedCategory("A485", "A485")]
        public bool CheckCRC8
        {
            get { return checkCRC8; }
            set { checkCRC8 = value; }
        }
        #endregion

        #region Common Commands

        /// <summary>
        /// Не показывать сообщения при выполнении команды
        /// </summary>
        [GDisplayName("Не показывать сообщения команд")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("Common")]
        public bool NotShowCmdMEssages
        {
            get { return notShowCmdMEssages; }
            set { notShowCmdMEssages = value; }
        }


        
        /// <summary>
        /// Каналы с ошибками
        /// </summary>
        [GDisplayName("Каналы ошибок")]
        [TxtFormatter]
        [GlobalizedCategory("Common")]
        public string ErrorsChannels
        {
            get { return errorChannels; }
            set { errorChannels = value; }
        }



        /// <summary>
        /// Брать ли номера из прибора
        /// </summary>
        [GlobalizedCategory("Common")]
        [GDisplayName("Автоматически получать номера")]
        [PropertyOrder(50)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool AutoLoadNumbers
        {
            get { return autoLoadNumbers; }
            set { autoLoadNumbers = value; }
        }

        /// <summary>
        /// command num,start byte,byte count, to name,to description
        /// </summary>
        [TxtFormatter]
        [PropertyOrder(60)]
        [GlobalizedCategory("Common")]
        [GDisplayName("Параметры получения номеров")]
        public NumberDecoderCollection NumberDecoderCollection
        {
            get { return this.numberDecodeCollection; }
            set { this.numberDecodeCollection = value; }
        }


        #endregion

        /// <summary>
        /// Режим Вулкана
        /// </summary>
        [GlobalizedCategory("Common")]
        [PropertyOrder(5)]
        [TxtFormatter]
        public VulkanMode V3Mode
        {
            get { return vulcanMode; }
            set { vulcanMode = value; }
        }


        /// <summary>
        /// Передавать данные если нет ответа от прибора или нет.
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Передавать данные, если не отвечает")]
        [GlobalizedCategory("Common")]
        public bool ReceiveEmptyData
        {
            get { return sendEmptyData; }
            set { sendEmptyData = value; }
        }

        /// <summary>
        /// Длина прибора в метрах
        /// </summary>
        [GlobalizedCategory("Common")]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal PriborLength
        {
            get { return priborLenght; }
            set { priborLenght = value; }
        }

        /// <summary>
        /// Цикл обновления данных от прибора в милисекундах
        /// Используется при расчёте каналов с обработкой по Tau 
        /// </summary>
        [TxtFormatter]
        [GlobalizedCategory("Common")]
        [Description("Цикл обновления данных от прибора в милисекундах. Используется при расчёте каналов с обработкой по Tau")]
        public int DeviceCicle
        {
            get { return deviceCicle; }
            set { deviceCicle = value; }
        }

        /// <summary>
        /// Время накопления данных для стояночной обработки
        /// </summary>
        [GlobalizedCategory("Common")]
        [Description("Используется для вычисления каналов с обработкой на стоянке")]
        [TxtFormatter]
        public int StabTime
        {
            get { return this.stabTime; }
            set { this.stabTime = value; }
        }

        /// <summary>
        /// Дополнительные строки инициализации
        /// </summary>
        [TypeConverter(typeof(StringArrayConverter))]
        [GlobalizedCategory("Common")]
        public string[] AdditionalStrings { get { return additionalStrings; } set { additionalStrings = value; } }
        /// <summary>
        /// Описание конфигурации прибора
        /// </summary>
        [RtfEditor]
        [Editor(typeof(StringEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(LargeStringTypeConverter))]
        [GlobalizedCategory("Common")]
        public string Desciption { get { return description; } set { description = value; } }


        /// <summary>
        /// Требуемые файлы
        /// </summary>
        [GlobalizedCategory("Common")]
        [GDisplayName("Необходимые файлы")]
        public string[] RequredFiles { get { return requiredFiles; } set { requiredFiles = value; } }   

        /// <summary>
        /// Отображает описание конфигурации в отдельном окне
        /// </summary>
        public void ShowDescriptionInSeparateWindow()
        {
            DescriptionEditor.ShowEditor(Head, Desciption);
        }

        /// <summary>
        /// Интервал опроса регистратора
        /// </summary>
        [GlobalizedCategory("Common")]
        [GDisplayName("Интервал опроса регистратора")]
        public int DataReceiveInterval
        {
            get { return dataReceiveInterval; }
            set { dataReceiveInterval = value; }
        }

        /// <summary>
        /// Параметры подключения для загрузки ЭЦН
        /// </summary>
        [GlobalizedCategory("ECN", "ЭЦН")]
        [GDisplayName("Параметры загрузки ЭЦН")]
        public string ECNConnectParams
        {
            get {
                return ecnConnectParams; 
            }
            set { ecnConnectParams = value; }
        }
        #endregion

        #region public method

        /// <summary>
        /// Получает строку с версиями драйверов.
        /// </summary>
        /// <returns>Строка с версиями драйверов.</returns>
        public string GetDriverVersions()
        {
            string res = "";
            try
            {
                // A zero result means the device is already open, so the versions are read without
                // loading the driver.
                if (DeviceFactory.GetCurrent().OpenAlways() == 0)
                {
                    var vd = DeviceFactory.GetCurrent().GetDriverVersions();
                    var dd = vd.Split('\n');
                    // The lines are sorted so the output order does not depend on the order the
                    // device reports them in.
                    Array.Sort(dd);
                    res = string.Join("\r\n", dd);
                }
                else
                {
                    // Close errors are ignored while a device is not open yet, so a failed load
                    // does not also report close errors.
                    DeviceFactory.GetCurrent().IgnoreCloseDeviceErrors(!DeviceFactory.GetCurrent().IsDeviceOpened);
                    // V3DriverB has to be loaded and attached before the versions can be read. If
                    // either step is non-zero, an exception is thrown with the device comments.
                    if (DeviceFactory.GetCurrent().LoadDriver(V3DriverB) == 0)
                    {
                        if (DeviceFactory.GetCurrent().AttachDriver(0) == 0)
                        {
                            DeviceFactory.GetCurrent().IgnoreCloseDeviceErrors(false);
                            var vd = DeviceFactory.GetCurrent().GetDriverVersions();
                            var dd = vd.Split('\n');
                            Array.Sort(dd);
                            res = string.Join("\r\n", dd);
                        }
                        else
                        {
                            DeviceFactory.GetCurrent().CloseDriver();
                            DeviceFactory.GetCurrent().CloseDevice();
                            throw new Exception("Не могу загрузить драйвер Вулкана: " + DeviceFactory.GetCurrent().AllCommnets);
                        }
                    }
                    else throw new Exception(DeviceFactory.GetCurrent().AllCommnets + "\nИнфо: " + DeviceFactory.GetCurrent().GetInfoString());
                }

            }
            catch (Exception ex)
            {
                // Only the message is rethrown. The original exception type and stack trace are
                // lost.
                throw new Exception(ex.Message);
            }
            finally
            {
                try
                {
                    // The driver is closed again only when this method may have loaded it, meaning
                    // the device was not already open.
                    if (DeviceFactory.GetCurrent().OpenAlways() != 0)
                    {
                        DeviceFactory.GetCurrent().IgnoreCloseDeviceErrors(!DeviceFactory.GetCurrent().IsDeviceOpened);
                        DeviceFactory.GetCurrent().CloseDriver();
                    }
                    DeviceFactory.GetCurrent().IgnoreCloseDeviceErrors(false);
                    DeviceFactory.GetCurrent().CloseDevice();
                }
                catch { }
            }
            // NUL characters returned by the device are removed from the joined text.
            return res.Replace("\0", "");
        }

        /// <summary>
        /// Возвращает каналы, в которых не сходится CRC,
        /// путём подстановки нулей на соотвествующие позиции в результирующей RegData, 
        /// а так-же рассчитывает каналы которые сложно рассчитывать динамическими модулями.
        /// </summary>
        /// <param name="rd">регистрирующие данные</param>        
        /// <returns>Словарь с ошибками</returns>        
        public Dictionary<string, string> GetErrorChannels(RegData rd)
        {            
            Dictionary<string, string> errorihg = null;
            errorihg = DeviceFactory.GetCurrent().CheckCRCErrors(ErrorsChannels);
            //проверка на правильность работы макросов и ошибки вычисления каналов (кроме не сошедшигся CRC)
            if (!string.IsNullOrEmpty(macroFunctions))
            {
                var mac = GetMacroErrors();
                if (!string.IsNullOrEmpty(mac))
                    errorihg["Разбор макросов: " + macroFunctions] = mac;
                mac = DeviceFactory.GetCurrent().GetCalculatingChannelsErrors();
                if (!string.IsNullOrEmpty(mac))
                    errorihg["Другие вычисления: "] = mac;
            }
            return errorihg;
        }

        /// <summary>
        /// Получает все ошибки в каналах с учетом переданных расчётных каналов
        /// </summary>
        /// <param name="rd">регистрирующие данные</param>
        /// <param name="chanels">расчётные каналы</param>
        /// <returns>Словарь с ошибками</returns>
        public Dictionary<string, string> GetErrorChannels(RegData rd,Dictionary<string, double> chanels)
        {
            Dictionary<string, string> errorihg = null;
            errorihg = DeviceFactory.GetCurrent().CheckCRCErrors(ErrorsChannels);
            //проверка на правильность работы макросов
            if (!string.IsNullOrEmpty(macroFunctions))
            {
                var mac = GetMacroErrors();
                if (!string.IsNullOrEmpty(mac))
                    errorihg["Разбор макросов: " + macroFunctions] = mac;
                foreach (var ch in chanels)
                {
                    // Only whole, non-negative values that fit a uint count as error codes. Any
                    // other value leaves err null, and the entry is skipped.
                    var err = ch.Value >= 0 && ch.Value <= uint.MaxValue && ch.Value == Math.Floor(ch.Value) ? (uint?)ch.Value : null;
                    if (err == null)
                        continue;
                    var ec = ErrorCodes.V3Instance.GetError((byte)err);
                    // An empty string from GetError means the code has no error text, and the
                    // channel is not reported.
                    if  (ec=="")
                        continue;
                    // Add throws if the key already exists, for example when the CRC check has
                    // already reported the channel under the same name.
                    errorihg.Add(ch.Key,ec);
                }
            }
            return errorihg;
        }

        /// <summary>
        /// Получает строку в которой перечислены имена каналов, через запятую.
        /// </summary>
        /// <returns>Имена каналов, через запятую.</returns>
        public string GetChanelsListString()
        {
            List<String> list=new List<string>();
            // Throws if Chanels is null. FromFile always sets it, but a config built directly does
            // not.
            foreach(ChanelInfo ci in chanels)
                list.Add(ci.Head);
            return string.Join(",", list.ToArray());
        }

        /// <summary>
        /// Получает интервал обработки тау для переданного канала.
        /// </summary>
        /// <param name="name">Имя редактируемого канала</param>
        /// <returns>интервал обработки тау для переданного канала</returns>
        public int GetChannelTauCicle(string name)
        {
            // The first channel whose Head matches wins. 0 means the channel was not found.
            foreach (var ch in Chanels)
                if (ch.Head == name)               
                    return ch.TauCicleMS;                                   
            return 0;
        }

        /// <summary>
        /// Получает количество обработнных циклов тау для переданного канала.
        /// </summary>
        /// <param name="name">Имя редактируемого канала</param>
        /// <returns>интервал обработки тау для переданного канала.</returns>
        public int GetChannelTauCount(string name)
        {
            foreach (var ch in Chanels)
                if (ch.Head == name)
                    return ch.TauSetCount;                    
            return 0;
        }


        /// <summary>
        /// Присоединение настроек пользователя к настройкам прибора.
        /// </summary>
        /// <param name="s">Настройки пользователя.</param>
        public void FillUserSettings(UserDeviceSettings s)
        {
            // When Literka is empty, the details are reloaded from the user's USend settings
            // before the gain is applied.
            if (string.IsNullOrEmpty(Literka))
            {
                Pribors.Instance.ReloadContacters_C6_Details(s.USend);
            }

            var cp = PriborCommon.SelectedPorog;
            if (cp != null)
            {
                // The gain of the currently selected threshold is copied into the user settings.
                // When no threshold is selected, this step is skipped.
                s.SetChannleGain(Type,cp.VuPorogIdNumber, cp.CurrentGain,-1,false);
            }
        }


        public override void XmlLoadComplited()
        {
            base.XmlLoadComplited();
            // maxChanelNumber is not serialized, so it is rebuilt from the loaded channels. With
            // three channels it becomes 2.
            if (chanels != null)
                this.maxChanelNumber = (short)(chanels.Count - 1);
            // Files without number decoders get the default set, so the collection is never null
            // after loading.
            if (numberDecodeCollection == null)
                numberDecodeCollection = NumberDecoderCollection.GetDefaultDecoders();
        }
                
        /// <summary>
        /// Текст ошибок возникающих при выполнении макросов в приборе
        /// </summary>
        /// <returns>Текст ошибок возникающих при выполнении макросов в приборе</returns>
        public string GetMacroErrors()
        {
            try
            {
                // The compiler is rebuilt from the current MacroFunctions on every check.
                // ExtractChannelMacro uses the same field afterwards.
                compiler = MacroCompiler.CreateCompiler(this.MacroFunctions );                
                foreach (var chanel in chanels)
                {
                    double ret = double.NaN;
                    try
                    {
                        // Test input for CalcValue. The twelve words hold 0 to 11, so a macro that
                        // reads a word by index within that range gets a known, non-zero value.
                        var ka = new ushort[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
                        // Each macro is compiled and invoked once, with the number 9 put in place
                        // of its {0} placeholder, so a broken macro shows up as an error here
                        // rather than during logging.
                        ret = compiler.CompileAndInvoke<object>(ref chanel.CompileResult, string.Format(chanel.CalculatingMacro, 9));
                        if (!chanel.IsVVLK)
                        {
                            // Macro state is reset before and after the test calculation. This
                            // keeps the test value from being carried into the first real
                            // calculation.
                            chanel.Macroerrors = null;
                            chanel.macroInited = false;
                            ret = chanel.CalcValue(ka, true);
                            chanel.Macroerrors = null;
                            chanel.macroInited = false;
                        }
                    }
                    catch(Exception ex) { return (chanel.Head + ": " + Utils.getErr (ex)); }
                }

                // null means every channel compiled and calculated without an exception.
                return null;
            }
            catch (Exception ex)
            {
                // Errors from creating the compiler from MacroFunctions end up here. The text is
                // returned without any channel name.
                return Utils.getErr(ex);
            }          
        }

        /// <summary>
        /// Осуществляет расчёт заданного канала с помощью компилятора макросов
        /// </summary>
        /// <param name="name">Имя расчитываемого канала</param>
        /// <param name="ka">Данные прибора</param>
        /// <param name="kb">Данные ВВЛК</param>
        /// <param name="newData">Сбросить предыдущие данные</param>
        /// <param name="channels">Таблица рассчитанных каналов</param>
        /// <returns>Рассчитанное значение. значения с ошибками не возвращаются</returns>
        public double ExtractChannelMacro(string name, ushort[] ka, ushort[] kb, bool newData, Dictionary<string, double> channels)
        {
            // The compiler is created lazily, only when macro code is present. When MacroFunctions
            // is blank, compiler stays null here.
            if (compiler == null && !string.IsNullOrWhiteSpace(macroFunctions))
                compiler = MacroCompiler.CreateCompiler(macroFunctions);
            var ch = Chanels[name];
            var tau = ch.TauSetCount;
            // A channel whose TauSetCount is zero is never calculated and always gives NaN.
            if (tau == 0)
                return double.NaN;
            // IsVVLK chooses the input array. VVLK channels read kb and all others read ka.
            return ch.CalcValue(ch.IsVVLK ? kb : ka,newData);
            
        }

        
        #endregion
    }
}
