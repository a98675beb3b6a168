/*
 * Holds one device's settings, shown in a property grid through the DisplayName, Category and
 * Browsable attributes and stored as XML, and turns raw file blocks into RegData records. Block
 * sizes all derive from Channels, in the chain FrameSize, FileBlockSize, DateReceiveMode,
 * FileReadSizeBytes. MakeRegData splits a block into a 17-byte header, which goes to DataA through
 * FillDataA, and a frame that Channels decodes into DataB. A processor named by ProcessingClass is
 * created on the first call, kept in CurrentProcessor and reused afterwards. The static methods
 * collect settings from the "*.pl" files in one folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brideno;
using Brideno.Registration;
using Brideno.Registrators.Horiz;
using Brideno.HorizProcessors;
using System.ComponentModel;
using System.IO.Ports;
using System.Xml.Serialization;

namespace Brideno
{
    public  class HorizDeviceSettings
    {
        public static List<HorizDeviceSettings> GetAllSettings()
        {
            // GetHorizPlanshets already drops planshets without settings, so the Where here
            // filters nothing more.
            return GetHorizPlanshets().Where(p => p.HorizDeviceSettings != null).Select(p => p.HorizDeviceSettings).ToList();
        }

        public static List<Planshet> GetHorizPlanshets()
        {
            // Every "*.pl" file in the folder is loaded through Planshet.FromFile, and only
            // planshets that carry settings are kept.
            return Directory.GetFiles(RegPaths.HorizPlanshPath, "*.pl").Select(f => Planshet.FromFile(f)).Where(p => p.HorizDeviceSettings != null).ToList();
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// XmlIgnore keeps the processor out of the saved settings, so after loading it is null
        /// until MakeRegData creates it.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public HorizDataProcessor CurrentProcessor
        {
            get;
            set;
        }

        /// <summary>
        /// Adds the low bits selected by mask b of the first aa bytes into a byte that wraps at
        /// 256, and passes when the masked sum is zero. With b = 127 this means the 7-bit sum is a
        /// multiple of 128: bytes 0x7F and 0x01 sum to 0x80, and 0x80 &amp; 127 = 0. It returns
        /// false when the array is shorter than aa.
        /// </summary>
        private bool check247_130(byte[] a, int aa, byte b)
        {
            byte check = 0;
            if (a.Length < aa) return false;

            for (int i = 0; i < aa; i++)
            {
                check += (byte)(a[i] & b);
            }

            return (check & b) == 0;
           
        }

        /// <summary>
        /// Passes when Calc_CRC8 over the first aa bytes gives zero, and fails when the array holds
        /// fewer than aa bytes.
        /// </summary>
        private bool check874_129(byte[] a,int aa)
        {
           if(a.Length<aa) return false;
            return HrzHeader.Calc_CRC8(a, aa) == 0;
        }

        /// <summary>
        /// Uses the settings' own Cicle as the processor's frame cycle.
        /// </summary>
        public void MakeRegData(RegData rd, byte[] buf, float frameTimeS, byte byteCounter) => MakeRegData(rd, buf, frameTimeS, Cicle, byteCounter);

        /// <summary>
        /// As above, with the frame cycle of the task (the file header's RegFreq, ms) for the
        /// processor instead of the settings' Cicle.
        /// </summary>
        public void MakeRegData(RegData rd, byte[] buf, float frameTimeS, int frameCicleFromTask, byte byteCounter)
        {
            // A block shorter than FileBlockSize leaves rd untouched.
            if (buf.Length < FileBlockSize)
                return;
            BinaryReader br = new BinaryReader(new MemoryStream(buf));
            // The first 17 bytes form the header, and everything after them is the device frame.
            byte[] hdr = br.ReadBytes(17);
            FillDataA(rd.DataA, hdr);
            byte[] fr = br.ReadBytes(buf.Length - 17);

            // The processor is only built and initialised on the first call, so frameCicleFromTask
            // from later calls has no effect until CurrentProcessor is reset.
            if (CurrentProcessor == null)
            {
                CurrentProcessor = HorizDataProcessor.Create(ProcessingClass);
                CurrentProcessor.Init(this, frameCicleFromTask);
            }

            if (CurrentProcessor != null)
            {
                rd.Rele = CurrentProcessor.GetGainCode(fr, this);
            }
            // Two separate flags: crc covers the whole block up to FileBlockSize, and crc4 covers
            // only the frame's FrameSize bytes with the 7-bit sum check.
            bool crc = check874_129(buf,       FileBlockSize);
            bool crc4 = check247_130(fr,FrameSize, 127);
            // When the frame is too short for all channels, DataB gets zeros for every word rather
            // than partial data.
            ushort[] tmp = new ushort[Channels.TotalWordCount];
            if (fr.Length >= Channels.TotalFrameSizeBytes)
            {
                tmp = Channels.ReadData(fr);
            }
            // DataB gets one ushort element per byte of FileReadSizeBytes (64, 128, 256 or 4096),
            // which leaves spare room after the channel words.
            rd.DataB = new ushort[FileReadSizeBytes];
            tmp.CopyTo(rd.DataB, 0);

            if (CurrentProcessor != null)
            {
                CurrentProcessor.ProcessData(rd, this);
            }
            // These fields are written after ProcessData, so they overwrite whatever the processor
            // stored at these positions. HasNewData is set when header byte 16 is zero.
            rd.HasNewData = rd.DataA[8] == 0;
            // Flags use 0 for a passed check and 1 for a failed one.
            rd.DataA[20] = (ushort)(crc4 ? 0 : 1);
            rd.DataA[21] = (ushort)(crc ? 0 : 1);
            rd.DataB[rd.DataB.Length - 1] = byteCounter;
            // The last element holds the byte counter, and the one before it holds frame time in
            // whole milliseconds, truncated: 0.125 s gives 125.
            rd.DataB[rd.DataB.Length - 2] = (ushort)(frameTimeS * 1000);

        }

        /// <summary>
        /// Header layout: bytes 0 to 15 are read as eight little-endian UInt16 values into
        /// dataA[0..7], and byte 16 goes to dataA[8]. Buffers shorter than 17 bytes are ignored.
        /// </summary>
        public static void FillDataA(ushort[] dataA, byte[] buf)
        {
            if (buf.Length < 17) return;
            BinaryReader br = new BinaryReader(new MemoryStream(buf));
            for (int i = 0; i < 8; i++)
            {
                dataA[i] = br.ReadUInt16();
            }
            dataA[8] = br.ReadByte();
        }

        /// <summary>
        /// Defaults: a 125 ms cycle, the Standard processor, empty channel, command and exchange
        /// collections, and a gain code limit of 3.
        /// </summary>
        public HorizDeviceSettings()
        {
            Category = HorizDeviceCategory.RK;
            Cicle = 125;
            Asm2ndIDCategory = HorizDeviceCategory.RK;
            ProcessingClass = typeof(HorizProcessors.Standard).Name;
            Channels = new HorizChannelEntryCollection();
            AcGainCodeMax = 3;
            RecordPoints = new string[0];
            AcGainControl = true;
            ReceiveInfoCollection = new ReceiveInfoCollection();
            HorizCommands = new PriborCommandCollecton();
            AltDeviceTypeCodeStr = "";
        }

        [Browsable(false)]
        public int FileReadSizeBytes
        {
            // Only the Acoustic4096 mode gives a size beyond 256. Any other value falls back to
            // 64.
            get
            {
                switch (DateReceiveMode)
                {
                    case HorizDataReadMode.Standard64:
                        return 64;
                    case HorizDataReadMode.Standard128:
                        return 128;
                    case HorizDataReadMode.Standard256:
                        return 256;
                    case HorizDataReadMode.Acoustic4096:
                        return 4096;
                }
                return 64;
            }
        }

        [Browsable(false)]
        public string Name { get; set; }
        [Browsable(false)]
        public string CategoryName => EnumTypeConverter.GetEnumName(Category);

        [Browsable(false)]
        public string ComplexName => EnumTypeConverter.GetEnumName(Complex);

        [DisplayName("Длина прибора, м")]
        [Category("Характеристики прибора")]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal DeviceLengthM { get; set; }

        [DisplayName("Размещение в контейнере")]
        [Category("Характеристики прибора")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool InContainer { get; set; }

        [Description("Размер ББР в контейнере, включая наконечник")]
        [DisplayName("Размер ББР в контейнере, м")]
        [Category("Характеристики прибора")]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal BbrInContainerSizeM { get; set; }

        [DisplayName("Размер контейнера, м")]
        [Category("Характеристики прибора")]
        [TypeConverter(typeof(NormDecimalConverter))]
        public decimal ContainerSizeM { get; set; }

        [DisplayName("Точки записи (для сведения в 'Горизонтали')")]
        [Category("Характеристики прибора")]
        public string[] RecordPoints { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public Dictionary<string, int> RecordPointsDic
        {
            get
            {
                // Each entry is "name=word": " Gamma = 12 " gives key "Gamma" with value 12, since
                // TryParse accepts surrounding spaces. Entries without exactly one '=', with a
                // non-integer number, or with a name already seen are skipped, so the first
                // duplicate wins.
                var dic = new Dictionary<string, int>();
                foreach (var param in RecordPoints)
                {
                    int wordNumber = 0;
                    var splt = param.Trim().Split('=');
                    if (splt.Length == 2 && int.TryParse(splt[1], out wordNumber) == true &&
                        dic.ContainsKey(splt[0].Trim()) == false)
                    {
                        dic.Add(splt[0].Trim(), wordNumber);
                    }
                }
                return dic;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public string[] ModesList
        {
            get
            {
                if (Modes == null || Modes.Trim().Length == 0) return new string[0];
                // Entries are split on ';' before trimming, so "a; ;b" yields "a", "" and "b".
                string[] mds = Modes.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                return mds.Select(m => m.Trim()).ToArray();
            }
        }

        [DisplayName("Комплекс")]
        [Category("Идентификация")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public HorizComplex Complex { get; set; }

        [DisplayName("Категория приборов")]
        [Category("Идентификация")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public HorizDeviceCategory Category { get; set; }

        [DisplayName("Имя идентификации")]
        [Category("Идентификация")]
        public string IdName { get; set; }



        [DisplayName("Адрес")]
        [Category("Идентификация")]
        public string Adress { get { return "0x" + Convert.ToString((int)Category, 16).ToUpper(); } }

        [DisplayName("Идентификатор")]
        [Category("Идентификация")]
        public int ID { get; set; }

        [DisplayName("Тип прибора (код)")]
        [Category("Идентификация")]
        public int DeviceTypeCode { get; set; }

        [DisplayName("Альтернативные коды идентификации")]
        [Category("Идентификация")]
        public string AltDeviceTypeCodeStr { get; set; }

        [DisplayName("Серийный номер в формате даты")]
        [Category("Идентификация")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool SerialAsDate { get; set; }

        [Browsable(false)]
        public int[] AltDeviceTypeCodes
        {
            get
            {
                // Comma-separated codes are parsed one by one and invalid ones are dropped
                // silently: "3,x,7" gives [3, 7], and an empty string gives an empty array.
                List<int> rs = new List<int>();
                var tmp = AltDeviceTypeCodeStr.Split(',');
                for (int i = 0; i < tmp.Length; i++)
                {
                    int code = 0;
                    if (int.TryParse(tmp[i], out code))
                    {
                        rs.Add(code);
                    }
                }

                return rs.ToArray();

            }
        }

        [DisplayName("Сборка")]
        [Category("Сборка")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool IsAsm { get; set; }
        [DisplayName("ID второго прибора")]
        [Category("Сборка")]
        public int Asm2ndID { get; set; }

        [DisplayName("Категория второго прибора")]
        [Category("Сборка")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public HorizDeviceCategory Asm2ndIDCategory { get; set; }

        [DisplayName("Адрес второго прибора")]
        [Category("Сборка")]
        public string Asm2ndAdress { get { return "0x" + Convert.ToString((int)Asm2ndIDCategory, 16).ToUpper(); } }

        [DisplayName("Минимальный период опроса, мс")]
        [Category("Данные")]
        public int Cicle { get; set; }

        [DisplayName("Режим передачи данных")]
        [Category("Данные")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public HorizDataReadMode DateReceiveMode
        {
            get
            {
                // A FileBlockSize of 2048 or more maps to Acoustic4096, and -1 falls back to
                // Standard64.
                var rm = FileBlockSize;
                if (rm == 64) return HorizDataReadMode.Standard64;
                if (rm == 128) return HorizDataReadMode.Standard128;
                if (rm == 256) return HorizDataReadMode.Standard256;
                if (rm > 256) return HorizDataReadMode.Acoustic4096;
                return HorizDataReadMode.Standard64;
            }
        }
        [Category("Данные")]
        [DisplayName("Режимы работы")]
        public string Modes { get; set; }

        [DisplayName("Каналы прибора")]
        [Category("Данные")]
        public HorizChannelEntryCollection Channels { get; set; }

        [DisplayName("Размер кадра прибора (байт)")]
        [Category("Данные")]
        public int FrameSize => Channels.TotalFrameSizeBytes;

        [Category("Данные")]
        [DisplayName("Количество полученных слов")]
        public int ReceiveWordCount => Channels.TotalWordCount;

        [DisplayName("Размер блока в файле (байт)")]
        [Category("Данные")]
        public int FileBlockSize
        {
            get
            {
                // Each block reserves 35 bytes beyond the frame. A frame of 29 bytes or fewer fits
                // in 64, up to 93 in 128 and up to 221 in 256. Larger frames skip straight to
                // 2048, 3072 or 4096, so a 300-byte frame gets 2048. Anything above 4061 returns
                // -1.
                int overhead = 35;
                if (FrameSize <= 64-overhead)
                    return 64;
                if (FrameSize <= 128-overhead)
                    return 128;
                if (FrameSize <= 256-overhead)
                    return 256;
                for (int i = 2; i <= 4; i++)
                    if (FrameSize <= 1024 * i - overhead)
                        return 1024 * i;
                return -1;
            }

        }

        [DisplayName("Размер блока в файле (байт) для AR150")]
        [Category("Данные")]
        public int FileBlockSizeAR150
        {
            get
            {
                // Only the 3072 size is raised to 4096, and every other result, -1 included,
                // passes through unchanged.
                if (FileBlockSize > 2048)
                {
                    return 4096;
                }
                else return FileBlockSize;
            }
        }

        [DisplayName("Параметры обмена")]
        [Category("Данные")]
        public ReceiveInfoCollection ReceiveInfoCollection { get; set; }

        [Category("Данные")]
        [DisplayName("Команды прибора")]
        public PriborCommandCollecton HorizCommands { get; set; }

        [DisplayName("Класс обработки")]
        [Category("Дополнительная обработка")]
        [InterhitClassName(typeof(HorizDataProcessor))]
        public string ProcessingClass { get; set; }

        [DisplayName("Параметры класса обработки")]
        [Category("Дополнительная обработка")]
        public string ProcessingClassParams { get; set; }

        [DisplayName("Байт с усилением акустики (от 0)")]
        [Category("Акустика")]
        public int AcGainByte { get; set; }
        [Category("Акустика")]
        [DisplayName("Содержит акустику")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool HasAcoustics
        {
            get
            {
                // Derived purely from frame size, so a frame over 1024 bytes counts as acoustic
                // whatever its channels are.
                return FrameSize > 1024;
            }
        }
        [DisplayName("Максимальное значение кода усиления")]
        [Category("Акустика")]
        public int AcGainCodeMax { get; set; }
        [DisplayName("Управление усилением")]
        [Category("Акустика")]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool AcGainControl { get; set; }

        [DisplayName("Мнемоника прибора (для записи в LIS)")]
        [Category("Данные")]
        public string Mnemonic { get; set; }

    }
}
