/*
 * Declares shared enums and interfaces that other parts of the program implement, store or switch
 * on: device commands, plugin and UI contracts, WCF and COM contracts, and display and licence
 * options. Several enums set explicit numbers that leave gaps or differ from declaration order, so
 * the numbers carry the meaning and the positions do not. In interfaces marked [ServiceContract],
 * only members with [OperationContract] are service operations. Interfaces marked
 * [ComVisible(true)] are visible to COM clients. Many members carry Description attributes holding
 * Russian display text.
 */
using Brideno.Plugins;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Brideno
{
    /// <summary>
    /// Values are explicit and skip 1: No is 0, NotInWindow 2 and InWindow 3. Casting 1 to SpecMark
    /// gives an unnamed value, and stored numbers map by these values, not by declaration order.
    /// </summary>
    public enum SpecMark
    {
        No = 0,
        InWindow = 3,
        NotInWindow = 2
    }

    /// <summary>
    /// Backed by byte, so each value fits in one byte; members take 0 to 4 in declaration order,
    /// Float 0 through UInt16 4.
    /// </summary>
    public enum RBFMnemonicType : byte
    {
        Float,
        Int32,
        UInt32,
        Int16,
        UInt16
    }

    public enum SpecBGType
    {
        BG03,
        BG06
    }

    /// <summary>
    /// IGlobalUI.CreateTimer(intervalMs) returns this type, and Interval stays settable after
    /// creation.
    /// </summary>
    public interface ITimerUI
    {
        bool Enabled { get; }
        event EventHandler<EventArgs> Tick;
        int Interval { get; set; }
        void Start();
        void Stop();
    }

    /// <summary>
    /// A cell is tied to a Curve and filled from a OneStepRecord through SetData. Render draws it,
    /// and Selected and SmallMode are settable flags.
    /// </summary>
    public interface ICurveTableCellBase
    {
        Curve Curve { get; set; }
        bool Selected { get; set; }
        bool SmallMode { get; set; }
        string Value { get; set; }
        void Render();
        void SetData(OneStepRecord data);
    }

    /// <summary>
    /// [ComVisible(true)] exposes this interface to COM. SetData has two overloads: one takes four
    /// ints, the other takes a decimal lastU, a RegData record and a PriborConfig.
    /// </summary>
    [ComVisible(true)]
    public interface IVoltageAutoControl
    {
        bool Start(string priborName);
        void Stop();
        void SetData(int ModAData, int ModBData, int U, int I);
        bool NeedToSet { get; }
        int NewU { get; }
        int NewI { get; }
        void ChangeParams();
        bool Working { get; set; }
        void SetData(decimal lastU, RegData rd, PriborConfig config);
        bool SuspendAutoCorrection { get; set; }
    }

    /// <summary>
    /// Values are explicit: 1 to 7, then EnterDepth 12 and ClearDepth 13. That leaves 8 to 11
    /// unnamed, and the declaration order differs from the numeric order.
    /// </summary>
    public enum SpectrCommands
    {
        [Description("Прочитать ячейку рез. ОЗУ")]
        ReadRam = 1,
        [Description("Записать в ячейку")]
        WriteRam = 2,
        [Description("Прочитать ячейку внеш.ОЗУ")]
        ReadExtRam = 3,
        [Description("Записать в ячейку внеш.ОЗУ")]
        WriteExtRam = 4,
        [Description("Задание условия закрытия буфера")]
        BufCloseCondition = 5,
        [Description("Остановить прием информации в буфер")]
        StopDataExchange = 6,
        [Description("Продолжить прием информации вбуфер")]
        StartDataExchange = 7,
        [Description("Сброс глубины")]
        ClearDepth = 13,
        [Description("Ввод глубины")]
        EnterDepth = 12
    }

    public enum PorogGainChangedType
    {
        Gain,
        Porog
    }

    /// <summary>
    /// Recording, Registring and Connected are settable, while Startred is read-only. Raw RegData
    /// and name-to-value dictionaries for channels and curves come in through the Set methods.
    /// </summary>
    public interface IWcfDataProviderService
    {
        bool Recording { get; set; }
        bool Registring { get; set; }
        bool Connected { get; set; }
        bool Startred { get; }
        void SetRawData(RegData rd);
        Planshet Plt { get; set; }
        void SetChannelsData(Dictionary<string, double> ch);
        void SetCurvesData(Dictionary<string, double> curs);
        void SetProcRawData(RegData rd);

    }

    public interface IOldPlugin
    {
        string Name { get; }
        int ShowParam(int pModA, int pModB, int pModC, int pCalc, int pParam);
        void Create(string str);

    }
    /// <summary>
    /// Every member except CreateSGK1024Processing returns a Task, so callers await them.
    /// StartRegistring yields a list of Grpc InfoMessage items.
    /// </summary>
    public interface IProxyPluginConnectionService
    {
        Task RegDataReceived(RegData raw);
        Task ChannelsCalculated(RegistredData data, RegData raw);

        Task<bool> CheckAlive();
        Task CreatePlugins(Planshet plt, PriborConfig cfg, List<CreatePluginProxyInfo> plugins);
        Task SetKaskadMenm(int adr, string mnem);
        Task<List<Brideno.Grpc.InfoMessage>> StartRegistring(Planshet plt, PriborConfig cfg);
        ISGK1024Processing CreateSGK1024Processing();
    }

    /// <summary>
    /// The values 1, 2 and 4 are separate bits, so actions combine and test by masking. For
    /// example, TurnOffAktor | TurnOffGekat gives 5, and 5 &amp; TurnOffBKK is 0. NoMsg, at 0, has
    /// no bit set.
    /// </summary>
    public enum SetReleMsgAction
    {
        NoMsg = 0,

        TurnOffAktor = 1,

        TurnOffBKK = 2,

        TurnOffGekat = 4,
    }

    public enum VulkanPowerSuplyType
    {
        V3,
        V6,
        V7,
        V8
    }

    /// <summary>
    /// The members on one line take 0 to 5 in order, NA 0 through USHORT 5.
    /// </summary>
    public enum GDFDataType
    {
        NA, Int32, SHORT, FLOAT, CHAR, USHORT
    }

    /// <summary>
    /// Какой источник глубины используется
    /// </summary>
    public enum DepthSource
    {
        /// <summary>
        /// о штатном разъему МВ прибора подключается датчик глубины Триас-20,
        /// </summary>
        TriasSensor,

        /// <summary>
        /// к разъему кабеля Вулкан-1-2,7 подключается датчик 30к-2, 
        /// </summary>
        Pkk30Karat
    }

    /// <summary>
    /// Adds menu, proxy and control members to IRegPluginBase. The Get...Control methods return
    /// object, so callers cast to the control type they expect.
    /// </summary>
    public interface IRegPlugin : IRegPluginBase
    {
        string Argument { get; set; }
        bool NeedProxy { get; }

        void PluginMenuClick(PluginMenu m);
        PluginMenu[] GetPluginMenus();
        object GetSidePanelControl();
        object GetAcControl(object param);
        object GetControl(object param);
        object GetSidePanelControlWpf();
    }

    /// <summary>
    /// Visible to COM. ConvertLisToGdt returns an array of strings, while ConvertGdtToLis takes its
    /// files as a plain object and returns nothing.
    /// </summary>
    [ComVisible(true)]
    public interface ILIS_GDT_Converter
    {
        string[] ConvertLisToGdt(string fileName, string path);
        void ConvertGdtToLis(string lisFileName, object files);
    }

    public enum DepthImitationMode
    {
        Off,
        Up,
        Down,
        Stop
    }

    /// <summary>
    /// Byte-backed, with explicit values 0 to 3 that match the declaration order.
    /// </summary>
    public enum V3SetPowerClbMode : byte
    {
        DAC_U = 0,
        DAC_I = 1,
        ADC_U = 2,
        ADC_I = 3
    }

    /// <summary>
    /// Members take 0 to 5 in order. EnergyAutonom and SyncRestart have no Description attribute,
    /// so a lookup of DescriptionAttribute finds none for them.
    /// </summary>
    public enum BridenoLicenceFeature
    {
        [Description("АКС Автономный режим")]
        ASk_Autonom,
        [Description("Регистратор Спектр")]
        Spectr,
        [Description("Обработка акустики")]
        Acoustic,
        [Description("Работа с А485")]
        A485,
        EnergyAutonom,
        SyncRestart
    }

    /// <summary>
    /// Интервалы времени
    /// </summary>
    public enum IntervalTimeFilter
    {
        /// <summary>
        /// All has no initializer and is first, so it is 0. The others are set explicitly to 1, 7
        /// and 30, and those numbers are what a cast yields.
        /// </summary>
        [Description("Все")]
        All,
        [Description("Последние сутки")]
        LastDay = 1,
        [Description("Последняя неделя")]
        LastWeek = 7,
        [Description("Последний месяц")]
        LastMonth = 30
    }

    /// <summary>
    /// Backed by uint because values such as 0xFF000000 exceed int.MaxValue. Each value packs
    /// alpha, red, green and blue bytes from high to low, with alpha 0xFF; Green 0xFF008000 is red
    /// 0, green 0x80 and blue 0.
    /// </summary>
    public enum StandardColors : uint
    {
        Black = 0xFF000000,
        White = 0xFFFFFFFF,
        Green = 0xff008000,
        Blue = 0xff0000ff,
        Gray = 0xff808080,
        Red = 0xffff0000
    }

    /// <summary>
    /// Internal and byte-backed: BinaryFormatter is 0 and Manual is 1.
    /// </summary>
    internal enum SerializationType : byte
    {
        BinaryFormatter,
        Manual
    }

    /// <summary>
    /// Members take 0 to 18 in declaration order. Develop (6) and Development (8) are separate
    /// members with different values.
    /// </summary>
    public enum PluginMenuCategory
    {
        File,
        Registrator,
        Planshet,
        Calibration,
        Registration,
        Utils,
        Develop,
        Configuration,
        Development,
        Device,
        Drv2,
        Format,
        Measure,
        Mode,
        Prm,
        Service,
        Settings,
        SettingsCommon,
        referens
    }

    public enum PluginReturnDataType
    {
        Singed16,
        UnSigned16,
        Signed32,
        Binary
    }


}

