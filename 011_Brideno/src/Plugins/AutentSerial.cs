/*
 * Describes identification entries, each holding a module address, an identification command, a
 * reply size in bytes, a poll duration and byte offsets, plus a named list that holds them.
 * GetIdCmd turns an entry's settings into a space-separated command string. ReadNum and ReadMnem
 * take a reply as 16-bit words and pick out a serial number and an optional four-character
 * mnemonic. Both copy WordCount words from the given offset and read at fixed byte positions in
 * that copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Brideno.Plugins.ArinaProtocol;
using System.Xml.Serialization;
using System.IO;
using System.Text.RegularExpressions;

namespace Brideno.Plugins
{
    public class KaskadAdditionalIdent : IHasName
    {

        string name;

        [GDisplayName("Название")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        int toolAdr;

        [GDisplayName("Адрес модуля"), TypeConverter(typeof(IntHexTypeConverter))]
        public int ToolAdr
        {
            get { return toolAdr; }
            set { toolAdr = value; }
        }

        int idcmd;

        [GDisplayName("Команда идентификации"), TypeConverter(typeof(IntHexTypeConverter))]
        public int IDCmd
        {
            get { return idcmd; }
            set { idcmd = value; }
        }

        [GlobalizedCategory("Опрос"), GDisplayName("Количество слов в ответе")]
        public int WordCount
        {
            get { return ByteCount / 2; }
            set { ByteCount = value * 2; }
        }

        /// <summary>
        /// The reply size is stored in bytes; WordCount is derived from it, so the default of 132
        /// bytes shows as 66 words, and an odd byte count loses its last byte when halved.
        /// </summary>
        int byteCount = 33 * 4;

        [GDisplayName("Кол-во байт в ответе"), Browsable(false)]
        public int ByteCount
        {
            get { return byteCount; }
            set { byteCount = value; }
        }

        int time = 100;

        [GDisplayName("Длительность опроса, мс")]
        public int Time
        {
            get { return time; }
            set { time = value; }
        }

        int idheader;

        [GlobalizedCategory("Идентификация"), GDisplayName("Заголовок кадра идентификации"), TypeConverter(typeof(IntHexTypeConverter))]
        public int IDHeader
        {
            get { return idheader; }
            set { idheader = value; }
        }

        int idheaderOffset = 0;

        [GDisplayName("Смещение слова с заголовком идентификации, слов"), GlobalizedCategory("Идентификация")]
        public int IDHeaderOffset
        {
            get { return idheaderOffset; }
            set { idheaderOffset = value; }
        }

        

        /// <summary>
        /// Byte offset of the serial number; ReadNum reads 4 bytes past it, so the default of 50
        /// reads bytes 54–55 of the copied reply.
        /// </summary>
        int sNOffset = 25 * 2;

        [GlobalizedCategory("Идентификация"), GDisplayName("Смещение слова с серийным номером, байт")]
        public int SNOffset
        {
            get { return sNOffset; }
            set { sNOffset = value; }
        }

        bool doReadMnem = false;

        [GlobalizedCategory("Идентификация"), GDisplayName("Считывать мнемонику"), TypeConverter(typeof(BooleanTypeConverter))]
        public bool DoReadMnem
        {
            get { return doReadMnem; }
            set { doReadMnem = value; }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// With IDCmd 0x1A and the defaults this yields "0 001A 66 100 ", keeping the trailing
        /// space.
        /// </summary>
        public string GetIdCmd()
        {
            return "0" + " " + IDCmd.ToString("X4") + " " + WordCount + " " + Time + " ";
        }

        /// <summary>
        /// data must hold at least offset + WordCount elements or the copy loop throws; the read
        /// throws too if SNOffset + 6 exceeds WordCount * 2 bytes.
        /// </summary>
        public string ReadNum(ushort[] data, int offset)
        {
            MemoryStream ms = new MemoryStream();
            BinaryReader br = new BinaryReader(ms);
            BinaryWriter bw = new BinaryWriter(ms);
            for (int i = 0; i < WordCount; i++)
                bw.Write(data[i + offset]);
            // BinaryWriter stores each word low byte first, so byte positions map to words as
            // position / 2.
            ms.Position = SNOffset + 4;
            ushort res = br.ReadUInt16();
            return res.ToString();
        }

        /// <summary>
        /// Because IsMatch is not anchored, one matching character anywhere in the four is enough
        /// to accept the whole string.
        /// </summary>
        static Regex mnemRe = new Regex("[0-9,A-Z,a-z,-]+", RegexOptions.Compiled);


        public string ReadMnem(ushort[] data, int offset)
        {
            if (!DoReadMnem)
                return null;

            MemoryStream ms = new MemoryStream();
            BinaryReader br = new BinaryReader(ms);
            BinaryWriter bw = new BinaryWriter(ms);
            for (int i = 0; i < WordCount; i++)
                bw.Write(data[i + offset]);

            // Forty bytes, or 20 words, are needed to cover the four mnemonic bytes at 36–39;
            // shorter replies give null.
            if (ms.Length < 36 + 4)
                return null;

            ms.Position = 36;

            // Reads reply words 18 and 19, each low byte first, as ASCII and upper-cases them.
            string res = Encoding.ASCII.GetString(br.ReadBytes(4)).ToUpper();

            if (!mnemRe.IsMatch(res))
                return null;

            return res;
        }
    }

    [TypeConverter(typeof(ItemsListArrayConvertor))]
    public class KaskadAdditionalIdentItems : IItemsCollection
    {
        List<KaskadAdditionalIdent> items;

        public KaskadAdditionalIdentItems()
        {
            Items = new List<KaskadAdditionalIdent>();
        }

        #region IItemsCollection Members

        public string CollectionName
        {
            get { return "Идентификаторы"; }
        }

        /// <summary>
        /// The copy is made by XML serialization, so only members that serializer writes and reads
        /// are carried over.
        /// </summary>
        public IItemsCollection Clone()
        {
            return Utils.CloneXml(this) as KaskadAdditionalIdentItems;
        }

        public bool DataTypeSupported(Type type)
        {
            return false;
        }

        /// <summary>
        /// Returns the first entry whose Name equals name, or null when none does.
        /// </summary>
        public object GetItem(string name)
        {
            return Items.FirstOrDefault(a => name == (string)a.Name);
        }

        public List<KaskadAdditionalIdent> Items
        {
            get { return items; }
            set { items = value; }
        }

        public System.Collections.IList GetList()
        {
            return Items;
        }

        /// <summary>
        /// New entries start with a default name and the default reply size, poll time and offsets.
        /// </summary>
        public object NewItem()
        {
            return new KaskadAdditionalIdent() { Name = "Идент." };
        }

        #endregion
        public void SomePropertyChanged(System.Windows.Forms.PropertyValueChangedEventArgs e)
        {

        }
    }
}
