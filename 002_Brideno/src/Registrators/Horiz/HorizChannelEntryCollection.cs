/*
 * Keeps an ordered list of channel entries and decodes a raw frame by slicing it in list order.
 * Each entry consumes its own byte count and contributes its decoded words to one combined array.
 * The XmlInclude attributes list the concrete entry types so that XML serialization, which Clone
 * relies on, can handle them.
 */
using System;
using System.Linq;

namespace Brideno.Registrators.Horiz
{
    [System.Xml.Serialization.XmlInclude(typeof(TwoBytes8BitUnSig))]
    [System.Xml.Serialization.XmlInclude(typeof(TwoBytes7BitSig))]
    [System.Xml.Serialization.XmlInclude(typeof(ThreeBytes7Bit))]
    [System.Xml.Serialization.XmlInclude(typeof(OneByte))]
    [System.Xml.Serialization.XmlInclude(typeof(TwoBytes8BitSig))]
    [System.Xml.Serialization.XmlInclude(typeof(TwoBytes7BitUnSig))]
    [System.Xml.Serialization.XmlInclude(typeof(Acoustic_12Bit_2in3))]
    [System.Xml.Serialization.XmlInclude(typeof(Acoustic7Bit))]
    [System.Xml.Serialization.XmlInclude(typeof(SAP_10bit_2in3))]
    public class HorizChannelEntryCollection : IItemsCollection
    {
        /// <summary>
        /// If data is shorter than TotalFrameSizeBytes, BinaryReader.ReadBytes returns fewer bytes
        /// at the end of the stream, so later entries receive short or empty slices.
        /// </summary>
        public ushort[] ReadData(byte[] data)
        {
            var retval = new ushort[] { };

            var br = new System.IO.BinaryReader(new System.IO.MemoryStream(data));

            foreach (HorizChannelEntry item in this.Collection)
            {
                byte[] par = br.ReadBytes(item.TotalByteCount);
                // The order of Collection decides which bytes each entry reads, so reordering
                // entries changes how the frame is decoded.
                retval = retval.Concat(item.ReadData(par)).ToArray();
            }

            return retval;
        }

        public int TotalWordCount
        {
            get
            {
                if (this.Collection.Count > 0)
                {
                    return this.Collection.Sum(c => c.TotalWordCount);
                }
                return 0;
            }
        }

        public int TotalFrameSizeBytes
        {
            get
            {
                if (this.Collection.Count > 0)
                {
                    return this.Collection.Sum(c => c.TotalByteCount);
                }
                return 0;
            }
        }

        public HorizChannelEntryCollection()
        {
            this.Collection = new System.Collections.Generic.List<HorizChannelEntry>();
        }

        public System.Collections.Generic.List<HorizChannelEntry> Collection { get; set; }

        /// <summary>
        /// IsSubclassOf is false for HorizChannelEntry itself, so only derived entry types are
        /// accepted.
        /// </summary>
        public bool DataTypeSupported(Type type)
        {
            return type.IsSubclassOf(typeof(HorizChannelEntry));
        }

        public System.Collections.IList GetList()
        {
            return this.Collection;
        }

        public IItemsCollection Clone()
        {
            // The as cast yields null if the XML copy does not come back as this type.
            return this.CloneXml() as HorizChannelEntryCollection;
        }

        public object NewItem()
        {
            return Brideno.Standard.NewItemUICommand.NewHorizChannelEntry;
        }

        public string CollectionName
        {
            get { return uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(22478); }
        }

        public void SomePropertyChanged()
        {

        }

        /// <summary>
        /// Names are compared with exact, case-sensitive equality. The first match wins when names
        /// repeat, and null is returned when none match.
        /// </summary>
        public object GetItem(string name)
        {
            foreach (HorizChannelEntry item in this.Collection)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