namespace Brideno.Chart
{
    public enum ChartCursorModiferKey
    {
        None,
        Ctrl,
        Alt,
        Shift
    }

    /// <summary>
    /// A mutable value type with two public double fields. Assigning or passing it copies both
    /// fields, so changing a copy leaves the original as it was.
    /// </summary>
    public struct CurvePoint
    {
        public double X;
        public double Y;
    }
}

namespace Brideno.Dialogs
{
    /// <summary>
    /// OnDataReceive has the (object sender, RawDataReceivedEventArgs e) shape, so it can be
    /// subscribed directly to an event handler of that argument type.
    /// </summary>
    public interface ISpectrsWindow
    {
        Planshet Planshet { get; }
        void DisableSelections();
        bool AllowClose { get; set; }
        void OnDataReceive(object sender, RawDataReceivedEventArgs e);
        void RealClose();
        void SetData(RecSession s, int depth);
        void SetPluginControl(IRegPlugin[] plugins);
    }
}

namespace Brideno.Grpc
{
    /// <summary>
    /// Each operation returns a Task. Create, Start, ChannelsCalculated and RegDataReceived each
    /// take an XmlDataRequest, and RegDataReceived also replies with one.
    /// </summary>
    [ServiceContract]
    public interface IPluginProxyGrpcService
    {
        [OperationContract]
        Task<CheckConnectionReply> CheckConnection();

