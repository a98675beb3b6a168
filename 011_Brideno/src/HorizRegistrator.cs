using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno.Registration;
using ICSharpCode.SharpZipLib.Zip;
using Brideno.Registrators.Horiz;
using CyUSB;

namespace Brideno
{
    /// <summary>
    /// Горизонт
    /// </summary>
    public class HorizRegistrator : Registrator
    {
        #region Частное

        /// <summary>
        /// Входной буфер регистратора
        /// </summary>
        private byte[] inPoolBuf;

        /// <summary>
        /// Количество типов режимов заряда
        /// </summary>
        public const int ChargeModeCount = 5;

        /// <summary>
        /// Заводской номер БАТ (полный - 8 цифр, для передачи адаптеру только старшие 4 цифры, например 12030056 - передаем 1203)
        /// </summary>
        string _BatSN;
        /// <summary>
        /// Версия адаптера, пока не инициализирован равна 0
        /// </summary>
        decimal _adapVer;
        /// <summary>
        /// Код работы аккумулятора
        /// </summary>
        int _workCode;
        /// <summary>
        /// Последние принятые данные
        /// </summary>
        RegData _lastData;
        /// <summary>
        /// USB для связи с адаптером
        /// </summary>
        HorizUSB _adaptUsb;
        /// <summary>
        /// Состояния модулей
        /// </summary>
        private Dictionary<int, HorizModuleState> _modules;
        /// <summary>
        /// Индекс выбранного модуля
        /// </summary>
        int _currentModule;


        /// <summary>
        /// Количество модулей в блоке
        /// </summary>
        public virtual int ModulesCount { get { return 5; } }

        /// <summary>
        /// Код регистратор для адаптера
        /// </summary>
        public const byte REG2HOST = 1;
        /// <summary>
        /// Код адаптер для регистратора
        /// </summary>
        public const byte HOST2REG = 2;
        /// <summary>
        /// Код адаптер для хоста
        /// </summary>
        public const byte ADAP2HOST= 3;
        /// <summary>
        /// Код хост для адаптера
        /// </summary>
        public const byte HOST2ADAP = 4;

        /// <summary>
        /// Контроль потерь фреймов от адаптера
        /// </summary>
        PerfCounter pcFramesLost;

        /// <summary>
        /// contTest
        /// </summary>
        byte lastFrameNum;
        /// <summary>
        /// генератор случайных чисел
        /// </summary>
        Random rnd;
        /// <summary>
        /// На всякий случай:ели была ошибка кадра-отбрасываем остальное)
        /// </summary>
        bool frameError;
        /// <summary>
        /// для формирования хэдера
        /// </summary>
        DateTime lastTimeTask;
        /// <summary>
        /// Окно терминала
        /// </summary>
        private HorizTestForm _termForm;

        /// <summary>
        /// The three tables are static, so every HorizRegistrator instance shares the same arrays,
        /// and a write through one instance is seen by all of them.
        /// </summary>
        private static byte[] _dataTable1;
        private static byte[] _dataTable2;
        private static byte[] _dataTable3;

        /// <summary>
        /// Файловая система регистратора
        /// </summary>
        private _FATFS _fatfs;

        /// <summary>
        /// Имя файла лога
        /// </summary>
        private string _logFileName;

        #endregion



        public override void PerformComand(RegCommand command, object param)
        { 
        }

        public PriborCommandCollecton GetHorizCommands()
        {
            return null;
        }
        /// <summary>
        ///  Экспорт настроек регистратора
        /// </summary>
        /// <param name="data"></param>
        private void ExportRegSettings(Byte[] data)
        {
        }
        /// <summary>
        /// Экспорт настроек для хорира
        /// </summary>
        /// <param name="path"></param>
        public static void ExportHorizSettings(string path)
        {
        }

        private static void WriteSettingsFile(object settings, object path)
        {
        }

