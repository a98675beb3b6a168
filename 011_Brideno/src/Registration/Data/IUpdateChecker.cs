using System;
using Brideno.BridenoDatabase;

namespace Brideno.Registration.Data
{
    /// <summary>
    /// Интрфейс сервиса проверки обновлений
    /// </summary>
    public interface IUpdateChecker
    {

        /// <summary>
        /// Проверка пароля
        /// </summary>
        bool CheckPass(string user, string pass);

        /// <summary>
        /// Загрузка набора констант калибровки
        /// </summary>
        void LoadConsts(string name, byte[] dcXmlData);

        /// <summary>
        /// Есть ли такие настройки в базе данных
        /// </summary>
        bool HasSettings(string category, string name);

        /// <summary>
        /// Получить настройки
        /// </summary>
        DownloadCacheInfo GetSettings(string category, string name);

        /// <summary>
        /// Загружает часть файла
        /// </summary>
        byte[] LoadPart(DownloadCacheInfo info, int offset);

        /// <summary>
        /// Версия обновления
        /// </summary>
        DateTime CoreUpdateVersion { get; }

        /// <summary>
        /// Получить оболочку
        /// </summary>
        DownloadCacheInfo GetCoreUpdate();

        /// <summary>
        /// Метод проверки подключения (для проверки подключения, так как результат не возвращается 
        /// при работе через Net Remoting)
        /// </summary>
        void CheckConnection();

        /// <summary>
        /// Получение списка планшетов
        /// </summary>
        byte[] GetPlanshetList();

        /// <summary>
        /// Получение списка файлов для обновления
        /// </summary>
        RegFileInfo[] GetFileList();

        /// <summary>
        /// Получить файл
        /// </summary>
        DownloadCacheInfo GetFile(string name);

        /// <summary>
        /// Загружает файл
        /// </summary>
        byte[] LoadFile(string name, int pos, int size);

        /// <summary>
        /// Версия прошивки горизонтали, доступная на сервере
        /// </summary>
        decimal HorizFirmwareVersion { get; }

        /// <summary>
        /// Получение прошивки горизлнтали
        /// </summary>
        /// <param name="regSn">серийный номер и модель регистратора, для которого обновляется горизонталь</param>
        DownloadCacheInfo GetHorizFirmware(decimal curVer, int regSn, string cid);

        /// <summary>
        /// Сохраняет запись о факте обновления атошки
        /// </summary>
        /// <param name="oldVer">старая версия ПО</param>
        /// <param name="newVer">новая версия ПО</param>
        void SaveHorizUpdateStat(decimal oldVer, decimal newVer, int regSn, string cid);

        /// <summary>
        /// Returns the BridenoLicence stored under the given id string on the update service.
        /// </summary>
        BridenoLicence GetLicence(string id);

        /// <summary>
        /// Sends the licence to the update service; the bool result is reported back to the caller.
        /// </summary>
        bool AddLicence(BridenoLicence l);

    }
}
