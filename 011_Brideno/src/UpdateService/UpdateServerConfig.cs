using Brideno.Standard.Attributes;
using Brideno.UpdateService;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Xml.Serialization;

namespace Brideno.UpdateService
{
    /// <summary>
    /// Конфигурация сервера обновлений
    /// </summary>
    public class UpdateServerConfig : GlobalizedObject
    {
        /// <summary>
        /// Guards lazy loading in Instance and file writes in Save, so two threads cannot load or
        /// write at the same time.
        /// </summary>
        static object locker = new object();

        static UpdateServerConfig _inst;

        /// <summary>
        /// Путь к папке с настройками
        /// </summary>
        [DisplayName("Папка с настройками"), Editor(typeof(FolderTypeEditor), typeof(UITypeEditor)), FolderSelectEditor]
        public string SettingsPath { get; set; }
        /// <summary>
        /// Путь к папке с лицензиями
        /// </summary>
        [DisplayName("Папка с лицензиями"), Editor(typeof(FolderTypeEditor), typeof(UITypeEditor)), FolderSelectEditor]
        public string LicencePath { get; set; }
        /// <summary>
        /// Путь к обновлению ядра
        /// </summary>
        [DisplayName("Путь к обновлению ядра")]
        public string CoreUpdateFile { get; set; }
        /// <summary>
        /// Путь к обновлению ядра 3.1
        /// </summary>
        [DisplayName("Путь к обновлению ядра 3.1")]
        public string CoreUpdateFile31 { get; set; }
        /// <summary>
        /// Локальная папка для хранения файлов планшетов
        /// </summary>
        [DisplayName("Локальная папка сайта")]
        public string PltDownloadLocalPath { get; set; } = ".";
        /// <summary>
        /// Ссылка к серверу для загрузки обновлений
        /// </summary>
        [DisplayName("Web адрес планшетов")]
        public string PltDownloadLink { get; set; } = "http://localhost:17401";
        /// <summary>
        /// Пароли
        /// </summary>
        [Description("Пользователи разделяются точкой с запятой, имя от пароля - двоеточием. Имя пользователя только в нижнем регистре. Пример: admin:12345; user1:456; user2:000")]
        [DisplayName("Пароли")]
        public string Pass { get; set; }
        /// <summary>
        /// Папка с файлами прошивки горизонтали
        /// </summary>
        [DisplayName("Папка прошивкой горизонтали"), Editor(typeof(FolderTypeEditor), typeof(UITypeEditor)), FolderSelectEditor]
        public string HorizFirmwarePath { get; set; }
        /// <summary>
        /// Строка подключения к БД
        /// </summary>
        public string DbConnectionString { get; set; }

        /// <summary>
        /// Имя файла конфигурации
        /// </summary>
        [XmlIgnore]
        public static string FileName { get; set; }

        /// <summary>
        /// Сохранить конфигурацию
        /// </summary>
        public static void Save()
        {
            lock (locker)
            {
                // Reading Instance loads the configuration (and sets FileName) if it is not cached.
                UpdateServerConfig inst = Instance;
                // FileMode.Create truncates any existing file before serializing, so a failure
                // midway leaves a partial file.
                using (FileStream xmlFile = new FileStream(FileName, FileMode.Create))
                {
                    new XmlSerializer(typeof(UpdateServerConfig)).Serialize(xmlFile, inst);
                }
            }
        }

        /// <summary>
        /// Создание копии конфигурации
        /// </summary>
        /// <returns></returns>
        public static UpdateServerConfig GetClone()
        {
            // MemberwiseClone copies each field; every property is a string, so edits to the clone
            // replace values without touching the live instance.
            return (UpdateServerConfig)Instance.MemberwiseClone();
        }

        /// <summary>
        /// Заменить образец конфигурации
        /// </summary>
        /// <param name="cfg"></param>
        public static void NewConfig(UpdateServerConfig cfg)
        {
            // The new instance is not written to disk; Save must be called to persist it. The
            // assignment does not take the lock.
            _inst = cfg;
        }

        /// <summary>
        /// Перезагрузка конфигурации
        /// </summary>
        public static void Reload()
        {
            // Only clears the cached instance; the file is read again on the next Instance access.
            _inst = null;
        }

        /// <summary>
        /// Образец конфигурации
        /// </summary>
        [XmlIgnore]
        public static UpdateServerConfig Instance
        {
            get
            {
                lock (locker)
                {
                    if (_inst == null)
                    {
                        try
                        {
                            // FileName is assigned here on every load attempt, even when the open
                            // fails, so a later Save writes to this path after a fallback to
                            // defaults.
                            FileName = Path.Combine(RegPaths.App, "UpdateConf.xml");
                            using (FileStream xmlFile = new FileStream(FileName, FileMode.Open))
                            {
                                _inst = (UpdateServerConfig)new XmlSerializer(typeof(UpdateServerConfig)).Deserialize(xmlFile);
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.LogError(e, "[UpdateServerConfig]");
                            // Any failure, whether a missing file, a locked file or malformed XML,
                            // yields a default instance, so Instance never returns null and never
                            // throws for load errors.
                            _inst = new UpdateServerConfig();
                        }
                    }
                    return _inst;
                }
            }
        }

    }

}