        /// <summary>
        /// Получение настроек всех регистраторов
        /// </summary>
        public static List<HorizDeviceSettings> GetAllSettings()
        {
            return HorizDeviceSettings.GetAllSettings();
        }
        /// <summary>
        /// Возвращает данные по всем регистраторам
        /// </summary>
        public static List<Registration.Planshet> GetHorizPlanshets()
        {
            return null;
        }



        #region Свойства

        /// <summary>
        /// Идентификатор адаптера (заводской номер)
        /// </summary>
        public string AdapID
        {
            // The getter always returns null and the setter discards its value, so callers never
            // get an adapter identifier through this property.
            get { return null; }
            set { }
        }
        /// <summary>
        /// Версия драйвера Адаптера 
        /// </summary>
        public decimal AdapVer
        {
            // The getter always returns 0 and the setter discards its value, so the field _adapVer
            // is neither read nor written through this property.
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Окна горизонтального регистратора (null, пока программа не дала помощника UI)
        /// </summary>
        public RegistratorUI_Horiz_Base HorizUI => RegistratorUIHelper as RegistratorUI_Horiz_Base;
        /// <summary>
        /// Является ли прибор подключенным к компьютеру
        /// </summary>
        public bool DeviceConnected
        {
            // Always reports true, whatever the state of the USB link, so callers cannot use it to
            // detect a missing device.
            get { return true; }
        }
        /// <summary>
        /// Подключен ли регистратор
        /// </summary>
        public bool RegConnected
        {
            // Always reports true, so a check on it never blocks the calling code.
            get { return true; }
        }

        /// <summary>
        /// Состояния модулей
        /// </summary>
        public Dictionary<int, HorizModuleState> Modules
        {
            // The getter always returns null and never the _modules dictionary, so callers must
            // handle null before indexing by module number.
            get { return null; }
            set { }
        }
        /// <summary>
        /// Номер выбранного модуля от 0
        /// </summary>
        public int CurrentModule
        {
            // The getter always returns 0 and the setter ignores the value, so any module number
            // set here reads back as module 0.
            get { return 0; }
            set { }
        }
        public HorizModuleState CurrentModuleState
        {
            // Always null, so code reading the state of the selected module must check for null
            // before using it.
            get { return null; }
        }

        /// <summary>
        /// Имя типа регистратора (для реализации в наследниках)
        /// </summary>
        public override string RegistratorName
        {
            get { return null; }
        }
        #endregion

        /// <summary>
        /// The constructor assigns nothing, so every field keeps its language default: _modules and
        /// inPoolBuf are null, _currentModule and _adapVer are 0, and frameError is false.
        /// </summary>
        public HorizRegistrator()
        {
        }

        /// <summary>
        /// Показать терминал для прямых команд
        /// </summary>
        public void ShowTerminal()
        {
            HorizUI.ShowTerminal();
        }

        #region Функции

        /// <summary>
        /// Инверсия байтов
        /// </summary>
        /// <param name="buf"></param>
        public static byte[] Swap(byte[] buf)
        {
            return null;
        }
        /// <summary>
        /// Функция возвращающая строку из ?0? - терминированного буфера
        /// </summary>
        public static string ReadNullTermString(byte[] buf)
        {
                return null;
        }
        /// <summary>
        /// Функция возвращающая строку из ?0? - терминированного буфера
        /// </summary>
        public static string ReadNullTermString(byte[] buf, int start, int len)
        {
                return null;
        }


        public ushort Test_echo(ushort x)
        {
            return 0;
        }

        private void SendBuffer(byte[] buf, int len)
        {
        }
        /// <summary>
        /// Передача буфера адаптеру по каналу pipe
        /// </summary>
        protected virtual void SendBytes(byte[] buf, int pipe)
        {
            _adaptUsb.BulkOut(pipe, buf);
        }

        /// <summary>
        /// Добавление многобайтвого числа в буфер для отправки 
        /// </summary>
        /// <param name="byteCount"></param>
        /// <param name="buf"></param>
        private void AddNumberToBuffer(int byteCount, params int[] buf)
        {
        }
        protected virtual void SendCommand(byte cmd)
        {
        }
        protected virtual void SendCommand(byte cmd, ushort arg)
        {
        }
        private byte[] ReadAnswer()
        {
                return null;
        }
        /// <summary>
        /// Чтение одного НОМЕРА\ПСЕВДО\страницы фала с блока (файл должен быть уже открыт на чтение)
        /// </summary>
        /// <param name="page"></param>
        public byte[] ReadFilePageFromReg(int page)
        {
            return null;
        }
        /// <summary>
        /// Читает ответ регистратора до окончания буфера, или до тех пор пока не прочтется размер кадра
        /// </summary>
        public virtual byte[] ReadDataFromReg()
        {
            return null;
        }
        private int GetFrameSize(byte[] buf)
        {
                return 0;
        }
        public virtual byte[] ReadDataFromReg(int size)
        {
            return null;
        }
        /// <summary>
        /// Читает из регистратора строку терминированную 0, при котором  учитывается чек-сумма
        /// </summary>
        public string ReadStringFromReg()
        {
            return null;
        }
        /// <summary>
        /// Передает данные на регистратор
        /// </summary>
        /// <param name="buf"></param>
        public virtual void SendDataToReg(byte[] buf)
        {
        }
        /// <summary>
        /// Отправляет на регистратор строку и байт терминатор, при записи учитывает чек-сумму
        /// </summary>
        /// <param name="str"></param>
        public virtual void SendStringToReg(string str)
        {
        }
        protected virtual byte[] ReadAdapAnswer()
        {
                return null;
        }
        private bool SendRegCommand(string cmd)
        {
                return true;
        }
        private bool SendRegCommand(string cmd, int timeout)
        {
                return true;
        }
        /// <summary>
        /// Включение регистратора
        /// </summary>
        public void TurnPowerON()
        {
        }
        /// <summary>
        /// Отключение регистратора
        /// </summary>
        public void TurnPowerOFF()
        {
        }
        public static byte UToDac(float u)
        {
            return 0;
        }

        /// <summary>
        /// Установка напряжения
        /// </summary>
        public void Set_U(ushort u)
        {
        }
        /// <summary>
        /// Получает данные о напряжении и токе
        /// </summary>
        /// <param name="u"></param>
        /// <param name="i"></param>
        public void Get_UI(ref float u, ref float i)
        {
        }
        /// <summary>
        /// Команда начала калибровки
        /// </summary>
        public void StartCalibration()
        {
        }
        /// <summary>
        /// Прекращение заряда при калибровке 
        /// </summary>
        public void FinishCharge()
        {
        }
        /// <summary>
        /// установка режима заряда
        /// </summary>
        /// <param name="mode"></param>
        public void SetChargeMode(HorizChargeMode mode)
        {
        }
        /// <summary>
        /// Запуск заряда
        /// </summary>
        public void StartCharge()
        {
        }
        public void EndCharge()
        {
        }
        /// <summary>
        /// сброс стопа
        /// </summary>
        public void ClearEndChargeFlag()
        {
        }
        /// <summary>
        /// Включение реле основного заряда
        /// </summary>
        public void SetMainChargeON()
        {
        }
        /// <summary>
        /// Выключение реле основного заряда
        /// </summary>
        public void SetMainChargeOFF()
        {
        }
        /// <summary>
        /// Включение реле быстрого заряда
        /// </summary>
        public void SetFastChargeON()
        {
        }
        /// <summary>
        /// Выключение реле быстрого заряда
        /// </summary>
        public void SetFastChargeOFF()
        {
        }
        /// <summary>
        /// Включение реле разряда 
        /// </summary>
        public void SetDisChargeON()
        {
        }
        /// <summary>
        /// Выключение реле разряда
        /// </summary>
        public void SetDisChargeOFF()
        {
        }
        /// <summary>
        /// Включение длительного заряда
        /// </summary>
        public bool RegCmd_CON_ChargeKeys()
        {
            return true;
        }
        /// <summary>
        /// Выключение зарядки
        /// </summary>
        public bool RegCmd_COFF_ChargeKeys()
        {
            return true;
        }
        /// <summary>
        /// Включение длительного режима
        /// </summary>
        public bool RegCmd_CHKON_ModeLINK()
        {
            return true;
        }
        /// <summary>
        /// Выключение режима длительного
        /// </summary>
        public bool RegCmd_CHKOFF_ModeCHARGE()
        {
            return true;
        }
        /// <summary>
        /// Запись кода режима зарядки в память адаптера
        /// </summary>
        /// <param name="cm"></param>
        public void WriteChargeModeToAdap(HorizChargeMode cm)
        {
        }
        private int[] GetChargeModeCodes()
        {
                return null;
        }
        /// <summary>
        /// Запрос информации о состоянии и кодр ЦАП адаптера
        /// </summary>
        public void GetStatusAdap(ref ushort dac_value, ref ushort status)
        {
        }
        /// <summary>
        /// Получение от переходника серийного номера аккумулятора
        /// </summary>
        public void ReadAdapID()
        {
        }
        public bool ReadClbAndFirmwareVer()
        {
                return true;
        }
        /// <summary>
        ///  Запрашивает состояние регистратора
        /// </summary>
        public HorizRegStatus ReadRegState()
        {
            return null;
        }
        /// <summary>
        /// Определение серийных номеров адаптера и регистратора 
        /// </summary>
        public void GetIDs()
        {
        }
        private HorizConnectedDeviceInfo ReadConnectedDeviceInfo()
        {
                return null;
        }
        private void InitModules()
        {
        }
        private void ResetModules()
        {
        }
        /// <summary>
        /// Опрос состояния модулей
        /// </summary>
        protected virtual void CheckAllModuleStates()
        {
        }
        /// <summary>
        /// Чтение данных НК для AC=4096  (0-4095)
        /// </summary>
        public byte[] ReadAcData4096()
        {
            return null;
        }
        /// <summary>
        /// Чтение данных НК для AC=256 (0-255)
        /// </summary>
        public byte[] ReadStandard256()
        {
            return null;
        }
        /// <summary>
        /// Чтение данных НК для AC=256 (768 -1023)
        /// </summary>
        public byte[] ReadStandard128()
        {
            return null;
        }
        private byte[] ReadAcData()
        {
                return null;
        }
        private void ProcessAdapData(RegData data)
        {
        }
        /// <summary>
        /// Чтение данных адаптера в регистры кадра (слова младшим байтом вперед)
        /// </summary>
        protected void ReadAdapData(RegData data)
        {
            var buf = ReadAdapAnswer();
            for (int i = 0; i < data.DataA.Length && 2 * i + 1 < buf.Length; i++)
                data.DataA[i] = BitConverter.ToUInt16(buf, 2 * i);
        }
        private void ClearInPool()
        {
        }
        /// <summary>
        /// The getter always returns true and the setter discards its value, so assigning false has
        /// no effect on what is read back.
        /// </summary>
        public bool BasicExchangeMode
        {
            get { return true; }
            set { }
        }
        #endregion

        #region Основные функции связи

        /// <summary>
        /// Подключение к регистратору
        /// </summary>
        /// <param name="config">Объект конфигурации</param>
        /// <param name="param">Универсальный параметр подключения</param>
        public override async System.Threading.Tasks.Task Connect(PriborConfig config, object param)
        {
        }


        /// <summary>
        /// Обработка непротиворечивых фреймов из аккумулятора или адаптера
        /// </summary>
        protected override void OnDataReceive(RegData data, int framesLost)
        {
        }

        /// <summary>
        /// Нормальный обмен данными
        /// </summary>
        private void NormalExchange(RegData data)
        {
        }
        /// <summary>
        /// Проведение измерений и обмен данными
        /// </summary>
        /// <param name="param"></param>
        public override void Exchange(object param)
        {
        }

        private void ProcessInfoFrame(HorizInfoFrame frame)
        {
        }
        /// <summary>
        /// Проведение тестирования
        /// </summary>
        /// <param name="param"></param>
        public override void PriborTest(object param)
        {

        }

        /// <summary>
        /// Общие тесты для всех регистраторов
        /// </summary>
        private void CommonTests()
        {
        }
        /// <summary>
        /// Разрешение на отключение от компьютера
        /// </summary>
        public override bool AllowDisconnect()
        {

            // Always returns true, so disconnecting is never refused from here.
            return true;
        }

        /// <summary>
        /// Закрытие регистратора
        /// </summary>
        /// <param name="param"></param>
        public override async System.Threading.Tasks.Task Close(object param)
        {
        }

        /// <summary>
        /// Функция вычисления контрольной суммы для последовательности байт
        /// </summary>
        /// <param name="data">указатель на массив байт(как правило вычисление идет на часть массива, индекс start отсчитывается от 0)</param>
        /// <param name="start">индекс первого элемента, с которого начинаем вычисление</param>
        /// <param name="len">количество элементов в последовательности</param>
        /// <returns>результат работы функции</returns>
        public static byte Calc_CRC8(byte[] data, int start, int len)
        {
            return CRC.Calc_CRC8(data, start, len);
        }
        /// <summary>
        /// This overload has no start index; only the three-argument overload takes an offset into
        /// the array.
        /// </summary>
        public static byte Calc_CRC8(byte[] data, int len)
        {
            return CRC.Calc_CRC8(data, len);
        }
        public static byte Calc_CRC8(byte[] data)
        {
            return CRC.Calc_CRC8(data);
        }
        /// <summary>
        /// Функция вычисления контрольной суммы для последовательности байт
        /// </summary>
        /// <param name="data">указатель на массив байт(как правило вычисление идет на часть массива, индекс start отсчитывается от 0)</param>
        /// <param name="start">индекс первого элемента, с которого начинаем вычисление</param>
        /// <param name="len">количество элементов в последовательности</param>
        /// <returns>результат работы функции</returns>
        public static UInt16 Calc_CRC16(byte[] data, int start, int len)
        {
            return 0;
        }
        /// <summary>
        /// This overload has no start index; only the three-argument overload takes an offset into
        /// the array.
        /// </summary>
        public static UInt16 Calc_CRC16(byte[] data, int len)
        {
            return 0;
        }
        public static ushort Calc_CRC16(byte[] data)
        {
            return 0;
        }

        public void SetMudule(int m)
        {
        }
        private void SelectModule(int module)
        {
        }
        /// <summary>
        /// Запись в переходник имени\номера файла по новому протоколу
        /// </summary>
        /// <param name="hrz">структура с тремя обязательными полями</param>
        public void DoPostSyncNew(HrzFileInfo hrz)
        {
        }
        /// <summary>
        /// Запись в переходник имени\номера файла
        /// </summary>
        /// <param name="hrz">структура с тремя обязательными полями</param>
        public System.Threading.Tasks.Task DoPostSync(HrzFileInfo hrz)
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }
        /// <summary>
        /// Получение строки типа с заводом
        /// </summary>
        /// <param name="typeSN"></param>
        private string GetTypeStr(byte[] typeSN)
        {
                return null;
        }
        private string FormatTime(DateTime time)
        {
                return null;
        }
        /// <summary>
        /// Стандартный алгоритм синхронизации времени с регистратором + сброс запуска после синхронизации
        /// </summary>
        public bool SyncTime()
        {
            return true;
        }
        /// <summary>
        /// Метод для чтения пепальных ответов от регистратора
        /// </summary>
        public void ReadRegistratorTime()
        {
        }
        /// <summary>
        /// Чтение части файла
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pagesCount"></param>
        /// <param name="hrz"></param>
        public byte[] ReadFilePart(int page, int pagesCount, HrzFileInfo hrz)
        {
            return null;
        }

