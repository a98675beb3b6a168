/*
 * Holds the editable settings of one instrument entry and turns them into comma-separated request
 * strings for data, identification, special-parameter and calibration reads. The attributes on the
 * properties control how they appear and convert in a property grid. GetPrmString, TotalTime and
 * TotalWordCount combine the main request with every item in IdRequestItems. A code stored by
 * SetOpenCloseCode replaces RequestCode in the data string until ResetOpeCloseCode clears it.
 * ReadNum and ReadMnem decode an identification frame of IdSizeBytes bytes, and ReadClb appends
 * calibration words to a CLS file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Brideno.Plugins
{
    public class KaskadAsmUniversalItemParam : IHasName
    {
        /// <summary>
        /// Copies IdSizeBytes / 2 words from data, starting at offset, into a stream. BinaryWriter
        /// stores each word little-endian, so word i fills bytes 2i and 2i+1. It then reads one
        /// little-endian ushort at byte SNOffset + 4. For example, with SNOffset 10 it reads bytes
        /// 14–15, which is word 7 of the frame. data must hold offset + IdSizeBytes / 2 elements.
        /// An odd IdSizeBytes drops its last byte.
        /// </summary>
        public string ReadNum(ushort[] data, int offset)
        {
            MemoryStream ms = new MemoryStream();
            BinaryReader reader = new BinaryReader(ms);
            BinaryWriter writer = new BinaryWriter(ms);

            for (int i = 0; i < (IdSizeBytes / 2); i++)
            {
                writer.Write(data[i + offset]);
            }

            // The stream is not length-checked here. If SNOffset + 4 + 2 is past the copied frame,
            // ReadUInt16 throws EndOfStreamException.
            ms.Position = SNOffset + 4;

            ushort serialNumber = reader.ReadUInt16();
            return serialNumber.ToString();
        }

        private static Regex mnemRegex = new Regex("");
        /// <summary>
        /// Builds the frame the same way as ReadNum, then takes the 4 bytes at byte offset 36
        /// (words 18–19) as ASCII and upper-cases them. It returns null when the frame is shorter
        /// than 40 bytes or the text fails mnemRegex.
        /// </summary>
        public string ReadMnem(ushort[] data, int offset)
        {
            MemoryStream ms = new MemoryStream();
            BinaryReader reader = new BinaryReader(ms);
            BinaryWriter writer = new BinaryWriter(ms);
            for (int i = 0; i < (IdSizeBytes / 2); i++)
            {
                writer.Write(data[i + offset]);
            }

            int count = 36;

            // This guard requires IdSizeBytes / 2 to be at least 20 words. A shorter frame returns
            // null instead of letting ReadBytes return fewer than 4 bytes.
            if (ms.Length < count + 4)
            {
                return null;
            }

            ms.Position = count;

            string mnem = Encoding.ASCII.GetString(reader.ReadBytes(4)).ToUpper();

            if (mnemRegex.IsMatch(mnem))
            {
                return mnem;
            }

            return null;
        }
        private string name;
        private int freq;
        private int requestCode;
        private int byteCount;
        private int time;
        private KaskadIdRequestItems idRequestItems;
        private KaskadAdditionalIdentItems additionalIdentItems;
        private string[] libs;
        private int idCmd;
        private int idHeader;
        /// <summary>
        /// This is the only flag that defaults to true. The other bool settings start false.
        /// </summary>
        private bool cmdAsIdHeader = true;
        private int idHeaderOffset;
        private int snOffset;
        private int idSizeBytes;
        private int specPrmSizeBytes;
        private int idTime;
        private bool doReadMnem;
        private bool isSpec;
        private bool isAvak;
        private bool isAcoustic;
        private bool isDigitalAcoustic;
        private string acDriver;
        private PriborCommandCollecton vulcanCommands = new PriborCommandCollecton();
        private KaskadAsmClsReaderItems clsReaderItems = new KaskadAsmClsReaderItems();
        private string[] mnems = new string[0];
        private string description = "";
        private bool enabled = true;

        /// <summary>
        /// Creating both item collections here keeps IdRequestItems non-null for GetPrmString,
        /// TotalTime and TotalWordCount, unless a setter later assigns null.
        /// </summary>
        public KaskadAsmUniversalItemParam()
        {
            IdRequestItems = new KaskadIdRequestItems();
            AdditionalIdentItems = new KaskadAdditionalIdentItems();
            Libs = new string[0];
        }

        [GDisplayName("Название")]
        [GlobalizedCategory("Общие")]
        [ReadOnly(true)]
        public string Name
        {
            get => this.name;
            set => this.name = value;
        }


        [GlobalizedCategory("Опрос")]
        [Description("0 - частота по умолчанию")]
        [GDisplayName("1. Делитель частоты приема")]
        public int Freq
        {
            get => this.freq;
            set => this.freq = value;
        }


        [GlobalizedCategory("Опрос")]
        [TypeConverter(typeof(IntHexTypeConverter))]
        [GDisplayName("2. Код команды запроса данных")]
        public int RequestCode
        {
            get => this.requestCode;
            set => this.requestCode = value;
        }


        /// <summary>
        /// WordCount has no field of its own; it reads and writes ByteCount. Setting 5 stores 10
        /// bytes. An odd ByteCount such as 7 reads back as 3 words.
        /// </summary>
        [GlobalizedCategory("Опрос")]
        [GDisplayName("3. Количество слов в ответе")]
        public int WordCount
        {
            get => this.ByteCount / 2;
            set => this.ByteCount = value * 2;
        }


        /// <summary>
        /// Browsable(false) hides the byte count from the property grid, so it is edited only
        /// through WordCount.
        /// </summary>
        [Browsable(false)]
        [GDisplayName("3. Кол-во байт в ответе")]
        [GlobalizedCategory("Опрос")]
        public int ByteCount
        {
            get => this.byteCount;
            set => this.byteCount = value;
        }

        [GlobalizedCategory("Опрос")]
        [GDisplayName("4. Длительность опроса, мс")]
        public int Time
        {
            get => this.time;
            set => this.time = value;
        }


        [GlobalizedCategory("Опрос")]
        [GDisplayName("Дополнительный опрос")]
        public KaskadIdRequestItems IdRequestItems
        {
            get => this.idRequestItems;
            set => this.idRequestItems = value;
        }


        [GDisplayName("Дополнительная идентификация")]
        [GlobalizedCategory("Опрос")]
        public KaskadAdditionalIdentItems AdditionalIdentItems
        {
            get => this.additionalIdentItems;
            set => this.additionalIdentItems = value;
        }


        [GlobalizedCategory("Общие")]
        [GDisplayName("Библиотеки")]
        public string[] Libs
        {
            get => this.libs;
            set => this.libs = value;
        }


        [TypeConverter(typeof(IntHexTypeConverter))]
        [GlobalizedCategory("Идентификация")]
        [GDisplayName("Команда идентификации")]
        public int IDCmd
        {
            get => this.idCmd;
            set => this.idCmd = value;
        }

        [GDisplayName("Заголовок кадра идентификации")]
        [GlobalizedCategory("Идентификация")]
        [TypeConverter(typeof(IntHexTypeConverter))]
        public int IDHeader
        {
            get => this.idHeader;
            set => this.idHeader = value;
        }


        [GlobalizedCategory("Идентификация")]
        [GDisplayName("Использовать команду запроса данных как заголовок идентификации")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool CmdasIDHeader
        {
            get => this.cmdAsIdHeader;
            set => this.cmdAsIdHeader = value;
        }


        [GDisplayName("Смещение слова с заголовком идентификации, слов")]
        [GlobalizedCategory("Идентификация")]
        public int IDHeaderOffset
        {
            get => this.idHeaderOffset;
            set => this.idHeaderOffset = value;
        }

        [GDisplayName("Смещение слова с серийным номером, байт")]
        [GlobalizedCategory("Идентификация")]
        public int SNOffset
        {
            get => this.snOffset;
            set => this.snOffset = value;
        }

        [GlobalizedCategory("Идентификация")]
        [GDisplayName("Размер кадра идентификации, байт")]
        public int IdSizeBytes
        {
            get => this.idSizeBytes;
            set => this.idSizeBytes = value;
        }

        [GDisplayName("Размер кадра спец параметров, байт")]
        [GlobalizedCategory("Идентификация")]
        public int SpecPrmSizeBytes
        {
            get => this.specPrmSizeBytes;
            set => this.specPrmSizeBytes = value;
        }

        [GDisplayName("Длительность опроса идентификации, мс")]
        [GlobalizedCategory("Идентификация")]
        public int IdTime
        {
            get => this.idTime;
            set => this.idTime = value;
        }


        [GlobalizedCategory("Идентификация")]
        [GDisplayName("Считывать мнемонику")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool DoReadMnem
        {
            get => this.doReadMnem;
            set => this.doReadMnem = value;
        }


        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Спектрометр")]
        public bool IsSpec
        {
            get => this.isSpec;
            set => this.isSpec = value;
        }


        [GDisplayName("АВАК")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool IsAvak
        {
            get => this.isAvak;
            set => this.isAvak = value;
        }


        [GDisplayName("Аналоговая Акустика")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool IsAcoustic
        {
            get => this.isAcoustic;
            set => this.isAcoustic = value;
        }


        [TypeConverter(typeof(BooleanTypeConverter))]
        [GDisplayName("Цифровая Акустика")]
        public bool IsDigitalAcoustic
        {
            get => this.isDigitalAcoustic;
            set => this.isDigitalAcoustic = value;
        }

        [GDisplayName("Драйер акустики")]
        public string AcDriver
        {
            get => this.acDriver;
            set => this.acDriver = value;
        }

        [GDisplayName("Команды Вулкана")]
        public PriborCommandCollecton VulcanCommands
        {
            get => this.vulcanCommands;
            set => this.vulcanCommands = value;
        }


        [GDisplayName("Параметры считывания коэф. из CLS")]
        public KaskadAsmClsReaderItems ClsReaderItems
        {
            get => this.clsReaderItems;
            set => this.clsReaderItems = value;
        }


        [GDisplayName("Мнемоники")]
        public string[] Mnems
        {
            get => this.mnems;
            set => this.mnems = value;
        }


        [GDisplayName("Описание")]
        [TypeConverter(typeof(LargeStringTypeConverter))]
        public string Desciption
        {
            get => this.description;
            set => this.description = value;
        }


        [Browsable(false)]
        public bool Enabled
        {
            get => this.enabled;
            set => this.enabled = value;
        }

        [GlobalizedCategory("Идентификация")]
        [GDisplayName("Канал с серийным номером")]
        [Description("Номер читается из канала, команда идентификации не посылается")]
        public string SerialNumChannelName { get; set; }

        [GDisplayName("Каналы ошибок акустики")]
        public string AcAcErrCh { get; set; }

        [GDisplayName("Сдвигать каналы цифровой акустики")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool ShiftChForDigitalAcoustic { get; set; }

        [Browsable(false)]
        public int AcGainCode { get; set; }

        [GlobalizedCategory("Калибровка")]
        [TypeConverter(typeof(IntHexTypeConverter))]
        [GDisplayName("Команда чтения калибровки")]
        public int ReadClbCommand { get; set; }

        [GlobalizedCategory("Калибровка")]
        [GDisplayName("Размер калибровки, слов")]
        public int ClbSizeWords { get; set; }

        /// <summary>
        /// Calibration request in the same form as the identification request: "cmd_prm
        /// Freq,ReadClbCommand,ClbSizeWords,IdTime, 0 0 0 0".
        /// </summary>
        public string GetReadClbCommand()
        {
            // RequestCode is written in hex and the other numbers in decimal. For example, Freq 0,
            // ReadClbCommand 0x2A, ClbSizeWords 64 and IdTime 100 give "cmd_prm 0,2A,64,100, 0 0 0
            // 0".
            return "cmd_prm " + this.Freq.ToString("D") + "," + this.ReadClbCommand.ToString("X") + ","
                + this.ClbSizeWords.ToString("D") + "," + this.IdTime.ToString("D") + ", 0 0 0 0";
        }

        /// <summary>
        /// Adds the calibration words read from the tool as a new record of the CLS file, marked
        /// with the module number, and writes the file back. The file gives the record layout.
        /// </summary>
        public void ReadClb(ushort[] clb, string fileName, int num)
        {
            var cls = new CLS(fileName);
            // The buffer is as large as whichever is bigger: the calibration bytes or one CLS
            // frame. A short calibration is zero-padded to a full frame, and a longer one keeps
            // all its bytes.
            var bytes = new byte[Math.Max(clb.Length * 2, cls.FrameSizeBytes)];
            // Counts are in bytes, so all clb.Length words are copied as raw memory.
            Buffer.BlockCopy(clb, 0, bytes, 0, clb.Length * 2);
            var frame = new CLSDataFrame(new MemoryStream(bytes), cls.DataHeaders);
            frame.SetSN(num);
            cls.DataFrames.Add(frame);
            // The file is overwritten in place with the original frames plus the new one.
            cls.Write(fileName);
        }

        /// <summary>
        /// Builds this entry's data request string. The checks run in order: IsAvak wins over
        /// IsAcoustic, and both win over RequestCode. A zero RequestCode yields "0" even when an
        /// open/close code is set. For example, Freq 0, RequestCode 0x31, ByteCount 20 and Time 50
        /// give "0,31,10,50,". Each additional request item's own string is then appended.
        /// </summary>
        public string GetPrmString()
        {
            if (this.IsAvak)
            {
                return "0";
            }
            if (this.IsAcoustic)
            {
                // The analog acoustic entry carries only its gain code (SetAcGain), 0 by default.
                return this.AcGainCode.ToString();
            }
            if (this.RequestCode == 0)
            {
                return "0";
            }
            int code = this.RequestCode;
            // Zero means no override, so a stored open/close code of 0 cannot replace RequestCode.
            if (this.openCloseCode != 0)
            {
                code = this.openCloseCode;
            }
            int time = this.Time;
            // A disabled entry is still sent with its code and size, but with zero time. The items
            // receive Enabled to decide their own handling.
            if (!this.Enabled)
            {
                time = 0;
            }
            string cmd = string.Concat(new string[]
            {
                this.Freq.ToString("D"),
                ",",
                code.ToString("X"),
                ",",
                this.WordCount.ToString("D"),
                ",",
                time.ToString("D"),
                ","
            });
            foreach (KaskadIdRequestItem kaskadIdRequestItem in this.IdRequestItems.Items)
            {
                cmd += kaskadIdRequestItem.GetPrmString(this.Freq, this.Enabled);
            }
            return cmd;
        }

        /// <summary>
        /// Gives zero for a disabled entry; otherwise Time plus every item's Time. Unlike
        /// TotalWordCount, it does not look at RequestCode.
        /// </summary>
        [Browsable(false)]
        public int TotalTime
        {
            get
            {
                if (!this.Enabled)
                {
                    return 0;
                }
                int total = this.Time;
                if (this.IdRequestItems.Items.Count > 0)
                {
                    total += this.IdRequestItems.Items.Sum((KaskadIdRequestItem i) => i.Time);
                }
                return total;
            }
        }

        private string additionalCmdPrm;
        /// <summary>
        /// Stores a string that only GetAdditionalCmdPrm reads back.
        /// </summary>
        public void SetAdditionalCmdPrm(string cmd)
        {
            this.additionalCmdPrm = cmd;
        }

        /// <summary>
        /// Returns "0" until a string has been set. Setting null returns it to "0".
        /// </summary>
        public string GetAdditionalCmdPrm()
        {
            if (this.additionalCmdPrm == null)
            {
                return "0";
            }
            return this.additionalCmdPrm;
        }

        private int openCloseCode;
        /// <summary>
        /// The stored code affects only GetPrmString and stays in effect until ResetOpeCloseCode
        /// sets it back to 0.
        /// </summary>
        public void SetOpenCloseCode(int cmd)
        {
            this.openCloseCode = cmd;
        }
        public void ResetOpeCloseCode()
        {
            this.openCloseCode = 0;
        }

        /// <summary>
        /// Has the same shape as the head of GetPrmString, but uses IDCmd in hex and IdSizeBytes /
        /// 2 words. For example, IdSizeBytes 64 gives 32 words.
        /// </summary>
        public string GetIdCmd()
        {
            return string.Concat(new string[]
            {
                this.Freq.ToString("D"),
                ",",
                this.IDCmd.ToString("X"),
                ",",
                (this.IdSizeBytes / 2).ToString("D"),
                ",",
                this.IdTime.ToString("D"),
                ","
            });
        }

        /// <summary>
        /// Sets bit 0x10 of IDCmd before hex formatting. IDCmd 0x21 becomes "31"; a command with
        /// that bit already set is unchanged. The size is SpecPrmSizeBytes / 2 words.
        /// </summary>
        public string GetLornelioSpecParamCmd()
        {
            return string.Concat(new string[]
            {
                this.Freq.ToString("D"),
                ",",
                (this.IDCmd | 16).ToString("X"),
                ",",
                (this.SpecPrmSizeBytes / 2).ToString("D"),
                ",",
                this.IdTime.ToString("D"),
                ","
            });
        }

        /// <summary>
        /// Adds one word to each request's count. With WordCount 10 and two items of 4 and 6 words,
        /// the total is 11 + 5 + 7 = 23. It is 0 when RequestCode is 0, and it ignores Enabled and
        /// any open/close code.
        /// </summary>
        [Browsable(false)]
        public int TotalWordCount
        {
            get
            {
                if (this.RequestCode != 0)
                {
                    return this.WordCount + 1 + this.IdRequestItems.Items.Sum((KaskadIdRequestItem r) => r.WordCount + 1);
                }
                return 0;
            }
        }

        /// <summary>
        /// Returns Name as set, including null when no name was given.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
