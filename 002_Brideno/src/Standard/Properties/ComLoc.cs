namespace Brideno.Standard.Properties
{
    /// <summary>
    /// Messages of the registrators (Vulcan, Gektor, file replay). GainNSet and PorogNSet take
    /// the channel as {0}; callers append the value.
    /// </summary>
    internal static class ComLoc
    {
        public static string Paused => "Пауза";
        public static string Resumed => "Продолжено";
        public static string OpeningFile => "Открытие файла";
        public static string FileIsEmpty => "Файл пуст";
        public static string CanNotOpenFile => "Не удалось открыть файл";
        public static string FileReadStarted => "Чтение файла начато";
        public static string FileReadingStoped => "Чтение файла остановлено";
        public static string EndOfFileReached => "Достигнут конец файла";
        public static string ConnectingToVulcan => "Подключение к Вулкану";
        public static string VulcanConnected => "Вулкан подключен";
        public static string ConnectingToGektor => "Подключение к Гектору";
        public static string GektorConnected => "Гектор подключен";
        public static string ErrCanNotConnectToGektor => "Ошибка: не удалось подключиться к Гектору";
        public static string ErrDrvLoadNoAnswer => "Ошибка загрузки драйвера: нет ответа";
        public static string ErrNoAnswerOn => "Нет ответа на команду ";
        public static string LoadingDriver => "Загрузка драйвера";
        public static string LoadingParams => "Загрузка параметров";
        public static string OSCDriverLoading => "Загрузка драйвера осциллографа";
        public static string OSCDriverRusuming => "Восстановление драйвера";
        public static string ParamC6Set => "Параметр C6 установлен";
        public static string GainNSet => "Усиление канала {0} установлено";
        public static string PorogNSet => "Порог {0} установлен";
        public static string DepthSet => "Глубина установлена";
        public static string ReversSet => "Реверс установлен";
        public static string KMStepSet => "Шаг КМ установлен";
        public static string MMDistanceSet => "Расстояние между ММ установлено";
        public static string TurnOffAktor => "Выключите Актор";
        public static string Settings => "Настройки";
        public static string Voltage => "Напряжение";
        public static string Threshold => "Порог";
        public static string Time => "Время";
        public static string Mks => "мкс";
    }
}
