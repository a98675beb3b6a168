using System;
using System.Xml.Serialization;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using System.IO;

namespace Brideno
{
    /// <summary>
    /// Лицензия в базе данных
    /// </summary>
    public class LicenceDatabaseItem
    {
        /// <summary>
        /// Сериализатор
        /// </summary>
        static XmlSerializer xs = new XmlSerializer(typeof(BridenoLicence));

        /// <summary>
        /// Идентификатор записи
        /// </summary>
        [BsonId()]
        public Guid _ID { get; set; }
        /// <summary>
        /// Идентификатор компьютера пользователя
        /// </summary>
        public string PCID { get; set; }
        /// <summary>
        /// Время создания лицензии
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// Описание лицензии
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Лицензия в виде массива байт
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Конвертировать в лицензию
        /// </summary>
        public BridenoLicence ToLicence()
        {
            // Returns null through "as" if the stored XML is some other type; malformed Data
            // throws.
            return xs.Deserialize(new MemoryStream(Data)) as BridenoLicence;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public LicenceDatabaseItem()
        { }
        /// <summary>
        /// Конструктор
        /// </summary>
        public LicenceDatabaseItem(BridenoLicence l)
        {
            PCID = l.PCID;
            CreateTime = l.CreateTime;
            // Unlike the deleted-licence record, there is no deletion time here; only the creation
            // time is copied from the licence.
            Description = GetLicenceDescription(l);
            MemoryStream ms = new MemoryStream();
            xs.Serialize(ms, l);
            // Data holds the whole licence as XML, which ToLicence can restore. Description is
            // only a readable summary.
            Data = ms.ToArray();
        }
        public static string GetLicenceDescription(BridenoLicence l)
        {
            string opt = "";
            foreach (var f in l.Features)
            {
                opt += f + ", ";
            }
            // The last ", " is removed, so "X, Y, " becomes "X, Y". An empty feature list gives an
            // empty string.
            opt = opt.Trim().Trim(',');
            return string.Format("Name={0} Org={1} Admin={2} Features={3} ProductName={4} ProductType={5}",
                l.ContactName, l.Organization, l.Admin, opt, l.ProductName, l.ProductType);
        }
        public int Id { get; set; }
        
    }
}
