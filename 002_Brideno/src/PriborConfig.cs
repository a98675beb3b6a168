/*
 * Holds one instrument configuration. It is edited in a property grid and saved to and loaded from
 * .PRC files through the XmlSerrializedObject base, whose CreateNew, FileFilter, DefaultDir and
 * XmlLoadComplited members this class overrides. Most members are attribute-decorated properties
 * over private fields. A few setters silently ignore out-of-range values, while the Porogs and
 * Gains setters throw on a wrong array length. The channel collection drives the per-channel
 * lookups: tau cycle and count, a tab-separated listing, error-channel values and compiled
 * extraction macros. The macro compiler is built lazily on the first ExtractChannelMacro call and
 * stays cached, and the power-mode helpers also read the shared Reg3Config.Instance singleton.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Brideno.Standard.Attributes;


namespace Brideno
{
    /// <summary>
    /// Implements IPriborConfig on top of the XML serialization base, and ComVisible exposes the
    /// type to COM clients. The attributes on each property only describe how the grid shows it.
    /// Validation, where any exists, lives in the setters.
    /// </summary>
    [GlobalizedObject("Brideno.Properties.PriborConfig")]
    [TypeConverter(typeof(PropertySorter))]
    [ComVisibleAttribute(true)]
    public class PriborConfig : XmlSerrializedObject, IPriborConfig
    {
        /// <summary>
        /// Backing fields, each read and written by the property of matching name. The constructor
        /// gives defaults to those that should not start at the type default.
        /// </summary>
        private int _specAcumTimeS;
        private int _gksGain;
        private int _framePartsCount;
        private int _framePartSize;
        private int _framePartShift;
        private ChanelInfoCollection _chanels;
        private string _macroFunctions;
        private string[] _libs;
        private bool _autoGainEnabled;
        private int _autoGainGainNum;
        private string _autoGainPorogNum;
        private decimal _autoGainPorogLevel;
        private decimal _autoGainGainLevel;
        private string _v3DriverB;
        private string _v3AddDriver;
        private string _vulcanCommandAfterDriverLoad;
        private string _vulcanCommandAfterSetUI;
        /// <summary>
        /// _VulkanU, _VulkanI and _V3AcGainNumber are public, so code that writes them directly
        /// does not go through the range checks in the VulkanU, VulkanI and V3AcGainNumber setters.
        /// </summary>
        public int _VulkanU;
        /// <summary>
        /// Nullable and left null by the constructor; nothing in this class compares VulkanU
        /// against it.
        /// </summary>
        private int? _maxVulkanU;
        public int _VulkanI;
        private int _rele;
        private long? _v6Rele;
        private int? _v7Rele;
        private short _v3StartParam;
        /// <summary>
        /// Lengths are fixed by PorogLength (6) and GainLength (3); the constructor allocates them
        /// and the setters enforce them.
        /// </summary>
        private float[] _porogs;
        private float[] _gains;
        private PriborCommandCollecton _vulcanCommands;
        private STIParams _stiParams;
        private bool _loadVendAx;
        private string _vendAxFile;
        private bool _loadAddDriver;
        private bool _loadAddDriverAfterMain;
        public int _V3AcGainNumber;
        private int _slowVoltageDelay;
        private string _v6BitFile;
        private string _v6PrgBinFile;
        private bool _v6BuspEnabled;
        private BUSPMode _buspMode;
        private int _v6BuspSi1;
        private int _v6BuspSi2;
        private string _v8BitFile;
        private double _v7Gain;
        private ToolPowerMode _powerMode;
        private int _talrezoU;
        private int _talrezoI;
        private string _gektorDriver;
        private PriborCommandCollecton _gektorCommands;
        private string _gektorStartParam;
        private string _spectr3Driver;
        private string _spectr6Driver;
        private bool _firstWordIsCount;
        private PriborCommandCollecton _a485Commands;
        private int _lannolix2DataShift;
        private string _lannolix2InputBytes;
        private bool _addCrcToQuery;
        private int _lannolix2BaudRate;
        private int _lannolix2ByteCount;
        private bool _a485InvertBytes;
        private string _lannolix2Port;
        private int _lannolixTimeOut;
        private bool _checkCrc8;
        private bool _showStayWarning;
        private bool _notShowCmdMessages;
        private string _errorsChannels;
        private bool _autoLoadNumbers;
        private NumberDecoderCollection _numberDecoderCollection;
        private VulkanMode _v3Mode;
        private bool _receiveEmptyData;
        private decimal _priborLength;
        private int _deviceCicle;
        private int _stabTime;
        private string _desciption;
        private string[] _requredFiles;
        private int _dataReceiveInterval;
        private string _ecnConnectParams;
        /// <summary>
        /// Stays null until the first ExtractChannelMacro call builds it; GetMacroErrors treats
        /// null as having no errors.
        /// </summary>
        private MacroCompiler _macroCompiler;

        /// <summary>
        /// Sets defaults for a new configuration: empty collections and strings rather than nulls,
        /// so the string checks and enumerations below work on a fresh instance.
        /// </summary>
        public PriborConfig()
        {
            _chanels = new ChanelInfoCollection();
            _libs = new string[0];
            _autoGainGainNum = 1;
            // Uses the label GetPorogName returns for index 2, so the default is a value the
            // AutoGainPorogNum setter itself would accept.
            _autoGainPorogNum = PriborConfig.GetPorogName(2);
            // decimal(lo, mid, hi, negative, scale) gives 25 scaled by 10^1, which is 2.5. That
            // lies inside the (0, 5] range the AutoGainPorogLevel setter enforces, although this
            // direct field write skips that check.
            _autoGainPorogLevel = new decimal(25, 0, 0, false, 1);
            _autoGainGainLevel = 4m;
            _v3DriverB = "";
            _v3AddDriver = "";
            _vulcanCommandAfterDriverLoad = "";
            _vulcanCommandAfterSetUI = "";
            // Allocated with exactly the lengths the Porogs and Gains setters demand, so
            // FillUserSettings always has full-length source arrays on a fresh object.
            _porogs = new float[PorogLength];
            _gains = new float[GainLength];
            _vulcanCommands = new PriborCommandCollecton();
            _stiParams = new STIParams();
            // 2 lies within 1..GainLength, the range the V3AcGainNumber setter accepts.
            _V3AcGainNumber = 2;
            _v6BuspSi1 = 5;
            _v6BuspSi2 = 5;
            _gektorDriver = "";
            _gektorCommands = new PriborCommandCollecton();
            _gektorStartParam = "";
            _spectr3Driver = "";
            _spectr6Driver = "";
            _a485Commands = new PriborCommandCollecton();
            // Default request text, stored as given; nothing in this class parses it.
            _lannolix2InputBytes = "14,03,00,00,00,gg,gg";
            _lannolix2BaudRate = 511696;
            _lannolix2ByteCount = 3800;
            _lannolix2Port = "";
            _lannolixTimeOut = 250;
            _errorsChannels = "";
            // Empty decoder collection rather than null, so enumerating it on a fresh
            // configuration needs no null check.
            _numberDecoderCollection = new NumberDecoderCollection();
            // Default instrument length of 1; the PriborLength setter applies no range check.
            _priborLength = decimal.One;
            _deviceCicle = 100;
            _stabTime = 30;
            _desciption = "";
            _requredFiles = new string[0];
            _dataReceiveInterval = 20;
            _ecnConnectParams = "";
            // From here on the defaults go through property setters. Each of these setters only
            // assigns, so the result matches a direct field write.
            SlowVoltageDelay = 500;
            this.MacroFunctions = "";
            // Relative path; GetDriverVersions joins it to RegPaths.App with Path.Combine before
            // checking that the file exists.
            VEND_AX_File = "USB20\\52_99\\usb20fw_ax.hex";
            AddCrcToQuery = true;
            // Neither TalrezoU nor TalrezoI range-checks, so these defaults of 220 and 1000 can be
            // replaced by any int.
            TalrezoU = 220;
            TalrezoI = 1000;
        }
        /// <summary>
        /// Hidden from the property grid; a plain store with no validation.
        /// </summary>
        [Browsable(false)]
        public int SpecAcumTimeS
        {
            get { return _specAcumTimeS; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _specAcumTimeS = value;
            }
        }
        /// <summary>
        /// Hidden from the property grid; stores any int as given.
        /// </summary>
        [Browsable(false)]
        public int GKSGain
        {
            get { return _gksGain; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _gksGain = value;
            }
        }
        /// <summary>
        /// Shows the object by its inherited Name in lists and combo boxes that call ToString.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// Caption for the editor window that hosts the property grid.
        /// </summary>
        public override string EditorCaption
        {
            get { return "Корректировка конфигурации прибора"; }
        }
        /// <summary>
        /// Lets the base class create a fresh instance with the constructor defaults without
        /// knowing the concrete type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override XmlSerrializedObject CreateNew()
        {
            return new PriborConfig();
        }
        /// <summary>
        /// Open/save dialog filter: .PRC configuration files first, then the all-files pair that is
        /// inserted at {0}.
        /// </summary>
        [Browsable(false)]
        public override string FileFilter
        {
            get
            {
                return string.Format("Файлы конфигурации приборов (*.PRC)|*.PRC|{0}", "Все файлы (*.*)|*.*");
            }
        }
        /// <summary>
        /// Open and save dialogs start in the configuration folder from RegPaths.CfgPath.
        /// </summary>
        public override string DefaultDir
        {
            get { return RegPaths.CfgPath; }
        }
        /// <summary>
        /// Typed wrapper over the inherited Clone; the explicit cast throws InvalidCastException if
        /// that call returns another type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PriborConfig GetClone()
        {
            return (PriborConfig)this.Clone();
        }
        /// <summary>
        /// Ignores the current instance and returns a newly loaded object from FromFile; this
        /// instance is not filled from the file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PriborConfig Open(string fileName)
        {
            return PriborConfig.FromFile(fileName);
        }
        /// <summary>
        /// Static loader through the generic base FromFile, typed to PriborConfig.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PriborConfig FromFile(string fileName)
        {
            return XmlSerrializedObject.FromFile<PriborConfig>(fileName);
        }
        /// <summary>
        /// Frame-splitting settings; none of the three setters validates its value, so zero or
        /// negative values are stored as given.
        /// </summary>
        [GlobalizedCategory("Data")]
        [GDisplayName("Разбиение кадра: количество частей")]
        public int FramePartsCount
        {
            get { return _framePartsCount; }
            set
            {
                _framePartsCount = value;
            }
        }
        [GlobalizedCategory("Data")]
        [GDisplayName("Разбиение кадра: размер кадра")]
        public int FramePartSize
        {
            get { return _framePartSize; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _framePartSize = value;
            }
        }
        [GlobalizedCategory("Data")]
        [GDisplayName("Разбиение кадра: смещение начала")]
        public int FramePartShift
        {
            get { return _framePartShift; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _framePartShift = value;
            }
        }
        /// <summary>
        /// Counts the current Chanels collection; it throws NullReferenceException if Chanels was
        /// set to null.
        /// </summary>
        [Browsable(false)]
        public int ChannelsCount
        {
            get { return Chanels.Count; }
        }
        /// <summary>
        /// Indexes the collection directly with no bounds check; the collection's indexer decides
        /// what an invalid num does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ChanelInfo GetChannel(int num)
        {
            return Chanels[num];
        }
        /// <summary>
        /// Every channel-based method here enumerates this collection: tau lookups, the listing and
        /// the macro build. After an XML load, XmlLoadComplited lower-cases the channel names.
        /// </summary>
        [TxtFormatter]
        [GlobalizedCategory("Data")]
        [Description("Определяет какие каналы данных будут выделены из кадров данных идущих от прибора")]
        public ChanelInfoCollection Chanels
        {
            get { return _chanels; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _chanels = value;
            }
        }
        /// <summary>
        /// Handed to MacroCompiler only when the compiler is first built in ExtractChannelMacro; a
        /// later change is not picked up by the cached compiler of this instance.
        /// </summary>
        [GDisplayName("Функции для макросов")]
        [LargeStringEditor]
        [GlobalizedCategory("Data")]
        [Description("Код на C# с пользовательскими функциями, которые будут доступны в макросах для всех каналов. Также может содержать переменные, глобальные для канала.")]
        public string MacroFunctions
        {
            get { return _macroFunctions; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _macroFunctions = value;
            }
        }
        /// <summary>
        /// Stores the array reference as given; the string-array converter only affects how it is
        /// edited.
        /// </summary>
        [GlobalizedCategory("Data")]
        [Description("Определяет список дополнительных библиотек для расчёта, записи и отображения")]
        [TypeConverter(typeof(StringArrayConverter))]
        public string[] Libs
        {
            get { return _libs; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _libs = value;
            }
        }
        /// <summary>
        /// True for the 200, 300 and 400 Hz AC modes, and for 50 Hz only when IsKairosAs50HzPower
        /// also holds; every other mode gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [Browsable(false)]
        public bool IsActorPower()
        {
            return IsKairosAs50HzPower() || PowerMode == ToolPowerMode.AC_200HZ || PowerMode == ToolPowerMode.AC_300HZ || PowerMode == ToolPowerMode.AC_400HZ;
        }
        /// <summary>
        /// Returns 50 for the Kairos 50 Hz case and the matching rate for 200 or 300 Hz. Any other
        /// mode falls through default to 400. For example, AC_50HZ without the Kairos conditions
        /// returns 400 even though IsActorPower is false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetActorFreq()
        {
            if(IsKairosAs50HzPower()) return 50;

            switch (PowerMode)
            {
                case ToolPowerMode.AC_200HZ:
                    return 200;
                case ToolPowerMode.AC_300HZ:
                    return 300;
                default:
                case ToolPowerMode.AC_400HZ:
                    return 400;
            }
        }
        /// <summary>
        /// Needs all three: PowerMode is AC_50HZ, the global V3ExtPowerMode is Kairos, and the
        /// global registrator is Vulcan3 or Vulcan3Train. Because the last two come from
        /// Reg3Config.Instance, the result can change when that shared config changes, even if this
        /// object does not.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsKairosAs50HzPower()
        {
            return PowerMode == ToolPowerMode.AC_50HZ && Reg3Config.Instance.V3ExtPowerMode == V3ExtPowerMode.Kairos && (Reg3Config.Instance.RegType == RegistratorType.Vulcan3 || Reg3Config.Instance.RegType == RegistratorType.Vulcan3Train);
        }
        /// <summary>
        /// Copies into the arrays already held by s rather than replacing them. CopyTo throws if
        /// s.Porogs holds fewer than 6 elements or s.Gains fewer than 3, and a null s throws before
        /// anything is copied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FillUserSettings(UserDeviceSettings s)
        {
            this.Porogs.CopyTo(s.Porogs, 0);
            this.Gains.CopyTo(s.Gains, 0);
            s.VulkanI = this.VulkanI;
            s.VulkanU = this.VulkanU;
        }
        /// <summary>
        /// Enables the automatic gain setup for the Vulcan tool; stored with no dependency check
        /// against the other auto-gain values.
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("Vulcan. Auto gain tune", "Вулкан. Автонастройка")]
        [GDisplayName("Автонастройка Доступна")]
        public bool AutoGainEnabled
        {
            get { return _autoGainEnabled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _autoGainEnabled = value;
            }
        }
        /// <summary>
        /// Only 1..3 is accepted and anything else is silently ignored; setting 4 leaves the
        /// previous value. The bound is the literal 3, not GainLength.
        /// </summary>
        [GDisplayName("Номер усиления")]
        [GlobalizedCategory("Vulcan. Auto gain tune", "Вулкан. Автонастройка")]
        public int AutoGainGainNum
        {
            get { return _autoGainGainNum; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value > 0 && value <= 3)
                {
                    _autoGainGainNum = value;
                }
            }

        }
        /// <summary>
        /// Accepts only a string whose trimmed form equals one of the six labels from GetPorogName.
        /// The untrimmed input is what gets stored: " e1 Сл. Нав" passes the check and is kept with
        /// its spaces. An empty or unknown label is ignored, and null throws in GetPorogNum.
        /// </summary>
        [GDisplayName("Номер порога")]
        [GlobalizedCategory("Vulcan. Auto gain tune", "Вулкан. Автонастройка")]
        public string AutoGainPorogNum
        {
            get { return _autoGainPorogNum; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (PriborConfig.GetPorogNum(value) != 0)
                {
                    _autoGainPorogNum = value;
                }
            }
        }
        /// <summary>
        /// Maps 1..6 to fixed threshold labels. Any other n reaches the default break and returns
        /// "", which GetPorogNum never matches because it compares only against indexes 1..6.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPorogName(int n)
        {
            switch (n)
            {
                default:
                    break;
                case 1:
                    return "И1 Сл. Нав";
                case 2:
                    return "e1 Сл. Нав";
                case 3:
                    return "И2 Сл. Нав";
                case 4:
                    return "e2 Сл. Нав";
                case 5:
                    return "И1 Лин. Яс";
                case 6:
                    return "И2 Лин. Яс";
            }
            return "";
        }
        /// <summary>
        /// Reverse of GetPorogName: a linear scan over 1..6 that returns the first index whose
        /// label equals the trimmed name, or 0 when none does. Only the argument is trimmed, and a
        /// null name throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetPorogNum(string name)
        {
            for (int i = 1; i <= 6; i++)
            {
                if (name.Trim() == PriborConfig.GetPorogName(i))
                {
                    return i;
                }
            }
            return 0;
        }
        /// <summary>
        /// The range is (0, 5] and values outside it are silently ignored: 0 and 5.1 are dropped,
        /// while 0.1 and 5 are stored.
        /// </summary>
        [TypeConverter(typeof(NormDecimalConverter))]
        [GlobalizedCategory("Vulcan. Auto gain tune", "Вулкан. Автонастройка")]
        [GDisplayName("Уровень порога, В")]
        public decimal AutoGainPorogLevel
        {
            get { return _autoGainPorogLevel; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value > decimal.Zero && value <= new decimal(5))
                {
                    _autoGainPorogLevel = value;
                }
            }
        }
        /// <summary>
        /// Same (0, 5] rule as AutoGainPorogLevel; rejected values leave the field unchanged.
        /// </summary>
        [TypeConverter(typeof(NormDecimalConverter))]
        [GlobalizedCategory("Vulcan. Auto gain tune", "Вулкан. Автонастройка")]
        [GDisplayName("Уровень усиления, В")]
        public decimal AutoGainGainLevel
        {
            get { return _autoGainGainLevel; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value > decimal.Zero && value <= new decimal(5))
                {
                    _autoGainGainLevel = value;
                }
            }
        }
        /// <summary>
        /// File name of a .bit driver under Drv. GetDriverVersions looks it up in both DrvPath and
        /// Drv4Path and also derives the default Vulcan-6 bin name from it.
        /// </summary>
        [FileSearсh(Path = "Drv\\", Ext = ".bit", ShowExt = true)]
        [GlobalizedCategory("Vulkan")]
        [PropertyOrder(2)]
        public string V3DriverB
        {
            get { return _v3DriverB; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _v3DriverB = value;
            }
        }
        /// <summary>
        /// Extra driver file chosen from Drv with a .bin extension; stored as given.
        /// </summary>
        [GlobalizedCategory("Vulkan")]
        [PropertyOrder(3)]
        [FileSearсh(Path = "Drv\\", Ext = ".bin", ShowExt = true)]
        [GDisplayName("Дополнительный драйвер")]
        public string V3AddDriver
        {
            get { return _v3AddDriver; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _v3AddDriver = value;
            }
        }
        /// <summary>
        /// Command text stored as given; it shares PropertyOrder 4 with VulcanCommandAfterSetUI.
        /// </summary>
        [PropertyOrder(4)]
        [GlobalizedCategory("Vulkan")]
        [GDisplayName("Команда после загрузки драйвера")]
        public string VulcanCommandAfterDriverLoad
        {
            get { return _vulcanCommandAfterDriverLoad; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _vulcanCommandAfterDriverLoad = value;
            }
        }
        /// <summary>
        /// Command text stored as given; it shares PropertyOrder 4 with
        /// VulcanCommandAfterDriverLoad.
        /// </summary>
        [GDisplayName("Команда после установки питания")]
        [GlobalizedCategory("Vulkan")]
        [PropertyOrder(4)]
        public string VulcanCommandAfterSetUI
        {
            get { return _vulcanCommandAfterSetUI; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _vulcanCommandAfterSetUI = value;
            }
        }
        /// <summary>
        /// Values outside 0..300 are silently ignored, matching the Limiter bounds declared for the
        /// grid.
        /// </summary>
        [PropertyOrder(10)]
        [GlobalizedCategory("Vulkan")]
        [TypeConverter(typeof(LimitedInt32Converter))]
        [Limiter(Min = 0.0, Max = 300.0)]
        public int VulkanU
        {
            get { return _VulkanU; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value < 0 || value > 300)
                    return;
                _VulkanU = value;
            }
        }
        /// <summary>
        /// The setter stores any value, including null and numbers outside the Limiter range; the
        /// 0..300 bounds are not applied here.
        /// </summary>
        [PropertyOrder(11)]
        [GlobalizedCategory("Vulkan")]
        [GDisplayName("Максимально допустимое напряжение, В")]
        [Limiter(Min = 0.0, Max = 300.0)]
        public int? MaxVulkanU
        {
            get { return _maxVulkanU; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _maxVulkanU = value; }
        }
        /// <summary>
        /// Values outside 0..1000 are silently ignored; no Limiter attribute is declared for this
        /// property.
        /// </summary>
        [PropertyOrder(20)]
        [GlobalizedCategory("Vulkan")]
        [TypeConverter(typeof(LimitedInt32Converter))]
        public int VulkanI
        {
            get { return _VulkanI; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value < 0 || value > 1000)
                    return;
                this._VulkanI = value;
            }
        }
        /// <summary>
        /// Relay setting as a plain int; the type converter governs how it is edited, and the
        /// setter stores any value.
        /// </summary>
        [TypeConverter(typeof(ReleTypeConverter))]
        [GlobalizedCategory("Vulkan")]
        [PropertyOrder(30)]
        public int Rele
        {
            get { return _rele; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _rele = value;
            }
        }
        /// <summary>
        /// Nullable relay value for Vulcan-6, stored as given.
        /// </summary>
        [TypeConverter(typeof(V6ReleTypeConverter))]
        [GlobalizedCategory("Vulkan")]
        [PropertyOrder(31)]
        [GDisplayName("Реле Вулкан-6")]

        public long? V6Rele
        {
            get { return _v6Rele; }
            set { _v6Rele = value; }
        }
        /// <summary>
        /// Nullable relay value for Vulcan-7, stored as given.
        /// </summary>
        [TypeConverter(typeof(ReleV7TypeConverter))]
        [GlobalizedCategory("Vulkan")]
        [PropertyOrder(32)]
        [GDisplayName("Реле Вулкан-7")]
        public int? V7_Rele
        {
            get { return _v7Rele; }
            set { _v7Rele = value; }
        }
        /// <summary>
        /// Start parameter kept as a 16-bit value; stored as given.
        /// </summary>
        [GlobalizedCategory("Vulkan")]
        [PropertyOrder(40)]
        [GDisplayName("Начальный параметр")]
        public short V3StartParam
        {
            get { return _v3StartParam; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _v3StartParam = value;
            }
        }
        /// <summary>
        /// These lengths are enforced by the Porogs and Gains setters and used by the constructor.
        /// AutoGainGainNum checks the literal 3 and GetPorogNum loops to the literal 6 on their
        /// own, so changing a constant does not change those.
        /// </summary>
        public const int PorogLength = 6;
        public const int GainLength = 3;
        /// <summary>
        /// Throws ArgumentException unless the array holds exactly 6 elements, and a null value
        /// throws NullReferenceException at value.Length. The caller's array reference is stored,
        /// so later edits to that array show through.
        /// </summary>
        [TypeConverter(typeof(PorogsGainsArrayConvertor))]
        [GlobalizedCategory("Vulkan")]
        [PropertyOrder(60)]
        public float[] Porogs
        {
            get { return _porogs; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value.Length != PorogLength)
                {
                    throw new ArgumentException("Must be " + PorogLength.ToString());
                }
                _porogs = value;
            }
        }
        /// <summary>
        /// Same rule as Porogs with a length of 3: a wrong length throws ArgumentException, and the
        /// caller's array is kept by reference.
        /// </summary>
        [GlobalizedCategory("Vulkan")]
        [PropertyOrder(70)]
        [TypeConverter(typeof(PorogsGainsArrayConvertor))]
        public float[] Gains
        {
            get { return _gains; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value.Length != GainLength)
                {
                    throw new ArgumentException("Must be " + GainLength.ToString());
                }
                _gains = value;
            }
        }
        /// <summary>
        /// Command list for the Vulcan tool; the setter accepts null, which any code that
        /// enumerates it would then meet.
        /// </summary>
        [PropertyOrder(80)]
        [GlobalizedCategory("Vulkan")]
        public PriborCommandCollecton VulcanCommands
        {
            get { return _vulcanCommands; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _vulcanCommands = value;
            }
        }
        /// <summary>
        /// Hidden from the grid; the constructor supplies a default instance, but the setter
        /// accepts any value.
        /// </summary>
        [Browsable(false)]
        public STIParams STIParams
        {
            get { return _stiParams; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _stiParams = value;
            }
        }
        /// <summary>
        /// Flag for updating the USB firmware; its file is VEND_AX_File.
        /// </summary>
        [PropertyOrder(100)]
        [GDisplayName("Обновлять прошивку USB")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("Vulkan")]
        public bool LoadVEND_AX
        {
            get { return _loadVendAx; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _loadVendAx = value;
            }
        }
        /// <summary>
        /// Firmware .HEX path, relative to the application folder when checked by
        /// GetDriverVersions.
        /// </summary>
        [PropertyOrder(101)]
        [GlobalizedCategory("Vulkan")]
        [FileSearсh(Ext = ".HEX", ShowExt = true)]
        [GDisplayName("Файл прошивки USB")]
        public string VEND_AX_File
        {
            get { return _vendAxFile; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _vendAxFile = value;
            }
        }
        /// <summary>
        /// Start-up flag for the additional driver; no check ties it to V3AddDriver.
        /// </summary>
        [GDisplayName("Загружать доп. драйвер при старте")]
        [GlobalizedCategory("Vulkan")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool LoadAddDriver
        {
            get { return _loadAddDriver; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _loadAddDriver = value;
            }
        }
        /// <summary>
        /// Ordering flag for the additional driver; stored independently of LoadAddDriver.
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("Vulkan")]
        [GDisplayName("Загружать доп. драйвер после основного")]
        public bool LoadAddDriverAfterMain
        {
            get { return _loadAddDriverAfterMain; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _loadAddDriverAfterMain = value;
            }
        }
        /// <summary>
        /// Accepts 1..GainLength (1..3) and silently ignores anything else.
        /// </summary>
        [GDisplayName("Номер усиления для акустики")]
        [GlobalizedCategory("Vulkan")]
        public int V3AcGainNumber
        {
            get { return _V3AcGainNumber; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value >= 1 && value <= GainLength)
                {
                    _V3AcGainNumber = value;
                }
            }
        }
        /// <summary>
        /// Delay in milliseconds per its display name; stored with no range check.
        /// </summary>
        [GDisplayName("Задержка при плавном изменении питания, мс")]
        [PropertyOrder(2)]
        [GlobalizedCategory("Vulkan")]
        public int SlowVoltageDelay
        {
            get { return _slowVoltageDelay; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _slowVoltageDelay = value;
            }
        }
        /// <summary>
        /// When this is neither null nor blank, GetDriverVersions reports this name from Drv6Path
        /// instead of the bin name derived from V3DriverB.
        /// </summary>
        [GDisplayName("Файл BIT")]
        [GlobalizedCategory("Vulan-6", "Вулкан-6")]
        [FileSearсh(Path = "DRV6\\", Ext = ".bit6", ShowExt = true)]
        public string V6BitFile
        {
            get { return _v6BitFile; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _v6BitFile = value;
            }
        }
        /// <summary>
        /// Hidden from the grid; stored as given.
        /// </summary>
        [Browsable(false)]
        [GlobalizedCategory("Vulan-6", "Вулкан-6")]
        [FileSearсh(Path = "DRV6\\", Ext = ".bin6", ShowExt = true)]
        [GDisplayName("Файл BIN")]
        public string V6PrgBinFile
        {
            get { return _v6PrgBinFile; }
            set
            {
                _v6PrgBinFile = value;
            }
        }
        /// <summary>
        /// BUSP on/off for Vulcan-6; stored independently of BUSPMode and the SI values.
        /// </summary>
        [PropertyOrder(1)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("БУСП включен")]
        [GlobalizedCategory("Vulan-6", "Вулкан-6")]
        public bool V6BUSPEnabled
        {
            get { return _v6BuspEnabled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _v6BuspEnabled = value;
            }
        }
        /// <summary>
        /// BUSP mode enum; stored as given.
        /// </summary>
        [PropertyOrder(2)]
        [GDisplayName("Режим БУСП")]
        [GlobalizedCategory("Vulan-6", "Вулкан-6")]
        public BUSPMode BUSPMode
        {
            get { return _buspMode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _buspMode = value;
            }
        }

        /// <summary>
        /// A Limiter of 0..900 is declared for the grid, but the setter stores any int.
        /// </summary>
        [TypeConverter(typeof(LimitedInt32Converter))]
        [Limiter(Min=0,Max = 900)]
        [PropertyOrder(3)]
        [GDisplayName("SI1")]
        [GlobalizedCategory("Vulan-6", "Вулкан-6")]
        public int V6BUSP_SI1
        {
            get { return _v6BuspSi1; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _v6BuspSi1 = value;
            }
        }
        /// <summary>
        /// A Limiter of 0..900 is declared for the grid, but the setter stores any int.
        /// </summary>
        [GDisplayName("SI2")]
        [TypeConverter(typeof(Brideno.LimitedInt32Converter))]
        [Limiter(Min = 0, Max = 900)]
        [PropertyOrder(4)]
        [GlobalizedCategory("Vulan-6", "Вулкан-6")]
        
        public int V6BUSP_SI2
        {
            get { return _v6BuspSi2; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _v6BuspSi2 = value;
            }
        }
        /// <summary>
        /// Vulcan-8 .bit8 file under DRV8; not included in the GetDriverVersions report.
        /// </summary>
        [GDisplayName("Файл BIT")]
        [GlobalizedCategory("Vulan-8", "Вулкан-8")]
        [FileSearсh(Path="DRV8\\", Ext =".bit8", ShowExt =true)]
        public string V8BitFile
        {
            get { return _v8BitFile; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _v8BitFile = value;
            }
        }
        /// <summary>
        /// A Limiter of 0..10 is declared for the grid, but the setter stores any double, including
        /// NaN.
        /// </summary>
        [GlobalizedCategory("Vulan-7", "Вулкан-7")]
        [PropertyOrder(40)]
        [TypeConverter(typeof(Brideno.LimitedDoubleConverter))]
        [Limiter(Min = 0.0, Max = 10.0)]
        [GDisplayName("Усиление")]
        public double V7Gain
        {
            get { return _v7Gain; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _v7Gain = value;
            }
        }
        /// <summary>
        /// Drives IsActorPower, GetActorFreq and IsKairosAs50HzPower.
        /// </summary>
        [GDisplayName("Тип питания прибора")]
        [GlobalizedCategory("Power", "Питание прибора")]
        [TypeConverter(typeof(Brideno.EnumTypeConverter))]
        public ToolPowerMode PowerMode
        {
            get { return _powerMode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _powerMode = value;
            }
        }
        /// <summary>
        /// Voltage for 50 Hz power per its display name; default 220, no range check.
        /// </summary>
        [GlobalizedCategory("Power", "Питание прибора")]
        [GDisplayName("Напряжение 50 Гц")]
        public int TalrezoU
        {
            get { return _talrezoU; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _talrezoU = value;
            }
        }
        /// <summary>
        /// Current limit for 50 Hz power per its display name; default 1000, no range check.
        /// </summary>
        [GlobalizedCategory("Power", "Питание прибора")]
        [GDisplayName("Ограничение тока 50 Гц")]
        public int TalrezoI
        {
            get { return _talrezoI; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _talrezoI = value;
            }
        }
        /// <summary>
        /// Gektor driver file under Drv; GetDriverVersions looks it up in DrvPath when it is not
        /// null.
        /// </summary>
        [PropertyOrder(10)]
        [GlobalizedCategory("Gektor")]
        [FileSearсh(Path = "Drv\\", Ext = ".drv", ShowExt = true)]
        public string GektorDriver
        {
            get { return _gektorDriver; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _gektorDriver = value;
            }
        }
        /// <summary>
        /// Gektor command list; the constructor supplies an empty one.
        /// </summary>
        [GlobalizedCategory("Gektor")]
        [PropertyOrder(20)]
        public PriborCommandCollecton GektorCommands
        {
            get { return _gektorCommands; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _gektorCommands = value;
            }
        }
        /// <summary>
        /// Start parameter text, empty by default.
        /// </summary>
        [PropertyOrder(30)]
        [GlobalizedCategory("Gektor")]
        public string GektorStartParam
        {
            get { return _gektorStartParam; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _gektorStartParam = value;
            }
        }
        /// <summary>
        /// Spectr-3 driver file; both Spectr drivers share the Drv folder and the .gva extension.
        /// </summary>
        [GlobalizedCategory("Spectr", "Спектр")]
        [FileSearсh(Path = "Drv\\", Ext = ".gva", ShowExt = true)]
        public string Spectr3Driver
        {
            get { return _spectr3Driver; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _spectr3Driver = value;
            }
        }
        /// <summary>
        /// Spectr-6 driver file, empty by default.
        /// </summary>
        [FileSearсh(Path = "Drv\\", Ext = ".gva", ShowExt = true)]
        [GlobalizedCategory("Spectr", "Спектр")]
        public string Spectr6Driver
        {
            get { return _spectr6Driver; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _spectr6Driver = value;
            }
        }
        /// <summary>
        /// Flag for the A485 link, stored as given.
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("В начале посылки передается количество байт")]
        public bool FirstWordIsCount
        {
            get { return _firstWordIsCount; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _firstWordIsCount = value;
            }
        }
        /// <summary>
        /// A485 command list, empty by default.
        /// </summary>
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("Команды")]
        public PriborCommandCollecton A485Commands
        {
            get { return _a485Commands; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _a485Commands = value;
            }
        }
        /// <summary>
        /// Offset stored as given, with no bounds check against Lannolix2ByteCount.
        /// </summary>
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("Смещение данных")]
        public int Lannolix2DataShift
        {
            get { return _lannolix2DataShift; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _lannolix2DataShift = value;
            }
        }
        /// <summary>
        /// Request text stored verbatim; nothing here parses or validates its format.
        /// </summary>
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("Запрос (без CRC)")]
        public string Lannolix2InputBytes
        {
            get { return _lannolix2InputBytes; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _lannolix2InputBytes = value;
            }
        }
        /// <summary>
        /// Defaults to true in the constructor; stored as given.
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("Добавлять CRC в запрос")]
        public bool AddCrcToQuery
        {
            get { return _addCrcToQuery; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _addCrcToQuery = value;
            }
        }
        /// <summary>
        /// Baud rate stored as given with no check against standard rates.
        /// </summary>
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("Скорость порта")]
        public int Lannolix2BaudRate
        {
            get { return _lannolix2BaudRate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _lannolix2BaudRate = value;
            }
        }
        /// <summary>
        /// Expected reply length per its display name; default 3800, no validation.
        /// </summary>
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("Число байт на приём (включая CRC)")]
        public int Lannolix2ByteCount
        {
            get { return _lannolix2ByteCount; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _lannolix2ByteCount = value;
            }
        }
        /// <summary>
        /// Byte-order flag, stored as given.
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("Обратный порядок байт в словах")]
        public bool A485InvertBytes
        {
            get { return _a485InvertBytes; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _a485InvertBytes = value;
            }
        }
        /// <summary>
        /// Port name picked through the COM port editor; an empty string by default.
        /// </summary>
        [Brideno.Standard.Attributes.ComPortEditor]
        [GlobalizedCategory("A485", "A485")]
        [GDisplayName("Порт")]
        public string Lannolix2Port
        {
            get { return _lannolix2Port; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _lannolix2Port = value;
            }
        }
        /// <summary>
        /// Timeout value, 250 by default; no unit or range is enforced here.
        /// </summary>
        [GDisplayName("Таймаут")]
        [GlobalizedCategory("A485", "A485")]
        public int LannolixTimeOut
        {
            get { return _lannolixTimeOut; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _lannolixTimeOut = value;
            }
        }
        /// <summary>
        /// CRC8 check flag, off by default.
        /// </summary>
        [GDisplayName("Выполнять проверку CRC8")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("A485", "A485")]
        public bool CheckCRC8
        {
            get { return _checkCrc8; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _checkCrc8 = value;
            }
        }
        /// <summary>
        /// Display option, off by default.
        /// </summary>
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GlobalizedCategory("Common")]
        [GDisplayName("Показывать контроль времени стоянки")]
        public bool ShowStayWarning
        {
            get { return _showStayWarning; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _showStayWarning = value;
            }
        }
        /// <summary>
        /// Display option, off by default.
        /// </summary>
        [GlobalizedCategory("Common")]
        [GDisplayName("Не показывать сообщения команд")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool NotShowCmdMEssages
        {
            get { return _notShowCmdMessages; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _notShowCmdMessages = value;
            }
        }
        /// <summary>
        /// Parsed by GetErrorChannels as "name=source" entries separated by ';'. A source is a
        /// 1-based index into RegData.DataB or a channel name.
        /// </summary>
        [GDisplayName("Каналы ошибок")]
        [TxtFormatter]
        [GlobalizedCategory("Common")]
        public string ErrorsChannels
        {
            get { return _errorsChannels; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _errorsChannels = value;
            }
        }
        /// <summary>
        /// Flag for fetching numbers automatically; the decoders are in NumberDecoderCollection.
        /// </summary>
        [PropertyOrder(50)]
        [GlobalizedCategory("Common")]
        [GDisplayName("Автоматически получать номера")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool AutoLoadNumbers
        {
            get { return _autoLoadNumbers; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _autoLoadNumbers = value;
            }
        }
        /// <summary>
        /// Decoder collection, empty by default; the setter accepts null.
        /// </summary>
        [GDisplayName("Параметры получения номеров")]
        [PropertyOrder(60)]
        [TxtFormatter]
        [GlobalizedCategory("Common")]
        public NumberDecoderCollection NumberDecoderCollection
        {
            get { return _numberDecoderCollection; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _numberDecoderCollection = value;
            }
        }
        /// <summary>
        /// Mode enum shown through the enum converter; stored as given.
        /// </summary>
        [PropertyOrder(5)]
        [TxtFormatter]
        [GlobalizedCategory("Common")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public VulkanMode V3Mode
        {
            get { return _v3Mode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _v3Mode = value;
            }
        }
        /// <summary>
        /// Flag stored as given.
        /// </summary>
        [GlobalizedCategory("Common")]
        [GDisplayName("Передавать данные, если не отвечает")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool ReceiveEmptyData
        {
            get { return _receiveEmptyData; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _receiveEmptyData = value;
            }
        }
        /// <summary>
        /// Instrument length as a decimal, default 1, with no range check.
        /// </summary>
        [TypeConverter(typeof(NormDecimalConverter))]
        [GlobalizedCategory("Common")]
        public decimal PriborLength
        {
            get { return _priborLength; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _priborLength = value;
            }
        }
        /// <summary>
        /// Fallback cycle for GetChannelTauCicle and GetChannelTauCount when a channel has no Cicle
        /// of its own. It also gates the tau division in GetChannelTauCount: at 0 or below, every
        /// tau count is 0.
        /// </summary>
        [TxtFormatter]
        [GlobalizedCategory("Common")]
        [Description("Цикл обновления данных от прибора в милисекундах. Используется при расчёте каналов с обработкой по Tau")]
        public int DeviceCicle
        {
            get { return _deviceCicle; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _deviceCicle = value;
            }
        }
        /// <summary>
        /// Default 30; stored with no range check.
        /// </summary>
        [GlobalizedCategory("Common")]
        [TxtFormatter]
        [Description("Используется для вычисления каналов с обработкой на стоянке")]
        public int StabTime
        {
            get { return _stabTime; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _stabTime = value;
            }
        }
        /// <summary>
        /// RTF description text, empty by default.
        /// </summary>
        [TypeConverter(typeof(LargeStringTypeConverter))]
        [RtfEditor]
        [GlobalizedCategory("Common")]
        public string Desciption
        {
            get { return _desciption; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _desciption = value;
            }
        }
        /// <summary>
        /// Array reference stored as given, empty by default.
        /// </summary>
        [GlobalizedCategory("Common")]
        [GDisplayName("Необходимые файлы")]
        public string[] RequredFiles
        {
            get { return _requredFiles; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _requredFiles = value;
            }
        }
        /// <summary>
        /// Default 20; stored with no range check.
        /// </summary>
        [GlobalizedCategory("Common")]
        [GDisplayName("Интервал опроса регистратора")]
        public int DataReceiveInterval
        {
            get { return _dataReceiveInterval; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _dataReceiveInterval = value;
            }
        }
        /// <summary>
        /// Connection parameter text for ECN loading, empty by default.
        /// </summary>
        [GlobalizedCategory("ECN", "ЭЦН")]
        [GDisplayName("Параметры загрузки ЭЦН")]
        public string ECNConnectParams
        {
            get { return _ecnConnectParams; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _ecnConnectParams = value;
            }
        }
        /// <summary>
        /// Builds a report of driver files that exist, one "name=date time" line each, with dates
        /// in the current culture's short formats. Files that do not exist are skipped, so with
        /// none found the result is "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDriverVersions()
        {
            string s = "";
            if (V3DriverB != null)
            {
                // Joined by plain string concatenation, unlike VEND_AX_File below, which goes
                // through Path.Combine.
                string driverPath = RegPaths.DrvPath + V3DriverB;
                if (File.Exists(driverPath))
                {
                    var lastWriteTime = new FileInfo(driverPath).LastWriteTime;
                    s = s + V3DriverB + "=" + lastWriteTime.ToShortDateString() + " " + lastWriteTime.ToShortTimeString() + "\r\n";
                }
                // Checks the same V3DriverB name a second time in Drv4Path and labels it as the
                // additional driver; V3AddDriver itself is not consulted.
                driverPath = RegPaths.Drv4Path + V3DriverB;
                if (File.Exists(driverPath))
                {
                    var lastWriteTime2 = new FileInfo(driverPath).LastWriteTime;
                    s = s + "Доп. драйвер" + " " + V3DriverB +
                        "=" + lastWriteTime2.ToShortDateString() + " " + lastWriteTime2.ToShortTimeString() + "\r\n";
                }
            }
            if (GektorDriver != null)
            {
                string text = RegPaths.DrvPath + GektorDriver;
                if (File.Exists(text))
                {
                    DateTime lastWriteTime = new FileInfo(text).LastWriteTime;
                    s = s + GektorDriver + "=" + lastWriteTime.ToShortDateString() + " " + lastWriteTime.ToShortTimeString() + "\r\n";
                }
            }
            if (VEND_AX_File != null)
            {
                string text = Path.Combine(RegPaths.App, VEND_AX_File);
                if (File.Exists(text))
                {
                    var lastWriteTime3 = new FileInfo(text).LastWriteTime;
                    s = s + VEND_AX_File + "=" + lastWriteTime3.ToShortDateString() + " " +
                        lastWriteTime3.ToShortTimeString() + "\r\n";
                }
            }
            // Derived name example: V3DriverB "abc.bit" gives "abc_BIN_.bin". A null V3DriverB
            // makes GetFileNameWithoutExtension return null, leaving "_BIN_.bin".
            string binName = Path.GetFileNameWithoutExtension(this.V3DriverB) + "_BIN_.bin";
            // A non-blank V6BitFile replaces the derived name; a whitespace-only name counts as
            // blank.
            if (V6BitFile != null && V6BitFile.Trim().Length != 0)
            {
                binName = V6BitFile;
            }
            string s_values = RegPaths.Drv6Path + binName;
            if (File.Exists(s_values))
            {
                var lastWriteTime5 = new FileInfo(s_values).LastWriteTime;
                // Unlike the earlier entries, this last line gets no trailing CRLF.
                s = s + binName +
                    "=" + lastWriteTime5.ToShortDateString() +
                    " " + lastWriteTime5.ToShortTimeString();
            }
            return s;
        }
        /// <summary>
        /// Resolves only numeric DataB sources, because no channel dictionary is passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetErrorChannels(RegData rd)
        {
            return GetErrorChannels(rd, null);
        }
        /// <summary>
        /// Maps error names to text values: each ';'-separated entry of ErrorsChannels must split
        /// on '=' into exactly two parts. Empty entries and ones like "a=b=c" are skipped. A null
        /// ErrorsChannels throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, string> GetErrorChannels(RegData rd, Dictionary<string, double> chanels)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            string[] array = this.ErrorsChannels.Split(new char[]
            {
				';'
            });
            for (int i = 0; i < array.Length; i++)
            {
                string entry = array[i];
                int i_value = 0;
                string[] nameAndSource = entry.Split(new char[]
                {
					'='
                });
                if (nameAndSource.Length == 2)
                {
                    string source = nameAndSource[1].Trim();
                    // A positive integer n resolves to DataB[n-1], so "Err=3" reads DataB[2]. The
                    // Length > n-1 test keeps n within the array. "0" or a too-large index fails
                    // this test and falls through to the channel lookup, using the text as a key.
                    if (int.TryParse(source, out i_value) && rd.DataB.Length > i_value - 1 && i_value > 0)
                    {
                        // Names are trimmed before Add, so two entries whose names differ only by
                        // spaces collide, and Add throws ArgumentException on a duplicate.
                        dictionary.Add(nameAndSource[0].Trim(), rd.DataB[i_value - 1].ToString());
                    }
                    else if (chanels != null && chanels.ContainsKey(source) && !double.IsNaN(chanels[source]))
                    {
                        // Channel sources match the trimmed text exactly as a dictionary key, and
                        // NaN values are left out of the result.
                        dictionary.Add(nameAndSource[0].Trim(), chanels[source].ToString());
                    }
                }
            }
            return dictionary;
        }
        /// <summary>
        /// One CRLF-terminated line per channel: name, source and processing-type name, separated
        /// by tabs. The source shows as "Macro" when the channel takes its value from a macro, and
        /// an empty collection returns "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetChanelsListString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (ChanelInfo current in this.Chanels)
            {
                string source = current.NeedExtractMacro ? "Macro" : current.ChanelSource;
                stringBuilder.Append(current.ChanelName + "\t" + source + "\t" + EnumTypeConverter.GetEnumName(current.ProcessingType));
                stringBuilder.Append("\r\n");
            }
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Returns the Cicle of the first channel whose name matches exactly, or DeviceCicle when
        /// that Cicle is null. An unknown name also returns DeviceCicle, whereas GetChannelTauCount
        /// throws. Loaded names are lower-cased, so a mixed-case argument finds no loaded channel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetChannelTauCicle(string name)
        {
            foreach (ChanelInfo chanelInfo in this.Chanels)
            {
                if (chanelInfo.ChanelName == name)
                {
                    int? cicle = chanelInfo.Cicle;
                    if (cicle.HasValue)
                    {
                        int? cicle2 = chanelInfo.Cicle;
                        return cicle2.Value;
                    }
                    return this.DeviceCicle;
                }
            }
            return this.DeviceCicle;
        }
        /// <summary>
        /// Number of cycles that fit in a channel's Tau, using integer division with a minimum of
        /// 1. Example: Tau 1000 with no channel Cicle and DeviceCicle 100 gives 10. Tau 50 over a
        /// cycle of 100 gives 0, raised to 1. A null Tau gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetChannelTauCount(string name)
        {
            foreach (ChanelInfo chanelInfo in this.Chanels)
            {
                if (chanelInfo.ChanelName == name)
                {
                    int? tau = chanelInfo.Tau;
                    int? cicle = chanelInfo.Cicle;
                    int value;
                    if (cicle.HasValue)
                    {
                        cicle = chanelInfo.Cicle;
                        value = cicle.Value;
                    }
                    else
                    {
                        value = this.DeviceCicle;
                    }
                    int cycle = value;
                    int tauCount;
                    // The guard tests DeviceCicle, not the cycle actually used, so a channel whose
                    // own Cicle is 0 reaches the division and throws DivideByZeroException.
                    if (tau.HasValue && this.DeviceCicle > 0)
                    {
                        int? tau2 = chanelInfo.Tau;
                        int i_value = tau2.Value / cycle;
                        tauCount = ((i_value == 0) ? 1 : i_value);
                    }
                    else
                    {
                        tauCount = 0;
                    }
                    return tauCount;
                }
            }
            // Unlike GetChannelTauCicle, an unknown channel name is an error here.
            throw new Exception("Не определён канал " + name + ". Проверьте правильность конфигурации");
        }
        /// <summary>
        /// Runs after XML loading and lower-cases every channel name, so that name lookups
        /// elsewhere work in lower case. A channel with a null name throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void XmlLoadComplited()
        {
            foreach (ChanelInfo current in this.Chanels)
            {
                current.ChanelName = current.ChanelName.ToLower();
            }
        }
        /// <summary>
        /// Returns "OK" while the compiler has not been built or reports no errors. Because the
        /// compiler is built lazily, the result is always "OK" before the first ExtractChannelMacro
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetMacroErrors()
        {
            string str = "";
            if (_macroCompiler != null && _macroCompiler.HasErrors)
            {
                str += "Ошибки в макросах:\r\n";
                str += _macroCompiler.GetErrorsReport();
                str = str + "Исправьте ошибки и перекомпилируйте макросы.";
            }
            if (str.Length == 0)
            {
                str = "OK";
            }
            return str;
        }
        /// <summary>
        /// Computes a channel value through its compiled macro, or returns NaN when there is no
        /// macro instance or the macro throws. The first call compiles all channel macros at once,
        /// and later calls reuse that compiler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double ExtractChannelMacro(string name, ushort[] ka, ushort[] kb, bool newData,
            Dictionary<string, double> channels)
        {
            // Built once per instance and then cached, so later edits to Chanels or MacroFunctions
            // are not compiled into it. Keys are lower-case names, and a later channel with the
            // same lowered name overwrites an earlier one's macro.
            if (this._macroCompiler == null)
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                foreach (ChanelInfo current2 in this.Chanels)
                {
                    dictionary[current2.ChanelName.ToLower()] = current2.ExtractMacro;
                }
                this._macroCompiler = new MacroCompiler(RegPaths.App + "\\Macro\\", "Macro.ExtractChannelMacroBase", dictionary,
                    this.MacroFunctions);
            }
            // Both building the compiler and this lookup sit outside the try block, so exceptions
            // from them reach the caller instead of being logged as execution errors.
            ExtractChannelMacroBase instance =
                this._macroCompiler.GetInstance<ExtractChannelMacroBase>(name.ToLower());
            try
            {
                if (instance != null)
                {
                    instance.NewData = newData;
                    double double_0 = double.NaN;
                    // The raw value comes from the channel whose name equals name exactly, not its
                    // lowered form. With no such channel, the macro receives NaN as the raw value.
                    ChanelInfo channelInfo = this.Chanels.FirstOrDefault((ChanelInfo a) => a.ChanelName == name);
                    if (channelInfo != null)
                    {
                        double_0 = RegistredData.ExtractValue(channelInfo, ka, kb, newData);
                    }
                    // The macro gets both raw frame arrays, the values already computed for other
                    // channels, and the raw value extracted for this channel.
                    return instance.CalcChannel(ka, kb, channels, double_0);
                }
            }
            catch (Exception ex)
            {
                // Execution failures are recorded under the channel name so they can be reported
                // through the compiler, and the method then returns NaN.
                this._macroCompiler.AddExecuteErrors(name, ex.Message);
            }
            return double.NaN;
        }
    }
}