        [OperationContract]
        Task<MessagesReply> Create(XmlDataRequest request);

        [OperationContract]
        Task<MessagesReply> Start(XmlDataRequest request);

        [OperationContract]
        Task<ChannelsCalculatedReply> ChannelsCalculated(XmlDataRequest request);

        [OperationContract]
        Task<XmlDataRequest> RegDataReceived(XmlDataRequest request);

        [OperationContract]
        Task SetMnem(SetMnemRequest request);
    }
}

namespace Brideno.MIR
{
    /// <summary>
    /// Visible to COM. fGetRecord takes a long index while fRecordCnt returns an int, and each
    /// record comes back as an array of doubles.
    /// </summary>
    [ComVisible(true)]
    public interface IMIRWCOM
    {
        bool OpenMIR();
        double[] fGetRecord(long n);
        void CloseMIR();
        int fRecordCnt();
        int fGetChanCnt();
        string FileName { get; }
    }
}

namespace Brideno.Office
{
    public interface IExcelProviderCreator
    {
        ExcelProvider Create();
    }
}

namespace Brideno.Plugins
{
    public interface IHorizSidePanel
    {
        void SetData(RegData rd);
        bool IsDisposed { get; }
        void PowerOn();
        void PowerOff();
    }

    /// <summary>
    /// Every member is an operation. Values cross the contract in wrapper types (FloatData,
    /// FloatArrayData, Int32Data, UInt16Data, DoubleData, Int32ArrayData), not as bare primitives
    /// or arrays. IProxyPluginConnectionService.CreateSGK1024Processing returns this type.
    /// </summary>
    [ServiceContract]
    public interface ISGK1024Processing
    {
        [OperationContract]
        Brideno.Grpc.InfoMessage Init(ISGK1024ProcessingInitInfo initInfo);

