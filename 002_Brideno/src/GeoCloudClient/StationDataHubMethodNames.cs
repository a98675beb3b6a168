#region Using directives


#endregion

namespace Brideno.GeoCloudClient
{
    /// <summary>
    /// Список имен методов в SignalR серверах
    /// </summary>
    public static class StationDataHubMethodNames
    {
        /// <summary>
        /// Проверка соединения
        /// </summary>
        public static string Ping { get { return "Ping"; } }

        /// <summary>
        /// Новых показаний
        /// </summary>
        public static string AskData { get { return "AskData"; } }

        /// <summary>
        /// Новых показаний
        /// </summary>
        public static string NewCurrentData { get { return "NewCurrentData"; } }

        /// <summary>
        /// Сообщение об изменении режима работы
        /// </summary>
        public static string NewWellInfo { get { return "NewWellInfo"; } }

        /// <summary>
        /// Сообщение об изменении информации о планшете
        /// </summary>
        public static string NewPltInfo { get { return "NewPltInfo"; } }

        /// <summary>
        /// Сообщение об изменении картинки планшета
        /// </summary>
        public static string NewPltPicture { get { return "NewPltPicture"; } }

        /// <summary>
        /// Сообщение о новом сообщении чата
        /// </summary>
        public static string ChatMessage { get { return "ChatMessage"; } }

        /// <summary>
        /// Новая картинка изображения с рабочего стола скважины
        /// </summary>
        public static string NewDesktopImage { get { return "NewDesktopImage"; } }

        /// <summary>
        /// Запрос на удалённое управление
        /// </summary>
        public static string RemoteControlAction { get { return "RemoteControlAction"; } }
    }
}
