using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace Brideno
{
	#region User enums
	public enum AddCurveParam
	{
		[Description("Нет")]
		No = 0,
		[Description("В начале")]
		Begin = 1,
		[Description("В конце")]
		End = 2
	}
	
	/// <summary>
	/// These numeric values are the codes written to and read from CLS data, so renumbering would
	/// misread existing files.
	/// </summary>
	public enum CLSDataType : int
	{
		[Description("Целый 16-бит")]
		Int16 = 79 /* 0x0000004f */ ,
		[Description("Символьный")]
		ASCII = 65 /* 0x00000041 */ ,
		[Description("Вещественный")]
		Single = 68 /* 0x00000044 */ 
	}

	/// <summary>
	/// Тип интепритации данных
	/// </summary>
	public enum ChannelInterpretationType : int
	{
		[Description("Знаковое")]
		Signed = 0,
		[Description("Беззнаковое")]
		Unsigned = 1
	}


	/// <summary>
	/// Values 0 and 1 may be persisted in settings, so keep them fixed when adding sources.
	/// </summary>
	public enum DepthSource
	{
		TriasSensor = 0,
		Pkk30Karat = 1 //оптический ПКК-30 Карат
	}

    /// <summary>
    /// Единицы измерений
    /// </summary>
    public enum DepthUnits
    {
        [Description("Метр")]
		М,
        [Description("Фут")]
		Ft
    }
	
	/// <summary>
	/// возможности каротажа
	/// </summary>
	public enum BridenoLicenceFeature : int
	{
		[Description("АКС Автономный режим")]
		ASk_Autonom = 0,

		[Description("Регистратор Спектр")]
		Spectr = 1,

		[Description("Обработка акустики")]
		Acoustic = 2,

		[Description("Работа с А485")]
		A485 = 3
	}

	/// <summary>
	/// Numbers are GDF type codes; USHORT (5) was appended after CHAR, so the order does not follow
	/// size.
	/// </summary>
	public enum GDFDataType
	{
		NA = 0,  //не определён
		Int32 = 1,  // 32-бит целый  integer*4(x)
		SHORT = 2,  // 16-бит целый integer*2 (x)
		FLOAT = 3,  //32-бит плавающий с пл. точкой  real*4
		CHAR = 4,  // 8-бит целый ASCII  character
		USHORT = 5
	}

	/// <summary>
	/// Each value is the literal control byte sent to the device, so the names do not follow
	/// numeric order and CMD_n is not byte n.
	/// </summary>
	public enum GekCmd : byte
	{
		INIT_LINK = 80, //Управляющий байт инициализации канала
		LINK_ON = 254, //Явный запрос ЭХО от УПА на проверку готовности ПА и ИО к работе
		CMD_EOF = 239, //Конец текущей команды
		CMD_LOAD = 16, //Программируемая загрузка пунктов меню, текущей программы
		CMD_RESET = 32, //Сброс четчиков с флажками "сдвоенной глубины"
		CMD_6 = 22, //Измерение тока
		CMD_7 = 23, //Измерение F0
		CMD_9 = 25, //Управляющий байт "переключение планшетов"
		GAIN = 162,
		CMD_A = 26 //Управляющий байт «переключение скорости»
	}

	/// <summary>
	/// Тип горизонтального комплекса
	/// </summary>
	public enum HorizComplex : int
	{
        [Description("Горизонталь - 1")]
		G_1 = 0,
        [Description("Горизонталь - 2")]
		G_2 = 1,
        [Description("Цементомер Автономный - 1")]
		CA_1 = 2,
        [Description("Цементомер Автономный - 2")]
		CA_2 = 3,
        [Description("Цементомер Автономный - 3")]
		CA_3 = 4,
        [Description("Цементомер Автономный - 4")]
		CA_4 = 5,
        [Description("ЦА интегрально-сканирующий")]
		CA_SKU = 6,
        [Description("АМК-2000СКУ")]
		AMK2000_CKU = 7,
        [Description("ТОПАЗ")]
		Topaz = 8,
        [Description("РУБИН-110")]
		Rubin110 = 9,
        [Description("САПФИР-КА")]
		MeltelinKA = 10
    }


	/// <summary>
	/// Способ считывания данных с Горизонтали
	/// </summary>
	public enum HorizDataReadMode
	{
        [Description("Стандарт-64")]
		Standard64,
        [Description("Стандарт-128")]
		Standard128,
        [Description("Стандарт-256")]
		Standard256,
        [Description("Акустика")]
		Acoustic4096
    }

    /// <summary>
    /// Категория прибора
    /// </summary>
    public enum HorizDeviceCategory
    {
        /// <summary>
        /// Category codes step by 0x10; INK_LOW (0x88) lies inside the INK block, so range checks
        /// on the high nibble treat it as INK.
        /// </summary>
        [Description("Инклинометры")]
		INK = 0x80,
        [Description("Инклинометр нижний")]
		INK_LOW = 0x88,
        [Description("ГК")]
		GK = 0x90,
        [Description("Радиоактивный каротаж")]
		RK = 0xA0,
        [Description("Индукционного каротаж")]
		IK = 0xB0,
        [Description("Акустический каротаж")]
		AK = 0xC0,
        [Description("Электрический каротаж")]
		EK = 0xD0,
        [Description("ГГК")]
		GGK = 0xE0,
        [Description("Адаптеры")]
		Adap = 0xF0
    }


	[ComVisible(true)]
	public interface IAcoustic
	{
		string Unit { get; }
		string Name { get; }
		int Road { get; }
		int IntColor { get; }
		double Record_Point { get; }
		double Count_Start { get; }
		double Value_Cost { get; }
		int WaveStartChannel { get; }
		int WaveLengthChannel { get; }
		int WaveStartMks { get; }
		decimal Delta { get; }
		int WaveLengthMks { get; }
	}

	[ComVisible(true)]
	public interface IAdditionalRegistratorData
	{
		/// <summary>
		/// Данные для работы с приборами Спектр и Гектор
		/// </summary>
		int AcGainPercent { get; } //процент усиления для АК
		float[] CurrentGain { get; } //текущие значения усиления
		float[] CurrentPorog { get; } //текущие значения порогов
		int RegType { get; } //тип регистратора
	}

	[ComVisible(true)]
    public interface IChanelInfo
    {
        string ChanelName { get; }

        string ChanelSource { get; }

        string Mask { get; }

        int ProcType { get; }

        int IntrerpType { get; }

        int TauValue { get; }
    }

	/// <summary>
	/// Структура DepthStruct описывает изменения формата сообщения о глубине
	/// </summary>
	public interface IDepthStruct
	{
		float CmInSk { get; }
		int MMWin { get; }
		int CmBetweenMm { get; }
		int Mode { get; }
		int Reverse { get; }
		int CM { get; }
		int DDiff { get; }
		int Depth0 { get; }
		int MM { get; }
	}

	/// <summary>
	/// Интерфейс именованных элементов
	/// </summary>
	public interface IHasName
	{
		string Name {get; set;}
	}

	/// <summary>
	/// Интерфейс коллекций именованных объектов
	/// </summary>
	[Editor(typeof(Brideno.NamedCollectionEditor),typeof(UITypeEditor))]
	public interface IItemsCollection
	{
		bool DataTypeSupported(Type type);
		IList GetList();
		string CollectionName { get; }
		IItemsCollection Clone();
		object NewItem();
		void SomePropertyChanged(System.Windows.Forms.PropertyValueChangedEventArgs e);
		object GetItem(string name);
	}

	/// <summary>
	/// преобразование файлов разных форматов
	/// </summary>
	[ComVisible(true)]
	public interface ILIS_GDT_Converter
	{
		string[] ConvertLisToGdt(string fileName, string path);
		void ConvertGdtToLis(string lisFileName, object files);
	}

	[ComVisible(true)]
	public interface ILineCurve
	{

		string Name { get; }
		int Road { get; }
		int IntColor { get; }
		double Record_Point { get; }
		string Unit { get; }
		int LineWidth { get; }
		double Count_Start { get; }
		double Value_Cost { get; }
		string Expression { get; }
		int RepFactor { get; }
		string Formula_Vs { get; }
		string Consts { get; }
		string Refers { get; }
		string ConstantSourse { get; }
		bool SaveCurveToLas { get; set; }
	}

	public interface IMSerrializable
	{
		void Serrialize(System.IO.Stream s);
	}


	//interface for old modules
	[ComVisible(true)]
	public interface IOldDllComdProc
	{
		bool IsRegistration3 { get; }

		void SetGainPercent(int percent);

		int RegistratorType();

		void SetParam(int VulcanPrm, int GektorPrm, int GektorAdr);

		void VulcanComandB(byte req, short val, short ind, object buf);

		void SetGain(int num, float gain);

		void SetPorog(int num, float porog);

		void SetUI(float u, float i);
	}

	public interface IOldPlugin
	{
		//атрибут задаваемый пользователем
		string Name {get;}

		int ShowParam(int pModA, int pModB, int pModC, int pCalc, int pParam);

		void Create(string str);
	}

	/// <summary>
	/// Реализация интерфейса обрабатывает данные в реальном времени
	/// </summary>
	public interface IOneStepRecord
	{
		/// <summary>
		/// Depth in centimetres, so 12.5 m is 1250.
		/// </summary>
		long DestIndex {get;} //глубина для данного блока в см
		int MMCode {get;} //код метки
		float[] DataArray {get;} //результат подсчёта по формулам
	}

	/// <summary>
	/// Объект может выдать 
	/// </summary>
	public interface IOptionsSuppurted
	{
		object ShowOptions(object prm);
	}

	/// <summary>
	/// Интерфейс интерпретирующего приложения
	/// </summary>
	[ComVisible(true)]
	public interface IPlansh
	{
		string PriborNum { get; }
		string PriborName { get; }
		int CurvesCount { get; }
		int RoadsCount { get; }
		int AcousticCount { get; }
		int SpectrCount { get; }

		void LoadFromFile(string fileName);
		void Save(string fileName);

		IRoad GetRoad(int num);
		ISpectr GetSpectr(int num);
		IAcoustic GetAcoustic(int num);
		ILineCurve GetCurve(int num);
        bool Edit();

		string GetDevices();

        string GetCurrentPlanshet();

		void SetConstData(string fileName,string devNum,string curveName,double recPointM,double clbDate,string consts, double devLengthM);
		void SetClbPoints(string fileName, string devNum, string curveName, bool enabled,string points,double clbDate);
	}

	/// <summary>
	/// обработчик для файлов подключаемых модулей
	/// </summary>
	[ComVisible(true)]
	public interface IPluginProcessor
	{
		bool CreateInstance(string priborName);
		int ShowParam(int pModA, int pModB, int pModC, int pCalc, int pParam);
	}

	[ComVisible(true)]
	public interface IPriborConfig
	{
		string V3DriverB { get; }
		string GektorDriver { get;}
		int DeviceCicle { get; }
		int ChannelsCount { get; }
		ChanelInfo GetChannel(int num);
		string[] Libs { get; }
		PriborConfig Open(string fileName);
	}

	[ComVisible(true)]
	public interface IRecInterval
	{
		void Load(string fileName);
		void Close();
		void Save(string fileName);
		/// <summary>
		/// depthCm is in centimetres, like StartDepth and EndDepth.
		/// </summary>
		IDataFrame GetData(int depthCm);
		double GetValueShifted(string curveName,int depthCm);
		int MaxRecordPoint { get;}
		double StartTime { get;}
		double EndTime { get;}
		int StartDepth { get;}
		int EndDepth { get;}
		int StartIndex { get;}
		int EndIndex { get;}
		string GetReferInfo(string name);
		int Step { get; }
		int Direction { get; }
		bool ShowWellInfoWindow();
		string Refers { get; set; }
		
		string RegistratorInfo { get; }
		bool ByTime { get; }

		IPlansh Planshet { get; }
		string GetNumber(string name);
		string FileName { get; }
		string GetCurrentIntervalsPath();
		double DeviceLength { get; }
		double AvgSpeed { get; }
		void ExportToLAS(string fileName);
		void ExportAcousticToGDT(string path);
    }

	/// <summary>
	/// Реализация интерфейса должна быть реализована в main application
	/// Управление модулями сторонними модулями будет происходить 
	/// посредством вызова его методов в нужные моменты работы
	/// main application
	/// </summary>
	public interface IRegPlugin
	{
		PluginMenu[] GetPluginMenus();
		void PluginMenuClick(PluginMenu m, System.Windows.Forms.ToolStripMenuItem menuItem);
		void AfterSetAsm(Brideno.Registration.Planshet plt,PriborConfig cfg);
		bool BeforeConnectToRegistrator(Brideno.Registration.Planshet plt,PriborConfig cfg);
	
		System.Windows.Forms.Control GetSidePanelControl();
		event EventHandler<SetNewPltEventArgs> SetNewPlanshet;
		event EventHandler<EventArgs> ReRenderMainPanel;
		event EventHandler<EventArgs> UpdateSidePanel;
		event EventHandler<EventArgs> ClearAllData;
        event EventHandler<TextMessageEventArgs> TextMessage;

		void StartOSC();
		bool HasOSC { get; }

		List<Brideno.RegData> ExtractRegData(Brideno.RegData rd);
		void RedrawFromInterval(Brideno.Registration.RecSession s,long depth);
		bool WorkInInterval{get;}

		void WritingInterval(string fileName, Brideno.Registration.IntervalInfo info, Brideno.Registration.RecSession session);
		void AfterWriteInterval(string fileName, Brideno.Registration.IntervalInfo info, Brideno.Registration.RecSession session);

		System.Windows.Forms.Control GetAcControl(object param);
		System.Windows.Forms.Control GetControl(object param);
		void Activate(string argument,Brideno.Registration.Planshet plt, PriborConfig cfg);
		void Close();
		void JustReceived(Brideno.RegData rd);
		void BeforeGetSerialNumbers();
		void StartRegistring();
		void StopRegistring();
		void RegDataReceived(RegData raw);
		void ChannelsCalculated(RegistredData data, RegData raw);
		void SkDataReceived(OneStepRecord data);
		void CurvesCalcByTime(OneStepRecord data);
		void CurvesCalculated(OneStepRecord data);
		void StartRecord();
		void StopRecord();
		void StopRecordPressed();
		void DeviceControlButton();
		string GetDataFilesDescription();
		event EventHandler<RegCmdEventArgs> SendRegCommand;
		string HelpString { get; }
		object VariantAction(VariantActionType actionType,object argument);
		void RegistratorDisconnected();
		void RegistratorConnected();
		void AcWaveInWindowOnOff(string name, Dictionary<string, bool> state);
	}

	[ComVisible(true)]
	public interface IRegdata
    {
		ushort[] DataB{get;}		
		ushort[] DataA{get;}
		int Counter{get;}
		int DepthCM{get;}
		int Rele{get;}
		short U{get;}
		short I{get;}
		int Nabeg{get;}
		int MM{get;}

		//новые данные
		bool HasData {get;}
		bool HasNewData {get;}
		double OADate {get;}
	}

	public interface IRegistrator
	{
		void Connect(string driverFile, object param);
		void ExchangeComplited(object param);
		void Exchange(object param);
		void PerformComand(RegCommand command, object param);
		void Close(object param);

		void VoltageSet(object param);
		void PriborTest(object param);
		void DeviceControl(object param);
		void OSC(object param);

		event EventHandler<DataReceiveEventArgs> DataReceived;
		event EventHandler<TextMessageEventArgs> TextMessage;
	}

	[ComVisible(true)]
	public interface IRemotingCurveInfo
    {
        string Name { get; }

        double Value { get; }
    }

	/// <summary>
	/// класс будет передавать данные между регистратором и различными другими приложениями
	/// </summary>
	[ComVisible(true)]
	public interface IRemotingCurvesData
    {
		int Count { get; }

		IRemotingCurveInfo GetValue(int index);

		//Информация о ходе измерения
		ushort[] DataB { get; } //будет использоваться для записи в файл данных - можно роверять isnulll
		ushort[] DataBSource { get; set; } //данные, которые нужно сохранить в файл 
		int DataCounter { get; } //номер фрейма в измерении
		int Depth { get; } // текущая глубина
		double Speed {get;}// текущая скорость
		System.DateTime Time {get;} //текущие время и дата
		string CurrentRegistartorType { get; set; }
    }


	[ComVisible(true)]
	public interface IRemotingRegData
	{
		RemotingCurvesData CurveInfo { get; }
        RemotingCurvesData ReadRemoteData(string adress,bool raiseException);
		void SendRegistratorCmd(RegCommand cmd, string adress, bool raiseException);
        void SendRegistratorCmd(RegCommand cmd);
    }

	[ComVisible(true)]
	public interface IRoad
	{
		double Start_Position { get; }
		double Road_Width { get; }
		double End_Position { get; }
	}

	[ComVisible(true)]
	public interface ISpectr
	{
		string Name { get; }
		bool Visible { get; }
		int SpectrLength { get; }
		int SpectrLengthChannels { get; }
	}

	public interface IStringEditable
    {
        bool CanConvertFromString();
        string ConvertToString();
        void ConvertFromString(string str);
    }

	[ComVisible(true)]
	public interface IVoltageAutoControl
	{
		/// <summary>
		/// Запуск программы автоматического согласования
		/// </summary>
		/// <param name="priborName">имя файла конфигурации</param>
		/// <returns>true - измерения ведутся; false - нет</returns>
		bool Start(string priborName);

		/// <summary>
		/// Остановка программы
		/// </summary>
		void Stop();

		/// <summary>
		/// Передача новых данных о напряжении и токе, установленных в значительный момент времени
		/// </summary>
		/// <param name="ModAData"></param>
		/// <param name="ModBData"></param>
		/// <param name="U"></param>
		/// <param name="I"></param>
		void SetData(int ModAData, int ModBData, int U, int I);

		/// <summary>
		/// Свойство указывает, требуется ли менять напряжение
		/// </summary>
		bool NeedToSet { get; }
		int NewU { get; }
		int NewI { get; }

		/// <summary>
		/// После изменения выходных значений напряжения выходов модуля "А"
		/// должен быть произведен вызов отправки значений в регистратор
		/// </summary>
		void ChangeParams();
	}
	/// <summary>
	/// Off is 3 rather than 0, so a zero-initialised ImmMode field holds no named member.
	/// </summary>
	public enum ImmMode
	{
		Off = 3, //выключен,
		DepthPlus = 1, //управление клавишей + на пульте АКС
		DepthMinus = 2 //управление клавишей - на пульте АКС
	}
	/// <summary>
	/// Starting register values for the CRC; Zeros and NonZero1 (0x0000 and 0xFFFF) are the usual
	/// CRC-16 seeds.
	/// </summary>
	public enum InitialCrcValue
	{
		Zeros = 0,
		NonZero1 = 65535,
		NonZero2 = 7439,
	}
	/// <summary>
	/// Each value is the window length in days, for example LastWeek = 7 keeps the last 7 days; All
	/// is implicitly 0, meaning no time limit.
	/// </summary>
	public enum IntervalTimeFilter
	{
		[Description("Все")]
		All,
		[Description("Последние сутки")]
		LastDay = 1,
		[Description("Последняя неделя")]
		LastWeek = 7,
		[Description("Последний месяц")]
		LastMonth = 30
	}

	public enum Language
	{
		[Description("Русский")]
		Russian,
		[Description("Английский")]
		English,
		[Description("По умолчанию")]
		Default
	}
	public enum LasTimeFormat
	{
		Standart,
		GeoService
	}
	public enum NumberDecodeType
	{
		[Description("Канал данных")]
		Channel,
		[Description("Канал DataB")]
		DataB,
		[Description("Сова")]
		Sova3,
		[Description("Сова (Кедр)")]
		Sova3_Drameno,
		[Description("Сова Расх (Кедр)")]
		Sova3_DramenoRas,
		[Description("Сова-Осн")]
		Sova3Osn
	}
    /// <summary>
    /// The numeric suffix repeats the implicit value (OpenWindow_0 = 0 … ChangeAkk_10 = 10), so
    /// insert members only at the end.
    /// </summary>
    public enum PluginComandType
    {
        OpenWindow_0, CloseWindow_1, ReDraw_2, StartRecord_3, StopRecord_4, RawFrameReceived_5, 
        DrawSpectr_6, DrawAkk_7, OpenDeviceControlWindow_8, Timer_9, ChangeAkk_10
    }
    public enum PluginMenuCategory
    {
        File,
        Registrator,
        Planshet,
        Calibration,
        Registration,
        Utils
    }
    public enum PluginReturnDataType
    {
        Singed16,
        UnSigned16,
        Signed32
    }
	public enum PorogGainChangedType
	{
		Gain,
		Porog
	}
	/// <summary>
	/// Values are stored codes, not positions: keep each number when reordering, and give a new
	/// member an unused number, which after 17 is 18.
	/// </summary>
	public enum ProcessingType
	{
        [Description("Значение")]		Val = 0,
        [Description("Среднее")]		Average = 1,
        [Description("Среднее c исключением")]	AverageExeption = 4,	 
        [Description("Абс. максимум")]		AbsMaximum = 2,
		/// <summary>
		/// Tau has no Description, so any UI that lists members through the Description attribute
		/// needs a fallback for it.
		/// </summary>
		Tau = 3,							 
        [Description("Tau c переменным циклом")] TauFloat = 7,
		[Description("Без ТАУ")]			NoTau = 8,						
        [Description("Стоянка")]		Delay = 5,
        [Description("Сумма")]		Sum = 6,
        [Description("Максимальное")]		Maximum = 9,
        [Description("Минимальное")]		Minimum = 13,
        [Description("Чётное среднее")]		Even = 10,
        [Description("Скользящее среднее")]		MovingAvg = 11,
        [Description("Скользящее среднее c накоплением")]	MovingAvgAcum = 12,	
		[Description("Разница по счётчику")]	DiffByCounter = 14,
        [Description("Угол")]		Inkl = 17,
        [Description("Счетчик")]		Counter = 15,
        [Description("Скоростное усреднение")]		Sk_Osr = 16
	}
	public enum RBFMnemonicType : byte
	{
		Float,
		Int32,
		UInt32,
		Int16,
		UInt16
	}
	public enum RegByTimeMode
	{
        [Description("Вручную")]
		Manual,
        [Description("Авто")]
        Auto,
        [Description("Авто (один файл)")]
        AutoOneFile,
        [Description("Авто (один файл, усреднение)")]
        AutoOneFileAvg
	}
	/// <summary>
	/// Values after an explicit number continue implicitly, for example UI = 2 makes Gain 3 and
	/// Porog 4, so inserting a member renumbers everything after it up to the next explicit value.
	/// </summary>
	public enum RegCommandType
	{
		Depth,
		UI = 2,							 
		Gain,							
		Porog,
        [Description("Параметр (V3:0cxC6, Gektor:adr, cmd")]
		Param,
		Rele,
        CurrentGainPorogInfo,
		Revers = 7,
		KMStep,
        MetrMM,						 
        DepthByMM,						 
        Sleep,							 
        AcGainInPercents,
        ImmMode,						 
        AcGain,
        WaitU,
        WaitI,
        LoadPrm,
        WaitKB,
        CancelWait,
        /// <summary>
        /// Codes are grouped in ranges: 100+ for connection, 201+ for window commands, 1000+ for
        /// registration control.
        /// </summary>
        Reconnect = 100,
        ConnectToPribor,
        Reconnected,
        DeviceControl = 201,
        PriborTest,
        VoltageSet,
        OSC,
        STI,
        StringCommand,
        /// <summary>
        /// 0x3e8 is 1000, so StopRegistring is 1001 and DramenoSTI is 1000 plus its position in this
        /// block.
        /// </summary>
        StartRegistring = 0x000003e8,
        StopRegistring,
        SetParentHandle,
        AVC_ON,
        AVC_OF,
        VulcanComandB,
        CmdPrm,
        AktorUI,
        GekatUI,
		TalrezoUI,
		ReleUI,
		ResetGains,
		UI_ACP,			//Для установки напряжения для АЦП
		ShiftDepth,
		Rele2,
        IncU,
        IncI,
        DramenoSTI
	}

	/// <summary>
	/// Values are fixed codes, not declaration order; Vulcan6 (11) was numbered after Vulcan3Train
	/// (10).
	/// </summary>
	public enum RegistratorType
	{
        [Description("Гектор")]    Gektor = 1,
        [Description("Вулкан-3")]  Vulcan3 = 2,
		[Description("Вулкан-6")] Vulcan6 = 11,
        [Description("Спектр БГ-03")]  Spectr = 3,
        [Description("Спектр БГ-06")]   Spectr6= 4,
        [Description("Файл")]   File = 5,
        [Description("Сервер")]    Server = 6,
        [Description("ЭЦН")]    ECN = 7,
		[Description("Интерфейс A485")]    Lannolix2Test = 8,
		[Description("Горизонталь")]    Horiz = 9,
		[Description("Тренажёр 'Вулкан'")] Vulcan3Train = 10
	}


	//Выбор обработчика -описание датчиков
	public enum ServerMode
	{
		RegData,
		CurvesData
	}

	public enum SetReleMsgAction
	{
		/// <summary>
		/// NoMsg through TurnOffBKK take 0, 1 and 2, and TurnOffGekat is set to 4, so the values
		/// follow powers of two.
		/// </summary>
		NoMsg, TurnOffAktor, TurnOffBKK, TurnOffGekat = 4
	}
	public enum SpecBGType
	{
		BG03,
		BG06
	}

	/// <summary>
	/// No is 0, NotInWindow is 2 and InWindow is 3; 1 is unused.
	/// </summary>
	public enum SpecMark
	{
		No = 0,
		InWindow = 3,
		NotInWindow = 2
	}

	/// <summary>
	/// команды спектрометра
	/// </summary>
	public enum SpectrCommands
	{
		[Description("Прочитать ячейку рез. ОЗУ")]
		ReadRam = 0x01, //Прочитать ячейку рез.ОЗУ
		
		[Description("Записать в ячейку")]
		WriteRam = 0x02, //Записать в ячейку
		
		[Description("Прочитать ячейку внеш.ОЗУ")]
		ReadExtRam = 0x03, //Прочитать ячейку внеш.ОЗУ
		
		[Description("Записать в ячейку внеш.ОЗУ")]
		WriteExtRam = 0x04,				 //Записать в ячейку внеш.ОЗУ
		
		[Description("Задание условия закрытия буфера")]
		BufCloseCondition = 0x05,		 //Задание условия закрытия буфера 
		
		[Description("Остановить прием информации в буфер")]
		StopDataExchange = 0x06, //Остановить прием информации в буфер
		
		[Description("Продолжить прием информации вбуфер")]
		StartDataExchange = 0x07, //Продолжить прием информации вбуфер
        
		[Description("Сброс глубины")]
		ClearDepth = 0x0d,
		
		[Description("Ввод глубины")]
		EnterDepth = 0x0c
	}

	/// <summary>
	/// Values are Windows code page numbers, so they can be passed straight to
	/// Encoding.GetEncoding((int)value).
	/// </summary>
	public enum TextEncoding
	{
        Windows = 1251, // ANSI with russian
		Dos = 866, // OEM russian
	}
	public enum ToolPowerMode
	{
        [Description("Постоянный ток")]
		DC,
        [Description("Перемнный ток 50Гц")]
		AC_50HZ,
        [Description("Перемнный ток 200Гц")]
		AC_200HZ,
        [Description("Перемнный ток 300Гц")]
		AC_300HZ,
        [Description("Перемнный ток 400Гц")]
		AC_400HZ
	}

	/// <summary>
	/// Numbers select the calibration target: the even values are voltage and the odd values are
	/// current.
	/// </summary>
	public enum V3SetPowerClbMode : byte
	{
		DAC_U = 0,
		DAC_I = 1,
		ADC_U = 2,
		ADC_I = 3
	}
	/// <summary>
	/// Acoustic is 1 and Spectrum is 2, so declaration order is not numeric order; stored values
	/// depend on the numbers.
	/// </summary>
	public enum VulkanMode
	{
        [Description("Стандарт")] Standard = 0,
        [Description("Спектр")] Spectrum = 2,
        [Description("Акустика")] Acoustic = 1,
         
        [Description("Спектр 2")] Spectrum2 = 3
	}

	public enum VulkanPowerSuplyType
	{
		V3 = 0,
		V6 = 1,
		V7 = 2
	}

	#endregion
}