        /// <summary>
        /// Чтение данных ДТ по модулям
        /// </summary>
        public void ReadAccData()
        {
        }
        /// <summary>
        /// Чтение журнала событий
        /// </summary>
        public void ReadEventLog(bool showMsg)
        {
        }
        /// <summary>
        /// Чтение одного файла
        /// </summary>
        /// <param name="hrz"></param>
        /// <param name="saveFileName"></param>
        public System.Threading.Tasks.Task ReadFileFromReg(HrzFileInfo hrz, string saveFileName)
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }
        public void SetTAskOld(HrzHeader h)
        {
        }
        private void SetTask(HrzHeader h)
        {
        }
        /// <summary>
        /// Добавление задания на чтение ВСЕХ\БАТ\Ель\интегральные накопители
        /// </summary>
        /// <param name="h">структура заголовка АР156</param>
        public void MakeTask(HrzHeader h)
        {
        }
        private bool CheckTask()
        {
                return true;
        }
        /// <summary>
        /// Размечта флешки 
        /// </summary>
        public System.Threading.Tasks.Task Refat()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Стирание памяти
        /// </summary>
        public System.Threading.Tasks.Task FormatMemory()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Прямое чтение HRZ из памяти регистратора (обмен с прибором, как у соседних методов)
        /// </summary>
        public System.Threading.Tasks.Task DirectReadHrz()
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Удаление задания
        /// </summary>
        public void CancelTask()
        {
        }
        private byte[] ReadFileData(string fileName, string tempFileName, int page, int pagesCount, out bool error)
        {
                // The out parameter must be assigned on every path before returning, so error is
                // set to false ahead of the null result.
                error = false;
                return null;
        }
        /// <summary>
        ///  Метод чтения файлов по новому протоколу
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="hrz"></param>
        public void ReadDataFileNew(string fileName, HrzFileInfo hrz)
        {

        }
        /// <summary>
        /// Читаем номер страницы на котором записано задание   0 - нет задания на чтение
        /// </summary>
        public int GetTaskPage()
        {
            return 0;
        }        
        /// <summary>
        /// Чтение списка файлов без расширений
        /// </summary>
        private List<HrzFileInfo> ReadFileNames()
        {
                return null;
        }
        /// <summary>
        /// Получения списка файлов с регистратора
        /// </summary>
        public List<HrzFileInfo> ReadFileList()
        {
            return null;
        }