        [OperationContract]
        FloatArrayData GetFFullSpector();

        [OperationContract]
        FloatArrayData GetFFullSpector_SK();

        [OperationContract]
        FloatArrayData GetFSoftSpector();

        [OperationContract]
        FloatArrayData GetFSoftSpector_SK();

        [OperationContract]
        FloatData GetmAClbrACoef();

        [OperationContract]
        FloatData GetmAClbrBCoef();

        [OperationContract]
        FloatArrayData GetmAClbrHighSpector();

        [OperationContract]
        FloatArrayData GetmAClbrLowSpector();

        [OperationContract]
        Int32Data GetSkCount();

        [OperationContract]
        void AccumSpecs();

        [OperationContract]
        void AddSKData();

        [OperationContract]
        void CalcAccum();

        [OperationContract]
        FloatArrayData CalcFrameParams();

        [OperationContract]
        FloatData GetSumClb();

        [OperationContract]
        FloatData GetSumFull();

        [OperationContract]
        FloatData GetSumSoft();

        [OperationContract]
        void Normalize(DoubleData time);

        [OperationContract]
        void Preparation();

        [OperationContract]
        void ResetAccum();

        [OperationContract]
        void ResetSK();

        [OperationContract]
        UInt16Data ReturnCommand();

        [OperationContract]
        void SetSoftSpecrt(Int32ArrayData sof);

        [OperationContract]
        void SetFullSpecrt(Int32ArrayData full);

        [OperationContract]
        void Shift();
    }

    /// <summary>
    /// Explicit values: X 0, Close 1, Open 2 and Intermidiate 3. Open is declared before Close but
    /// has the higher number.
    /// </summary>
    public enum MeltelinLevState
    {
        [Description("Не определено")]
        X = 0,
        [Description("Рычаги раскрыты")]
        Open = 2,
        [Description("Рычаги закрыты")]
        Close = 1,
        [Description("Промежуточное")]
        Intermidiate = 3
    }

    /// <summary>
    /// Same numbering as the lever states: X 0, Closing 1, Opening 2 and OFF 3, with Opening
    /// declared first.
    /// </summary>
    public enum MeltelinMotorSate
    {
        [Description("Не определено")]
        X = 0,
        [Description("Раскрытие")]
        Opening = 2,
        [Description("Закрытие")]
        Closing = 1,
        [Description("Выключен")]
        OFF = 3
    }

