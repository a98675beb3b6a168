/*
 * Keeps a licence as one stored record: the constructor copies the PC ID and creation time into
 * columns, builds a readable description and serializes the whole licence to XML bytes in Data,
 * which ToLicence later turns back into a licence. The class carries LINQ to SQL column mappings
 * for the Licences table and also a MongoDB id in _ID. One static XmlSerializer is shared by both
 * directions.
 */
using System;
using System.Linq;
using System.Data.Linq.Mapping;
using System.Xml.Serialization;
using System.IO;
using MongoDB.Bson.Serialization.Attributes;

namespace Brideno
{
    /// <summary>
    ///     Database item used to store licence.
    /// </summary>
    [Table(Name = "Licences")]
    public class LicenceDatabaseItem
    {
        /// <summary>
        /// Backing field for the MongoDB document id; it is separate from the SQL key in Id and
        /// neither constructor sets it.
        /// </summary>
        private Guid mGUID;
        [BsonId]
        public Guid _ID
        {
            get
            {
                return mGUID;
            }
            set
            {
                mGUID = value;
            }
        }

        /// <summary>
        /// Reads Data as written by the BridenoLicence constructor; Data must not be null, since a
        /// MemoryStream cannot be built on a null buffer.
        /// </summary>
        public BridenoLicence ToLicence()
        {
            // Turns the stored XML bytes back into a licence; the result is null if the XML holds
            // an object that is not a BridenoLicence.
            return LIC_SERIALIZER.Deserialize(new MemoryStream( Data )) as BridenoLicence;
        }

        public LicenceDatabaseItem()
        {
        }

        /// <summary>
        /// Id stays at zero here because the database generates it on insert.
        /// </summary>
        public LicenceDatabaseItem(BridenoLicence l)
        {
            PCID = l.PCID;
            CreateTime = l.CreateTime;
            Description = GetLicenceDescription(l);
            var mem = new MemoryStream();
            LIC_SERIALIZER.Serialize(mem, l);
            Data = mem.ToArray();
        }

        public static string GetLicenceDescription(BridenoLicence l)
        {
            string licenceInfo = "";

            foreach (var i in l.Features)
            {
                // Every feature, the last included, is followed by a separator taken from
                // StringCatalogue.
                licenceInfo = licenceInfo + i + StringCatalogue._6020;
            }

            // Strips outer whitespace, then commas at either end; with no features licenceInfo
            // stays empty.
            licenceInfo = licenceInfo.Trim().Trim(new char[] { ',' });
            return string.Format(StringCatalogue._43296, l.ContactName, l.Organization, l.Admin, licenceInfo, l.ProductName, l.ProductType);
        }


        // Database columns

        private int _Id;

        [Column(Name="id", IsPrimaryKey = true, IsDbGenerated = true)]
        public int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
            }
        }

        private string _PCID;

        [Column(Name = "PCID")]
        public string PCID
        {
            get
            {
                return _PCID;
            }
            set
            {
                _PCID = value;
            }
        }

        private DateTime _CreateTime;

        [Column(Name = "CreateTime")]
        public DateTime CreateTime
        {
            get
            {
                return _CreateTime;
            }
            set
            {
                _CreateTime = value;
            }
        }

        private string _Description;

        [Column(Name = "Description")]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        private byte[] _Data;

        [Column(Name = "Data")]
        public byte[] Data
        {
            get
            {
                return _Data;
            }
            set
            {
                _Data = value;
            }
        }

        /// <summary>
        /// Built once and shared by the constructor and ToLicence.
        /// </summary>
        static XmlSerializer LIC_SERIALIZER = new XmlSerializer(typeof(BridenoLicence));
    }
}