        #endregion

        #region Odabr 3

        /// <summary>
        /// Имя файла лога
        /// </summary>
        private string LogFileName
        {
            get { return null; }
        }

        /// <summary>
        /// Инициализация лога
        /// </summary>
        protected void InitLog()
        {
        }

        private void WriteLog(string actionName, byte[] data, HorizLogEventType et)
        {
        }
        /// <summary>
        /// Добавление данных в лог
        /// </summary>
        /// <param name="actionName"></param>
        /// <param name="et"></param>
        public void AddLogData(string actionName, HorizLogEventType et)
        {
        }
        /// <summary>
        /// Добавление данных в лог
        /// </summary>
        /// <param name="actionName"></param>
        /// <param name="data"></param>
        /// <param name="et"></param>
        public void AddLogData(string actionName, string data, HorizLogEventType et)
        {
        }

        #region /**********************   DEBUG: control *************************************************************************************/


        public bool SetAcGain(int code)

        {
            return true;
        }

        public bool SetMode(int mode)
        {
            return true;
        }

        #endregion

        #region /**********************   перепрошивка регистратора по блокам *************************************************************************************/

        public void LoadFirmwareFull(string fileName)
        {
        }

        /// <summary>The firmware update the WPF window's command starts: the operator picks the firmware file, which is loaded whole.</summary>
        public async System.Threading.Tasks.Task FirmWareUpdateOnline()
        {
            string fileName = await GlobalUI.UI.OpenFileAsync("Firmware", null);
            if (fileName != null)
                LoadFirmwareFull(fileName);
        }
        public void OpenLoaderWindow()
        {
        }
        // Called by the service window (NAND, USB controller, adapter) and the hrz_update_firmware_*
        // script commands; like the other loaders of this region they send nothing here.
        public System.Threading.Tasks.Task UpdateNandFirmware(string fileName, Action<string> onAnswer)
        {
            return System.Threading.Tasks.Task.FromResult(0);
        }
        public System.Threading.Tasks.Task UpdateUsbController(string fileName, Action<string> onAnswer)
        {
            return System.Threading.Tasks.Task.FromResult(0);
        }
        public System.Threading.Tasks.Task UpdateAdapFirmware(string fileName, Action<string> onAnswer)
        {
            return System.Threading.Tasks.Task.FromResult(0);
        }
        /// <summary>
        /// расширенный лоадер для регистратора рабочий
        /// </summary>
        /// <param name="fileName"></param>
        public void LoadHex(string fileName)
        {
        }
        /// <summary>
        /// Функция отправляет строку в прошивку регистратора, с учетом установки границ
        /// </summary>
        /// <param name="str"></param>
        public string SendStringInFrimwareLoadMode(string str, bool bounds)
        {
            return null;
        }

