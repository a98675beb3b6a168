/*
 * Stores a deleted licence as either a MongoDB document or a LINQ to SQL row in the
 * DeletedLicences table. The licence constructor copies PCID and CreateTime, builds a readable
 * description, XML-serializes the whole licence into Data and stamps DeleteTime; ToLicence
 * restores the licence from Data.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using System;
using System.Data.Linq.Mapping;
using System.IO;
using System.Xml.Serialization;

namespace Brideno {
    [Table(Name="DeletedLicences")]
    public class DeletedLicenceDatabaseItem {
        /// <summary>
        /// One serializer shared by every instance and by both conversion directions.
        /// </summary>
        static XmlSerializer serializer = new XmlSerializer(typeof(BridenoLicence));

        //
        // MongoDB
        //

        [BsonId]
        public Guid _ID { get; set; }

        public BridenoLicence ToLicence() {
            // The as cast returns null rather than throwing when the result is not a
            // BridenoLicence.
            return serializer.Deserialize(new MemoryStream(Data)) as BridenoLicence;
        }

        public DeletedLicenceDatabaseItem() {
        }

        public DeletedLicenceDatabaseItem(BridenoLicence l) {
            MemoryStream ms = new MemoryStream();
            PCID = l.PCID;
            CreateTime = l.CreateTime;
            Description = GetLicenceDescription(l);
            serializer.Serialize(ms, l);
            Data = ms.ToArray();
            // DeleteTime uses local time, not UTC.
            DeleteTime = DateTime.Now;
        }

        public static string GetLicenceDescription(BridenoLicence l) {
            string Features = "";
            string[] Modules = l.Features;

            // Features must be non-null; for ["A","B"] the loop builds "A,B," and the Trim below
            // leaves "A,B".
            for (int i = 0; i < Modules.Length; i++ ) {
                Features += Modules[i] + ",";
            }

            if (Features.Length >= 1) {
                Features = Features.Trim(',');
            }

            // The six values fill placeholders 0 to 5 of the localized format string.
            return
                String.Format(LocaleManager.Caption(43296),
                l.PCID,
                l.Organization,
                l.ContactName,
                Features,
                l.ProductName,
                l.ProductType);
        }

        //
        // SQL
        //

        [Column(Name="id", IsPrimaryKey=true, IsDbGenerated=true)]
        public int Id { get; set; }
        [Column(Name="PCID")]
        public string PCID { get; set; }
        [Column(Name="CreateTime")]
        public DateTime CreateTime { get; set; }
        [Column(Name="Description")]
        public string Description { get; set; }
        [Column(Name="Data")]
        public byte[] Data { get; set; }
        [Column(Name="DeleteTime")]
        public DateTime DeleteTime { get; set; }
    }
}