    /// <summary>
    /// Identifiers are partly Cyrillic. Values run 0 to 9 in declaration order, from
    /// Время_накопления 0 through Close 5 and Amp 7 to УстАвтозапуск 9.
    /// </summary>
    public enum SpecParamType
    {
        /// <summary>
        /// Время накопления
        /// </summary>
        Время_накопления = 0,
        /// <summary>
        /// Усиление
        /// </summary>
        Усиление,
        /// <summary>
        /// Вызов окна настроек
        /// </summary>
        Вызов_окна_настроек,
        /// <summary>
        /// Вызов справки
        /// </summary>
        Вызов_справки,
        /// <summary>
        /// Команда_в_прибор
        /// </summary>
        Команда_в_прибор,
        /// <summary>
        /// Закрытие окна плагина
        /// </summary>
        Close,
        /// <summary>
        /// Фильтр прошивки
        /// </summary>
        FwFilter,
        /// <summary>
        /// Время накопления, посылаемое в прибор (СГК-1024)
        /// </summary>
        Amp,
        /// <summary>
        /// Без команды: окно настроек (СГК-1024)
        /// </summary>
        None,
        /// <summary>
        /// Установка автозапуска (СГК-1024)
        /// </summary>
        УстАвтозапуск,
    }
}

namespace Brideno.Registration
{
    /// <summary>
    /// The two selection getters return nullable value tuples, so a caller checks for null before
    /// reading the pair of doubles. SetCostumCursor takes a SkiaSharp SKColor.
    /// </summary>
    public interface IAcousticControl
    {
        AcGraphInfo AcGraphInfo { get; set; }
        Acoustic Acoustic { get; }
        double? CurrentCursor { get; }
        float[] FloatData { get; set; }
        bool IsWarningVisible { get; set; }
        int MaxAcValue { get; set; }
        bool SelectionsEnabled { get; set; }
        string StatusText { get; set; }
        bool StatusVisible { get; }

        event EventHandler<Brideno.Chart.ChartCursorPositionChangedEventArgs> CursorPositionChanged;
        event PropertyChangedEventHandler PropertyChanged;

        (double, double)? GetAnalizeSelection();
        (double, double)? GetWindowSelection();
        void GraphScaleDefault();
        bool ProcessScaleKeys(string keyStr, bool isControl, bool isAlt);
        void RemoveAnalizeSelection();
        void SetAnalizeSelection(double start, double end);
        void SetCostumCursor(double v, string name, SkiaSharp.SKColor color);
        void SetData(float[] data);
        void SetWindowsSelection(double start, double end);
    }

    /// <summary>
    /// DrawWaves has two overloads: one locates data by a depth in a RecSession, the other takes a
    /// single OneStepRecord.
    /// </summary>
    public interface IAcousticViewWindow
    {
        event EventHandler<EventArgs> NeedSavePlanshet;
        event EventHandler<RegCmdEventArgs> RegCommandSent;

        List<CalcAcParamsData> CurrentCalcAcParamsData { get; }
        double CurrentAlpha { get; }

        void DisableControl();
        void DrawWaves(long depth, RecSession s);
        void DrawWaves(OneStepRecord r);
        void EnablePorogControl(bool enabled);
        bool IsExeedMaxAcp(float[] wave);
        void OnRawDataReceived(object sender, RawDataReceivedEventArgs e);
        void RealClose();
        void ReCalcData(OneStepRecord r);
        void SaveSelections();
        void SetPorog(int p);
        void SetRecordingStatus(bool recording);
        void SetRegistringStatus(bool registring);
        void SetWaveOnOff(int num, bool on);
    }
}

namespace Brideno.Registration.Data
{
    [Serializable]
    public enum CoreUpdateVer
    {
        v30,
        v31
    }

    /// <summary>
    /// Only members marked [OperationContract] are operations. GetCoreUpdateVersion, the
    /// CoreUpdateVersion property and GetCoreUpdate lack the attribute, so they are not exposed
    /// through the service.
    /// </summary>
    [ServiceContract]
    public interface IUpdateChecker
    {
        [OperationContract]
        bool CheckPass(string user, string pass);

        [OperationContract]
        void CheckConnection();

        DateTime GetCoreUpdateVersion();

        DateTime CoreUpdateVersion { get; }

        [OperationContract]
        DateTime GetCoreUpdateVersion31();

        DownloadCacheInfo GetCoreUpdate();

        [OperationContract]
        byte[] GetPlanshetList();

        [OperationContract]
        void LoadConsts(string name, byte[] dcXmlData);