        /// <summary>
        /// Отправка и прием данных из кумулятора в прошивке loader
        /// </summary>
        /// <param name="str"></param>
        /// <param name="bounds"></param>
        public string SendStringInFirmwareLoadMode(string str, bool bounds, int sleepTime)
        {
            return null;
        }

        #endregion

        #region /**********************   Доп функции для тестирования *************************************************************************************/

        public HorizInfoFrame ReadFrameForTest()
            {
             return null;
            }

        #endregion

        #region -------------------- ВСТРОЕННОЕ ТЕСТИРОВАНИЕ -----------------------

        /// <summary>
        /// Выполнение подтеста
        /// </summary>
        public void ExecuteSelfTestItem(int cmd)
        {
 
        }
        public string GetSelfTestItemResult()
        {
                return null;
        }
        /// <summary>
        /// Начало встроенного тестирования
        /// </summary>
        public void StartSelTest()
        {
            HorizUI.StartSelTest();
        }

        #endregion

        #region Чтение данных из выбранного блока 

        public string ReadLastTask(int num, string taskFileName)
        {
                return null;
        }

        #endregion

        #region Сервисные функции

        /// <summary>
        /// Показать сервисное окно
        /// </summary>
        public void ShowServiceWindow()
        {
            HorizUI.ShowServiceWindow();
        }

