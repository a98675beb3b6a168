/*
 * Models a GDF file as a binary header followed by data frames of equal size. GDFHeader builds its
 * channel list through AddChanel, which places each channel directly after the previous one and
 * keeps PacketLen equal to the summed channel sizes. MakeScripts then turns the collected aliases
 * and acoustic settings into the Scenario, ServerVaribles and Party strings. GetBytes serialises
 * the header and Load reads the same layout back. Load then parses ServerVaribles and Party into
 * TclElement trees, which split brace-grouped text into named sub-elements recursively.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Brideno
{
    /// <summary>
    /// Thrown when a stream does not start with the GDF signature and when GetChanelInfo finds no
    /// channel with the requested name.
    /// </summary>
    public class GDFException : Exception
    {
        public GDFException(string message):base(message)
        {

        }
    }

    /// <summary>
    /// Представляет GDF-файл
    /// </summary>
    public abstract class GDF
    {
        /// <summary>
        /// Created at declaration, so Header and Data already exist when a subclass constructor
        /// body runs; GDWriter adds its depth channel to this header in its constructor.
        /// </summary>
        protected GDFHeader _Header = new GDFHeader();
        /// <summary>
        /// GDFReader fills each entry with one raw frame of Header.DataSize bytes, and
        /// GDWriter.Write writes the entries back unchanged in list order.
        /// </summary>
        protected List<byte[]> _Data = new List<byte[]>();

        /// <summary>
        /// Заголовок GDF
        /// </summary>
        public GDFHeader Header
        {
            get { return _Header; }
        }

        /// <summary>
        /// Данные
        /// </summary>
        public List<byte[]> Data
        {
            get { return _Data; }
        }

        protected GDF()
        {
        }
    }



    /// <summary>
    /// Представляет заголовок GDF-файла
    /// </summary>
    public class GDFHeader
    {


        #region Свойства шага, времени задержки и начала

        /// <summary>
        /// Источник
        /// </summary>
        public string Source
        {
            get { return _Source; }
            set { _Source = value; }
        }

        /// <summary>
        /// Раскрытые переменные ServerVarbles
        /// </summary>
        public TclElement ServerVariblesTcl
        {
            get { return _ServerVariblesTcl; }
        }

        /// <summary>
        /// Раскрытые переменные Party
        /// </summary>
        public TclElement PartyTcl
        {
            get { return _PartyTcl; }
        }

        /// <summary>
        /// Both trees stay null until Load runs; MakeScripts and the string setters do not rebuild
        /// them.
        /// </summary>
        private TclElement _ServerVariblesTcl;
        private TclElement _PartyTcl;

        /// <summary>
        /// Шаг
        /// </summary>
        public double Step = 0.2;

        #endregion


        #region Переменные и свойства
        /// <summary>
        /// Load replaces this with the three bytes it reads and throws unless they spell "GDF".
        /// </summary>
        private string _Signature = "GDF";
        /// <summary>
        /// AddChanel recomputes this from scratch as the sum of all channel DataSize values, while
        /// Load takes the stored value as it is.
        /// </summary>
        private int _PacketLen;
        private List<GDFChanelInfo> _ChanelInfo = new List<GDFChanelInfo>();
        private string _Instrument = "МАК";
        private string _Scenario = string.Empty;
        private string _Party = string.Empty;
        private string _ServerVaribles = string.Empty;

        /// <summary>
        /// KOI8-R uses one byte per character, and GetBytes and WriteNullTermString rely on that
        /// when they size buffers and writes from string Length.
        /// </summary>
        private System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("KOI8-R");


        /// <summary>
        /// Сигнатура (всегда равно "GDF")
        /// </summary>
        public string Signature
        {
            get { return _Signature; }
        }

        /// <summary>
        /// Количество каналов
        /// </summary>
        public int NumChanels
        {
            // Derived from the list, so it stays in step with channels added by AddChanel or by
            // Load.
            get { return ChanelInfo.Count; }
        }

        /// <summary>
        /// Длина пакета
        /// </summary>
        public int PacketLen
        {
            get { return _PacketLen; }
        }

        /// <summary>
        /// Список каналов
        /// </summary>
        public List<GDFChanelInfo> ChanelInfo
        {
            get { return _ChanelInfo; }
        }

        /// <summary>
        /// Устройство
        /// </summary>
        public string Instrument
        {
            get { return _Instrument; }
            set { _Instrument = value; }
        }

        /// <summary>
        /// Сценарий
        /// </summary>
        public string Scenario
        {
            get { return _Scenario; }
            set { _Scenario = value; }
        }

        string _Source = "Unknown";

        /// <summary>
        /// Метка
        /// </summary>
        public string Party
        {
            get { return _Party; }
            set { _Party = value; }
        }

        /// <summary>
        /// Переменные сервера
        /// </summary>
        public string ServerVaribles
        {
            get { return _ServerVaribles; }
            set { _ServerVaribles = value; }
        }

        /// <summary>
        /// Длина одного фрейма
        /// </summary>
        public uint DataSize
        {
            get
            {
                // With no channels there is no last channel to read, so a frame is zero bytes
                // long.
                if (NumChanels <= 0)
                    return 0;
                // Channels are packed in order without gaps, so the last channel's end is the
                // frame length; e.g. a FLOAT depth at 0 (4 bytes) plus a 100-element SHORT array
                // at 4 gives 4 + 200 = 204.
                return ChanelInfo[NumChanels - 1].EndPosition;
            }
        }



        /// <summary>
        /// AddChanel appends one script line per channel, in channel order, and MakeScripts emits
        /// them inside the install block, all aliases first and then all apoints.
        /// </summary>
        List<string> ch_aliases = new List<string>();
        List<string> ch_apoints = new List<string>();

        /// <summary>
        /// Both are empty until SetAkkParams runs, and MakeScripts inserts them as they stand.
        /// </summary>
        string akk_params = string.Empty;
        string var_set = string.Empty;

        /// <summary>
        /// Для простоты установки параметров акустики есть эта процедура
        /// </summary>
        /// <param name="begin"></param>
        /// <param name="end"></param>
        /// <param name="delta"></param>
        public void SetAkkParams(int begin, int end, int delta)
        {
            // Example: begin 10, end 510, delta 2 gives var_set("DriverPrefs", "{step 2} {gain 1}
            // {delay 10} {time 500}"); the time value is end minus begin.
            var_set = "var_set(\"DriverPrefs\", \"" +
                '{' + "step " + delta + "" + '}' + " " + '{' + "gain 1" + '}' + " " +
                '{' + "delay " + begin + "" + '}' + " " + '{' + "time " + (end - begin) + "" + '}' + "\");";

            // The same values as a Tcl group: "{ DriverPrefs { {step 2} {gain 1} {delay 10} {time
            // 500} } }". GDFReader.WriteGdt reads step, delay and time back from this group after
            // Load parses it.
            akk_params = @"{" + " DriverPrefs {"
                + " {step " + delta + "" + '}' + " " + '{' + "gain 1" + '}' + " " +
                '{' + "delay " + begin + "" + '}' + " " + '{' + "time " + (end - begin) + "" + '}' + @" } }";
        }
        #endregion

        #region Метод заполнения сценария
        /// <summary>
        /// Заполняет поля Scenario, ServerVaribles и Party согласно переменным сформированным в методе AddChanel
        /// </summary>
        public void MakeScripts()
        {
            // All three strings are rebuilt from empty, so repeated calls give the same text
            // rather than appending. Call this after every AddChanel and SetAkkParams call whose
            // output the scripts should reflect.
            _Scenario = string.Empty;
            _Scenario += "\t" + var_set + "\r\n\r\n";
            _Scenario += "define install ()\r\n{\r\n";

            foreach (string s in ch_aliases)
            {
                _Scenario += "\t" + s + "\r\n";
            }

            foreach (string s in ch_apoints)
            {
                _Scenario += "\t" + s + "\r\n";
            }

            _Scenario += "}";

            _ServerVaribles = string.Empty;

            _ServerVaribles += akk_params;

            _ServerVaribles += " {sync_type {По глубине}} ";
            _ServerVaribles += " {revers 0} ";
            
            _ServerVaribles += " {step 0.2}";

            // Source defaults to "Unknown", and GDFReader sets it to the file name without its
            // extension.
            _Party = "{Источник " + Source + "}";
        }

        /// <summary>
        /// Counts array channels added so far; it numbers their script names from 0 and their
        /// aliases from 1.
        /// </summary>
        int akk_counter = 0;

        /// <summary>
        /// Метод добавления еще одного канала для записи данных
        /// </summary>
        /// <param name="name">Имя канала</param>
        /// <param name="type">Тип данных в канале</param>
        /// <param name="dimention">Размерность массива для записи данных</param>
        public void AddChanel(string name, GDFDataType type, int dimention)
        {
            string scriptname = name;
            string scriptalias = name;
            // Array channels are renamed: the first becomes name "Fast0" with alias "WK1", the
            // next "Fast1" with "WK2". Scalar channels keep the given name for both. The channel
            // is stored under the script name, so GetChanelInfo needs "Fast0" rather than the name
            // passed in.
            if (dimention > 0)
            {
                scriptname = "Fast" + akk_counter.ToString();
                scriptalias = "WK" + (akk_counter + 1).ToString();
                akk_counter++;
            }

            ch_aliases.Add(string.Format("ch_alias (\"{0}\", \"{1}\");",
                scriptalias, scriptname));
            ch_apoints.Add(string.Format("ch_apoint (\"{0}\", 0);",
                scriptalias));

            // The new channel starts where the previous one ends, which keeps the frame packed and
            // makes DataSize the last EndPosition.
            uint pos = NumChanels == 0 ? 0 : ChanelInfo[ChanelInfo.Count - 1].EndPosition;
            ChanelInfo.Add(new GDFChanelInfo(scriptname, type, dimention, pos));
            // PacketLen is reset and summed over every channel, so it matches DataSize for a
            // header built with AddChanel.
            _PacketLen = 0;
            foreach (GDFChanelInfo inf in ChanelInfo)
            {
                _PacketLen += inf.DataSize;
            }
        }
        #endregion

        #region Метод получения GDFChanelInfo по имени
        /// <summary>
        /// Возвращает GDFChanelInfo по имени
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public GDFChanelInfo GetChanelInfo(string name)
        {
            // Linear search: among duplicate names the first match wins, and a missing name throws
            // rather than returning null.
            foreach (GDFChanelInfo info in ChanelInfo)
            {
                if (info.Name == name)
                    return info;
            }
            throw new GDFException("Данные не найдены (" + name + ")");
        }
        #endregion

        #region Методы чтения и записи заголовка
        /// <summary>
        /// Возвращает байтовое представление заголовка
        /// </summary>
        /// <returns></returns>
        public byte[] GetBytes()
        {
            // Size = 3 signature bytes + 4 channel count + 4 packet length = 11, plus 44 per
            // channel, plus each string's length and a zero terminator. E.g. one channel, a
            // 3-character Instrument and three empty strings give 11 + 44 + 4 + 1 + 1 + 1 = 62.
            byte[] result = new byte[
                11 + NumChanels * GDFChanelInfo.ByteCount +
                (Instrument.Length + 1) + (Scenario.Length + 1) +
                (Party.Length + 1) + (ServerVaribles.Length + 1)];

            MemoryStream m = new MemoryStream(result);
            BinaryWriter b = new BinaryWriter(m);

            // BinaryWriter writes straight into m, so direct writes to m and writes through b
            // share one position, and the statement order here is the byte order in the file.
            m.Write(encoding.GetBytes(Signature), 0, 3);
            // Both counts are written as little-endian 32-bit integers, which is how Load reads
            // them back.
            b.Write(NumChanels);
            b.Write(PacketLen);
            for (int i = 0; i < NumChanels; i++)
                b.Write(ChanelInfo[i].GetBytes(), 0, GDFChanelInfo.ByteCount);
            WriteNullTermString(Instrument, m);
            WriteNullTermString(Scenario, m);
            WriteNullTermString(Party, m);
            WriteNullTermString(ServerVaribles, m);
            return result;
        }

        /// <summary>
        /// Writes the string's encoded bytes followed by a zero byte; an empty string becomes just
        /// the terminator.
        /// </summary>
        private void WriteNullTermString(string str, Stream s)
        {
            if (str.Length > 0)
                s.Write(encoding.GetBytes(str), 0, str.Length);
            s.WriteByte(0);
        }

        /// <summary>
        /// Collects bytes up to a zero byte or the end of the stream (ReadByte gives -1), consuming
        /// the terminator. An empty run returns string.Empty without decoding.
        /// </summary>
        private string ReadNullTermString(Stream s)
        {
            List<byte> bytes = new List<byte>();
            while (true)
            {
                int i = s.ReadByte();
                if (i <= 0)
                    break;
                bytes.Add((byte)i);
            }
            if (bytes.Count > 0)
                return encoding.GetString(bytes.ToArray(), 0, bytes.Count);
            return string.Empty;
        }

        /// <summary>
        /// Загружает заголовок из потока
        /// </summary>
        /// <param name="s">Поток, содержащий GDF-заголовок</param>
        public void Load(Stream s)
        {
            // Channels are appended to the existing list, and the alias lists and array counter
            // are left as they are, so loading into a header that already has channels keeps them
            // in front of the loaded ones.
            BinaryReader b = new BinaryReader(s);

            byte[] Sig = b.ReadBytes(3);
            // The three ASCII letters decode the same in code page 1251 as in KOI8-R.
            _Signature = System.Text.Encoding.GetEncoding(1251).GetString(Sig, 0, Sig.Length);
            if (_Signature != "GDF")
                throw new GDFException("Файл не является GDF-файлом");
            int num_c = b.ReadInt32();
            _PacketLen = b.ReadInt32();

            // Each GDFChanelInfo(Stream) reads one 44-byte record, so the stream ends up at the
            // first string.
            for (int i = 0; i < num_c; i++)
                ChanelInfo.Add(new GDFChanelInfo(s));

            // The strings are read in the order GetBytes wrote them; each read stops at its
            // terminator.
            _Instrument = ReadNullTermString(s);
            _Scenario = ReadNullTermString(s);
            _Party = ReadNullTermString(s);
            _ServerVaribles = ReadNullTermString(s);



            // Both trees are named "Root", which turns off the single-group unwrapping in the
            // TclElement constructor at the top level.
            _ServerVariblesTcl = new TclElement("Root", _ServerVaribles);
            _PartyTcl = new TclElement("Root", _Party);
        }
        #endregion
    }

    /// <summary>
    /// Представляет информацию о канале
    /// </summary>
    public class GDFChanelInfo
    {

        System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("KOI8-R");

        /// <summary>
        /// Channel names occupy a fixed 32-byte field in each record: longer names are cut, shorter
        /// ones are zero-padded.
        /// </summary>
        const int NameStringLenght = 32;

        string _Name;
        GDFDataType _Type;
        int _ArrayDimention;
        uint _Position;
        /// <summary>
        /// 44 = 32 name bytes + 4 type + 4 array dimension + 4 position.
        /// </summary>
        static int _ByteCount = 44;


        #region Свойства
        /// <summary>
        /// Возвращает длину пакета для записи GDFChanelInfo
        /// </summary>
        public static int ByteCount
        {
            get { return _ByteCount; }
        }

        /// <summary>
        /// Имя канала
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// Тип данных канала
        /// </summary>
        public GDFDataType DataType
        {
            get { return _Type; }
        }

        /// <summary>
        /// Размерность массива данных
        /// </summary>
        public int ArrayDimention
        {
            get { return _ArrayDimention; }
        }

        /// <summary>
        /// Положение в GDF-файле
        /// </summary>
        public uint Position
        {
            get { return _Position; }
        }

        /// <summary>
        /// Позиция конца данных (Position+DataSize)
        /// </summary>
        public uint EndPosition
        {
            // Offset just past this channel inside a frame; AddChanel uses it as the next
            // channel's Position.
            get { return (uint)(Position + DataSize); }
        }

        /// <summary>
        /// Размер данных в байтах
        /// </summary>
        public int DataSize
        {
            get
            {
                // A dimension of 0 counts as one element; e.g. a scalar FLOAT is 4 bytes, 100
                // SHORTs are 200, and NA or an unknown type gives 0.
                return (ArrayDimention == 0 ? 1 : ArrayDimention) * GetDataSize(DataType);
            }
        }
        #endregion

        #region Конструкторы
        public GDFChanelInfo(string name, GDFDataType type, int dimention, uint position)
        {
            _Name = name;
            _Type = type;
            _ArrayDimention = dimention;
            _Position = position;
        }

        /// <summary>
        /// Reads one record in the layout GetBytes produces: name, type, dimension, position.
        /// </summary>
        public GDFChanelInfo(Stream s)
        {
            BinaryReader b = new BinaryReader(s);
            byte[] n = b.ReadBytes(NameStringLenght);
            // Trim('\0') removes the zero padding from both ends of the fixed-length name.
            _Name = encoding.GetString(n, 0, n.Length).Trim('\0');

            _Type = (GDFDataType)b.ReadInt32();
            _ArrayDimention = b.ReadInt32();
            _Position = b.ReadUInt32();
        }

        #endregion

        #region Реализация запись заголовка в байты
        public byte[] GetBytes()
        {
            byte[] result = new byte[ByteCount];
            MemoryStream m = new MemoryStream(result);
            BinaryWriter b = new BinaryWriter(m);
            string stemp = Name;
            // Cutting to 32 characters keeps the encoded name within the 32-byte field, because
            // KOI8-R writes one byte per character.
            if (stemp.Length > NameStringLenght)
            {
                stemp = Name.Substring(0, NameStringLenght);
            }
            byte[] n = encoding.GetBytes(stemp);
            m.Write(n, 0, n.Length);
            // Jumping to 32 skips the padding whatever the name length; the skipped bytes stay
            // zero because the buffer is new.
            m.Position = NameStringLenght;
            b.Write((int)DataType);
            b.Write(ArrayDimention);
            b.Write(Position);
            return result;
        }
        #endregion

        /// <summary>
        /// Byte size of one element of each type; NA and any unlisted value give 0, which makes
        /// such a channel take no space in the frame.
        /// </summary>
        public static int GetDataSize(GDFDataType dataType)
        {
            switch (dataType)
            {
                case GDFDataType.NA: return 0;
                case GDFDataType.Int32: return 4;
                case GDFDataType.SHORT: return 2;
                case GDFDataType.FLOAT: return 4;
                case GDFDataType.CHAR: return 1;
                case GDFDataType.USHORT: return 2;


                default: return 0;
            }
        }


        /// <summary>
        /// E.g. a scalar FLOAT channel named depth prints "depth [1 of FLOAT]".
        /// </summary>
        public override string ToString()
        {
            return Name + " [" + (ArrayDimention == 0 ? 1 : ArrayDimention) +
                " of " + DataType.ToString() + "]";
        }


    }

    /// <summary>
    /// Представляет элемент Tcl-записи
    /// </summary>
    public class TclElement
    {
        /// <summary>
        /// Public fields expose the same state as Name and SubElements.
        /// </summary>
        public string _Name;

        public string Name
        {
            get { return _Name; }
        }

        public List<TclElement> _SubElements = new List<TclElement>();
        public List<TclElement> SubElements
        {
            get { return _SubElements; }
        }

        /// <summary>
        /// One child gives its Value unwrapped; otherwise each child's Value is wrapped in braces
        /// and followed by a space, and no children give an empty string. E.g. a "delay" element
        /// with child "10" yields "10".
        /// </summary>
        public string VarList
        {
            get
            {
                if (SubElements.Count == 1)
                    return SubElements[0].Value;

                string result = string.Empty;
                foreach (TclElement tcl in SubElements)
                {
                    result += "{" + tcl.Value + "} ";
                }
                return result;
            }
        }

        /// <summary>
        /// Создать объект обрабатывающий метки
        /// </summary>
        public TclElement(string name, string subelements)
        {
            _Name = name;

            // Blank text gives a leaf with no children.
            subelements = subelements.Trim();
            if (subelements == string.Empty)
                return;

            // Text with no braced group becomes one leaf child named by the whole text; e.g.
            // ("step", " 2") gets child "2", so its Value is "step 2" and its VarList is "2".
            List<string> vars = ParseVaribles(subelements);
            if (vars.Count == 0)
            {
                _SubElements.Add(new TclElement(subelements, string.Empty));
                return;
            }
            // Below Root, a single group is opened one level further; e.g. DriverPrefs' text "{
            // {step 2} {gain 1} }" yields one group, and parsing that again gives "step 2" and
            // "gain 1". If the inner text has no groups, the whole text becomes one leaf.
            if (vars.Count == 1 && name != "Root")
            {
                List<string> a = ParseVaribles(vars[0]);
                if (a.Count > 0)
                {
                    vars = a;
                }
                else
                {
                    _SubElements.Add(new TclElement(subelements, string.Empty));
                    return;
                }
            }
            // Each group becomes a child named by its text up to the first space; if a '{' comes
            // before that space, the name runs through the first '}', e.g. "{a b}c d" gives name
            // "{a b}" and rest "c d".
            foreach (string v in vars)
            {
                string vtemp = v.Trim();
                int br = vtemp.IndexOf(' ');
                if (br < 0)
                    br = vtemp.Length;
                int br2 = vtemp.IndexOf('{');
                int br3 = vtemp.IndexOf('}');

                if (br2 >= 0 && br2 < br)
                {
                    br = br3 + 1;
                }

                // A value with no space is taken whole, up to any first closing brace, as the name.
                string name2 = vtemp.Substring(0, br);
                // The rest of the group, with its leading space, goes to the child constructor,
                // which trims it and parses it recursively.
                string subel = vtemp.Substring(br, vtemp.Length - br);
                _SubElements.Add(new TclElement(name2, subel));
            }
        }

        /// <summary>
        /// Раскрытый tcl-скрипт хранящийся в объектах
        /// </summary>
        public string Value
        {
            // A leaf gives its name; one child gives "name childValue"; several give e.g.
            // "DriverPrefs {{step 2} {gain 1} } ", with a space after each child and after the
            // closing brace.
            get
            {
                string res = _Name;

                if (_SubElements.Count == 0)
                    return res;

                res += " ";

                if (_SubElements.Count == 1)
                {
                    res += _SubElements[0].Value;
                }
                else
                {
                    res += "{";
                    foreach (TclElement tcl in _SubElements)
                    {
                        res += "{" + tcl.Value + "} ";
                    }

                    res += "} ";
                }

                return res;
            }
        }

        public override string ToString()
        {
            return _Name + "  " + VarList;
        }

        /// <summary>
        /// Разобрать скрипт на подскрипты в {}
        /// </summary>
        /// <param name="str">Строка в формате {1} {2} {3} {{4} {4}} </param>
        /// <returns>Три элемента 1,2,3,{4} {4}</returns>
        public static List<string> ParseVaribles(string str)
        {
            List<string> res = new List<string>();
            // OpenedDL holds the index of the brace that opened the current top-level group;
            // UnCloseDL counts nested braces still open inside it.
            int OpenedDL = 0;
            int UnCloseDL = 0;
            bool StartRead = false;

            // Text outside braces is skipped, and a group still open at the end of the string is
            // not added.
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (c == '{')
                {
                    if (!StartRead)
                    {
                        OpenedDL = i;
                        StartRead = true;
                    }
                    else
                    {
                        UnCloseDL++;
                    }


                }
                else if (c == '}')
                {
                    // A closing brace at depth zero ends the group; its contents, without the
                    // outer braces, are added.
                    if (UnCloseDL != 0)
                    {
                        UnCloseDL--;
                    }
                    else
                    {
                        res.Add(str.Substring(OpenedDL + 1, i - OpenedDL - 1));
                        StartRead = false;
                    }

                }
            }
            return res;
        }
    }


}
