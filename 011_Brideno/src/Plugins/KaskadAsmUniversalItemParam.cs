/*
 * Holds the polling and identification settings for one instrument on a KascadAsmUniversal line,
 * and a container that pairs the exchange settings with an overall poll cycle. Most members are
 * plain properties with attributes that drive how a property grid groups, labels and hides them.
 * The methods turn these settings into comma-separated text: GetPrmString builds the poll
 * parameter string, and GetIdCmd builds the identification command. SetAdditionalCmdPrm and
 * SetOpenCloseCode write their results into slots 1 and 2 of Libs, so Libs must already have at
 * least three elements before they are called.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Text;
using System.Text.RegularExpressions;

namespace Brideno.Plugins
{
    /// <summary>
    /// Параметры одного прибора на линии KascadAsmUniversal
    /// </summary>
    public class KaskadAsmUniversalItemParam : IHasName
    {
        /// <summary>
        /// Matches only at the start of a string: one or more digits followed directly by '&amp;'.
        /// GetPrmString uses it to strip that prefix, and the additional-command methods use it to
        /// split the prefix from the rest.
        /// </summary>
        private static Regex digRegex = new Regex(@"^[\d]+&"); 

        /// <summary>
        /// Builds a KaskadCommand over the words starting at offset, always with the fixed
        /// arguments 1 and 0, and returns only its Num text. ReadMnem below does the same and
        /// returns Mnem instead.
        /// </summary>
        public string ReadNum(UInt16[] data, int offset)
        {
            string s = new KaskadCommand(data, offset, 1, 0).Num;
            return s;
        }
              
        public string ReadMnem(UInt16[] data, int offset)
        {
            return new KaskadCommand(data, offset, 1, 0).Mnem;
        }

        public KaskadAsmUniversalItemParam()
        {
        }

        private string name;
        /// <summary>
        /// ReadOnly(true) stops the property grid from editing the name, but code can still set it.
        /// ToString returns this value, so it is also the text shown for this item in lists.
        /// </summary>
        [GlobalizedCategory("Общие")]
        [ReadOnly(true)]
        [GDisplayName("Название")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        private int freq = 0;
        [GlobalizedCategory("Опрос")]
        [GDisplayName("Тактовая частота передачи, кГц")]
        [Description("0 - частота по умолчанию")]
        public int Freq
        {
            get
            {
                return freq;
            }
            set
            {
                freq = value;
            }
        }

        /// <summary>
        /// Shown in hex through IntHexTypeConverter. GetPrmString writes it as four lowercase hex
        /// digits, so 26 becomes "001a".
        /// </summary>
        private int requestCode;
        [GlobalizedCategory("Опрос")]
        [GDisplayName("Код команды запроса данных")]
        [TypeConverter(typeof(IntHexTypeConverter))]
        public int RequestCode
        {
            get
            {
                return requestCode;
            }
            set
            {
                requestCode = value;
            }
        }

        /// <summary>
        /// WordCount is derived from this value by integer division, so an odd count loses its last
        /// byte.
        /// </summary>
        private int byteCount;
        [GlobalizedCategory("Опрос")]
        [GDisplayName("Кол-во байт в ответе")]
        public int ByteCount
        {
            get
            {
                return byteCount;
            }
            set
            {
                byteCount = value;
            }
        }

        private int time;
        [GDisplayName("Длительность опроса, мс")]
        [GlobalizedCategory("Опрос")]
        public int Time
        {
            get
            {
                return time;
            }
            set
            {
                time = value;
            }
        }

        /// <summary>
        /// Used as an indexed array. Slot 1 receives the additional-command string and slot 2 the
        /// open/close code, so a shorter or null array makes those setters throw.
        /// </summary>
        private string[] libs;
        [GDisplayName("Библиотеки")]
        [GlobalizedCategory("Общие")]
        public string[] Libs
        {
            get
            {
                return libs;
            }
            set
            {
                libs = value;
            }
        }

        /// <summary>
        /// Starts as an empty collection. GetPrmString checks Count on it and TotalTime enumerates
        /// it, so the empty start lets both run without extra setup.
        /// </summary>
        private KaskadIdRequestItems idRequestItems=new KaskadIdRequestItems();
        [GDisplayName("Дополнительный опрос")]
        [GlobalizedCategory("Опрос")]
        public KaskadIdRequestItems IdRequestItems
        {
            get
            {
                return idRequestItems;
            }
            set
            {
                idRequestItems = value;
            }
        }

        private int idCmd;
        [TypeConverter(typeof(IntHexTypeConverter))]
        [GlobalizedCategory("Идентификация")]
        [GDisplayName("Команда идентификации")]
        public int IDCmd
        {
            get
            {
                return idCmd;
            }
            set
            {
                idCmd = value;
            }
        }

        private int idHeader;
        [GlobalizedCategory("Идентификация")]
        [TypeConverter(typeof(IntHexTypeConverter))]
        [GDisplayName("Заголовок кадра идентификации")]
        public int IDHeader
        {
            get
            {
                return idHeader;
            }
            set
            {
                idHeader = value;
            }
        }

        private int idHeaderOffset;
        [GDisplayName("Смещение слова с заголовком идентификации, слов")]
        [GlobalizedCategory("Идентификация")]
        public int IDHeaderOffset
        {
            get
            {
                return idHeaderOffset;
            }
            set
            {
                idHeaderOffset = value;
            }
        }
        private int snOffset;
        [GDisplayName("Смещение слова с серийным номером, байт")]
        [GlobalizedCategory("Идентификация")]
        public int SNOffset
        {
            get
            {
                return snOffset;
            }
            set
            {
                snOffset = value;
            }
        }
        private int idSizeBytes;
        [GDisplayName("Размер кадра идентификации, байт")]
        [GlobalizedCategory("Идентификация")]
        public int IdSizeBytes
        {
            get
            {
                return idSizeBytes;
            }
            set
            {
                idSizeBytes = value;
            }
        }
        private int idTime;
        [GlobalizedCategory("Идентификация")]
        [GDisplayName("Длительность опроса идентификации, мс")]
        public int IdTime
        {
            get
            {
                return idTime;
            }
            set
            {
                idTime = value;
            }
        }
        /// <summary>
        /// Becomes the final field of GetIdCmd: "1" when true and "0" when false.
        /// </summary>
        private bool doReadMnem=true;
        [GDisplayName("Считывать мнемонику")]
        [GlobalizedCategory("Идентификация")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool DoReadMnem
        {
            get
            {
                return doReadMnem;
            }
            set
            {
                doReadMnem = value;
            }
        }

        private bool isSpec;
        [GDisplayName("Спектрометр")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool IsSpec
        {
            get
            {
                return isSpec;
            }
            set
            {
                isSpec = value;
            }
        }

        private bool isAvak;
        [GDisplayName("АВАК")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool IsAvak
        {
            get
            {
                return isAvak;
            }
            set
            {
                isAvak = value;
            }
        }

        private bool isAcoustic;
        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Акустика")]
        public bool IsAcoustic
        {
            get
            {
                return isAcoustic;
            }
            set
            {
                isAcoustic = value;
            }
        }

        private string acDriver;
        [GDisplayName("Драйер акустики")]        
        public string AcDriver
        {
            get
            {
                return acDriver;
            }
            set
            {
                acDriver = value;
            }
        }
        private PriborCommandCollecton vulcanCommands;
        [GDisplayName("Команды Вулкана")]
        public PriborCommandCollecton VulcanCommands
        {
            get
            {
                return vulcanCommands;
            }
            set
            {
                vulcanCommands = value;
            }
        }
        /// <summary>
        /// Browsable(false) hides this flag from the property grid, so it can only be changed from
        /// code.
        /// </summary>
        bool enabled = true;
        [Browsable(false)]
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        /// <summary>
        /// Joins Freq, RequestCode, ByteCount and Time with commas. For example, 0, 0x1A, 64 and
        /// 100 give "0,001a,64,100". The additional-request text is appended only when that
        /// collection is not empty.
        /// </summary>
        public string GetPrmString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Freq.ToString());
            sb.Append(",");
            sb.Append(RequestCode.ToString("x4"));
            sb.Append(",");
            sb.Append(ByteCount.ToString());
            sb.Append(",");
            sb.Append(Time.ToString());
            if (IdRequestItems.Count != 0)
            {
                sb.Append(", IRI");              
                // Removes any leading digits-and-'&' prefix from the items' text before appending
                // it after the ", IRI" marker.
                sb.Append(digRegex.Replace(IdRequestItems.ToString(),string.Empty));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Adds each additional request's Time to the main Time. For example, 100 plus items of 20
        /// and 30 gives 150.
        /// </summary>
        [Browsable(false)]
        public int TotalTime
        {
            get
            {
                int sum=Time;
                foreach (KaskadIdRequestItem it in idRequestItems)
                    sum += it.Time;
                return sum;
            }
        }

        /// <summary>
        /// Включение команды в команду запроса
        /// </summary>
        public void SetAdditionalCmdPrm(string cmd)
        {
            // Does nothing once the parameter string already carries a digits-and-'&' prefix.
            if (digRegex.IsMatch(GetPrmString()))
                return;
            // The guard above has already returned when the prefix matches, so from here digits is
            // always empty and rest is the whole parameter string. The result is therefore "&",
            // then the escaped cmd, then the full parameter string.
            string prm = GetPrmString();
            string digits = digRegex.Match(prm).Value;
            string rest = digRegex.Replace(prm, string.Empty);
            StringBuilder sb = new StringBuilder();
            sb.Append(digits);
            sb.Append("&");
            // Percent-encodes cmd, so any commas or '&' in it cannot be read as separators of the
            // parameter string.
            sb.Append(Uri.EscapeDataString(cmd));
            sb.Append(rest);
            System.Diagnostics.Debug.WriteLine(sb);
            // The result goes into Libs rather than into any property, so GetPrmString does not
            // include it afterwards.
            Libs[1] = sb.ToString();
        }

        /// <summary>
        /// Returns the parameter string with any leading digits-and-'&amp;' prefix removed. The
        /// digits value is computed but is not returned.
        /// </summary>
        public string GetAdditionalCmdPrm()
        {
            string prm = GetPrmString();
            string digits = digRegex.Match(prm).Value;
            string rest = digRegex.Replace(prm, string.Empty);
            System.Diagnostics.Debug.WriteLine(prm);
            return rest;
        }

        /// <summary>
        /// Stores the code as four lowercase hex digits in slot 2, so 255 becomes "00ff".
        /// ResetOpeCloseCode clears the same slot to an empty string.
        /// </summary>
        public void SetOpenCloseCode(int cmd)
        {
            Libs[2] = cmd.ToString("x4");
        }

        public void ResetOpeCloseCode()
        {
            Libs[2] = string.Empty;
        }

        /// <summary>
        /// Builds "$", then IDCmd as four uppercase hex digits, then a fixed ",0", then the
        /// remaining settings in unpadded uppercase hex. For example, IDCmd 0x21, IDHeader 0xAA55,
        /// offsets 2 and 10, size 32, time 200 and mnemonic on give "$0021,0,AA55,2,A,20,C8,1".
        /// </summary>
        public string GetIdCmd()
        {
            return "$" + IDCmd.ToString("X4") + ",0," +
                IDHeader.ToString("X4") + "," +
                IDHeaderOffset.ToString("X") + "," + SNOffset.ToString("X") + ","
                + IdSizeBytes.ToString("X") + ","
                + IdTime.ToString("X") + ","
                + (DoReadMnem ? "1" : "0");
        }

        /// <summary>
        /// Derived from ByteCount, so 64 bytes gives 32 words and 7 bytes gives 3 words.
        /// </summary>
        [Browsable(false)]
        public int WordCount
        {
            get
            {
                return ByteCount / 2;
            }
        }
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Serializable top-level settings object that holds the exchange parameters together with the
    /// overall cycle time.
    /// </summary>
    public class KaskadAsmUniversalParams : XmlSerrializedObject
    {
        private KaskadAsmUniversalAsmItemParams asmItemParams = new KaskadAsmUniversalAsmItemParams();
        [GDisplayName("Параметры обмена")]
        public KaskadAsmUniversalAsmItemParams AsmItemParams
        {
            get
            {
                return asmItemParams;
            }
            set
            {
                asmItemParams = value;
            }
        }
        /// <summary>
        /// Defaults to 500 ms. CreateNew does not carry this value over.
        /// </summary>
        private int cycle = 500;
        [GDisplayName("Общий цикл опроса, мс")]
        public int Cycle
        {
            get
            {
                return cycle;
            }
            set
            {
                cycle = value;
            }
        }
        public KaskadAsmUniversalParams()
        {
        }


        /// <summary>
        /// Creates a fresh instance and passes this object's AsmItemParams to it. Cycle keeps the
        /// constructor's default of 500.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            KaskadAsmUniversalParams p = new KaskadAsmUniversalParams();
            p.AsmItemParams = AsmItemParams;
            return p;
        }
    }
}