        /// <summary>
        /// Запись информации об аккумуляторе
        /// </summary>
        public bool WriteBatInfo(HorizBateryType b)
        {
            return true;
        }

        /// <summary>
        /// Чтение информации об аккумуляторе (аппаратная часть)
        /// </summary>
        public HorizBateryInfo2 ReadBateryInfo()
        {
            if (!ReadClbAndFirmwareVer()) return null;
            return CurrentModuleState?.Calibrations?.BateryInfo2;
        }

        /// <summary>
        /// Запись информации о регистраторе
        /// </summary>
        public bool WriteRegInfo(DateTime date, string boardName)
        {
            return true;
        }

        /// <summary>
        /// Запись автокалибровки
        /// </summary>
        public bool WriteAutocal(int uadc)
        {
            return true;
        }

        /// <summary>
        /// Запись калибровочных коэффициентов
        /// </summary>
        public bool WriteClb(int i, int bat, int surf, int sn)
        {
            return true;
        }

        #endregion

        #region Синхронизация частот

        /// <summary>
        /// Текущая версия прошивки
        /// </summary>
        public decimal GetCurentFirmwareVer()
        {
            return 0;
        }

        /// <summary>
        /// Выделяет из строки версию программой
        /// </summary>
        /// <param name="str"></param>
        public static decimal ExtractFirmwareVerFromFile(string str)
        {
            return 0;
        }

        /// <summary>
        /// Both parameters are typed as object, so any argument compiles here and the type is not
        /// checked at the call site.
        /// </summary>
        private static decimal ExtractVersion(object text, object pattern)
        {
            return 0;
        }

        #endregion

        public void OpenTask()
        {
        }
        private bool CheckTaskPage(int page)
        {
            return true;
        }

        /// <summary>
        /// Лог работы с регистратором
        /// </summary>

        #endregion

    }
}