        [OperationContract]
        bool HasSettings(string category, string name);

        [OperationContract]
        string GetSettingsWebLink(string category, string name);

        [OperationContract]
        DownloadCacheInfo GetSettings(string category, string name);

        /// <summary>
        /// Both loaders return a byte array for a given start and size, so larger content is
        /// fetched one part per call.
        /// </summary>
        [OperationContract]
        byte[] LoadPart2(DownloadCacheInfo info, int offset, int bufferSize);

        [OperationContract]
        byte[] LoadFile(string name, int pos, int size);

        [OperationContract]
        RegFileInfo[] GetFileList();

        [OperationContract]
        DownloadCacheInfo GetFile(string name);

        /// <summary>
        /// Firmware methods come in plain and 150-suffixed pairs. Each getter takes the current
        /// version as a decimal, together with regSn and cid.
        /// </summary>
        [OperationContract]
        DownloadCacheInfo GetHorizFirmware(decimal curVer, int regSn, string cid);

        [OperationContract]
        DownloadCacheInfo GetHorizFirmware150(decimal curVer, int regSn, string cid);

        [OperationContract]
        decimal GetHorizFirmwareVersion();

        [OperationContract]
        decimal GetHorizFirmwareVersion150();

        [OperationContract]
        void SaveHorizUpdateStat(decimal oldVer, decimal newVer, int regSn, string cid);

        [OperationContract]
        bool AddLicence(BridenoLicence l);

        [OperationContract]
        bool DeleteLicence(string id);

        [OperationContract]
        BridenoLicence GetLicence(string id);

        [OperationContract]
        BridenoLicence[] GetLicences();

        [OperationContract]
        bool HasLicence(string id);

        [OperationContract]
        bool SendActivationMail(string adr, string sub, string msg);

        [OperationContract]
        BridenoLicence CreateFreeGeoEditorLicence(string id);
    }
}

namespace Brideno.Registrators
{
    /// <summary>
    /// Description attributes hold the Russian labels; DSK is 0 and Encode is 1.
    /// </summary>
    public enum TalrezoDepthSensorType
    {
        [Description("ДШК")]
        DSK,
        [Description("Энкодер")]
        Encode
    }

    public enum TalrezoDmgType
    {
        [Description("ДММ")]
        DMM,
        [Description("ДМГ-1")]
        DMG1,
        [Description("ДМГ-4")]
        DMG4
    }

    public enum TalrezoSignalSourceType
    {
        [Description("Датчики Ясона (разъем Ясон)")]
        Internal,
        [Description("Остальные датчики (разъем ЛОТ)")]
        External
    }

    /// <summary>
    /// None is 0, and Tans1 to Trans4 take 1 to 4.
    /// </summary>
    public enum TalrezoTransType
    {
        [Description("Отсутствует")]
        None,
        [Description("Вариант 1")]
        Tans1,
        [Description("Вариант 2")]
        Trans2,
        [Description("Вариант 3")]
        Trans3,
        [Description("Вариант 4")]
        Trans4
    }
}

namespace Brideno.Registrators.Horiz
{
    /// <summary>
    /// Finishet uses GDescription, with an English text, a Russian text and null, while the other
    /// members use a plain Description.
    /// </summary>
    public enum HorizNotifyState
    {
        [Description("Ожидание")]
        Waiting,
        [Description("Идёт регистрация")]
        Recording,
        [GDescription("Finished", "Регистрация окончена", null)]
        Finishet,
        [Description("Нет заданий")]
        NoTask
    }

    public interface ISelfTextItemControl
    {
        void SetProgress(int p);
        void SetRes(string res, bool ok);
    }
}

namespace Brideno.UpdateService
{
    /// <summary>
    /// Builds an IUpdateChecker from an address string, either synchronously or as a Task.
    /// </summary>
    public interface IWCFClientCreator
    {
        Brideno.Registration.Data.IUpdateChecker CreateUpdateChecker(string adr);
        Task<Brideno.Registration.Data.IUpdateChecker> CreateUpdateCheckerAsync(string adr);
    }
}
