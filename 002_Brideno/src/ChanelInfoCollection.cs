/*
 * Holds a list of channel records and a device-number decoding settings object, both edited
 * through the property-grid attributes they carry. ChanelInfoCollection serves IItemsCollection
 * callers. It looks up entries by channel name and builds entries from a space-separated text
 * configuration. It deep-copies itself through an XML round trip and creates new entries numbered
 * after the last entry, with a source index that no existing source ends with. DeviceNumberDecoder
 * keeps its extra options as one semicolon-separated string. Every option getter re-parses that
 * string on each call, so no parsed state is cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using Brideno;

namespace Brideno
{
    /// <summary>
    /// Коллекция информации по каналам
    /// </summary>
	[ExpandProperties]
    [TypeConverter(typeof(ItemsListArrayConvertor))]
	public class ChanelInfoCollection: List<ChanelInfo>, IItemsCollection
	{
		/// <summary>
		/// Библиотека макроопределений
		/// </summary>
		MacroFunctions fmf;

        /// <summary>
        /// Коллекция каналов
        /// </summary>
        public ChanelInfoCollection()
		{
			// Each new collection gets its own macro library; the setter below stores whatever it
			// is given, including null.
			MacroFunctions = new MacroFunctions();
		}

		/// <summary>
		/// Библиотека макроопределений
		/// </summary>
        [Browsable(false)]
		public MacroFunctions MacroFunctions
		{
			get { return fmf; }
			set
			{
				fmf = value;
			}
		}
		#region IItemsCollection Members

		/// <summary>
		/// Тип данных поддерживается
		/// </summary>
		/// <param name="type">тип</param>
		/// <returns>истина, если поддерживается</returns>
		public bool DataTypeSupported(Type type)
		{
			// Type equality is exact, so a type derived from ChanelInfo is reported as
			// unsupported.
			if (type == typeof(ChanelInfo)) return true;
			return false;
		}

		/// <summary>
		/// Интерфейс
		/// </summary>
		/// <returns>киллекция</returns>
		public System.Collections.IList GetList()
		{
			// The collection itself is returned, not a copy, so edits made through the IList
			// change this list directly.
			return this;
		}

		/// <summary>
		/// Интерфейс
		/// </summary>
		/// <param name="name">имя</param>
		/// <returns>запись если есть</returns>
		public object GetItem(string name)
		{
			// Linear, case-sensitive search; with duplicate names the first entry in list order
			// wins, and null means no match.
			foreach (ChanelInfo ci in this)
			{
				if (ci.ChanelName == name) return ci;
			}
			return null;
		}

		/// <summary>
		/// Интерфейс
		/// </summary>
		public void SomePropertyChanged()
		{
		}


		/// <summary>
		/// Загрузка из текстового файла
		/// </summary>
		/// <param name="fileName">файл</param>
		/// <returns>Каналы из файла</returns>
		public static ChanelInfoCollection FromOldCfg(string fileName)
		{
			ChanelInfoCollection ret;
            // Only records of the first group are read; any later groups are ignored.
            INIData id = new INIData(fileName);
			ret = new ChanelInfoCollection();			
			
			foreach (INIRecord ir in id.Groups[0].Records)
			{
                if (ir.Remark)
                    continue;
                if (!ir.Name.StartsWith("Ch"))
                    continue;
                int chNumber = 0;
                // Substring(3) drops the first three characters, so a name like "Ch_12" yields
                // "12"; names whose remainder is not an integer are skipped.
                if (!int.TryParse(ir.Name.Substring(3), out chNumber))
                    continue;

                // Splitting on single spaces means two spaces in a row produce an empty field,
                // which shifts the later fields or fails to convert. The fields are: 0 device
                // name, 1 channel index (also used as the processing type), 2 record number for
                // the channel name, 3 sensitivity, and 4 mode code. For example, "dev 2 7 3.6 1"
                // gives name prefix+"7", source "dev", processing type 2, Tau 4 and Signed.
                string[] recs = ir.Value.Split(' ');
                if (recs.Length < 5)
                    throw new System.ArgumentException(SetupExp.StaticSettings["ADConfigHardcodedSettings1"].ToString() + ir.Value);
                string deviceName = recs[0].Trim();
                int deviceRecord = Convert.ToInt32(recs[2].Trim());
                int channelIndex = Convert.ToInt32(recs[1].Trim());
                double deviceSens = Convert.ToDouble(recs[3].Trim());
                ChanelInfo ci = new ChanelInfo(SetupExp.StaticSettings["ADConfigHardcodedSettings2"].ToString() + deviceRecord.ToString(), deviceName);
                int pt = Convert.ToInt32(recs[1].Trim());
                // Only values declared in ProcessingType are cast; any other number falls back to
                // Average.
                if (Enum.IsDefined(typeof(ProcessingType), pt))
                {
                    ci.ProcessingType = (ProcessingType)pt;
                }
                else
                {
                    ci.ProcessingType = ProcessingType.Average;
                };
                // Convert.ToInt32 rounds to nearest with ties to even, so 3.6 gives 4 and 2.5
                // gives 2. A result of 0, such as from 0.4, leaves Tau unchanged.
                int n = Convert.ToInt32(deviceSens);
				if (n == 0)
				{
				}
                else
                {
                    ci.Tau = new int?(n);
                };
				int mt = Convert.ToInt32(recs[4].Trim());
				// Codes 1, 2, 5, 6 and 23 set the shared mask and Signed, and codes 0, 9, 10 and
				// 12–15 set the same mask and Unsigned. Codes 3, 4, 7, 8, 11 and any unlisted code
				// leave Mask and InterpretationType as the constructor set them.
				switch (mt)
				{
					case 0:
                        ci.Mask = SetupExp.StaticSettings["ADConfigPriority"].ToString();
                        ci.InterpretationType = ChannelInterpretationType.Unsigned;
						break;
					case 1:
                        ci.Mask = SetupExp.StaticSettings["ADConfigPriority"].ToString();
                        ci.InterpretationType = ChannelInterpretationType.Signed;
                        break;
					case 2:
                        ci.Mask = SetupExp.StaticSettings["ADConfigPriority"].ToString();
                        ci.InterpretationType = ChannelInterpretationType.Signed;
                        break;
					case 3:
					case 4:
					case 7:
					case 8:
					case 11:
                        break;
					case 5:
                        ci.Mask = SetupExp.StaticSettings["ADConfigPriority"].ToString();
                        ci.InterpretationType = ChannelInterpretationType.Signed;
                        break;
					case 6:
                        ci.Mask = SetupExp.StaticSettings["ADConfigPriority"].ToString();
                        ci.InterpretationType = ChannelInterpretationType.Signed;
                        break;
					case 9:
                        ci.Mask = SetupExp.StaticSettings["ADConfigPriority"].ToString();
                        ci.InterpretationType = ChannelInterpretationType.Unsigned;
                        break;
					case 10:
                        ci.Mask = SetupExp.StaticSettings["ADConfigPriority"].ToString();
                        ci.InterpretationType = ChannelInterpretationType.Unsigned;
                        break;
					case 12:
                        ci.Mask = SetupExp.StaticSettings["ADConfigPriority"].ToString();
                        ci.InterpretationType = ChannelInterpretationType.Unsigned;
                        break;
					case 13:
                        ci.Mask = SetupExp.StaticSettings["ADConfigPriority"].ToString();
                        ci.InterpretationType = ChannelInterpretationType.Unsigned;
                        break;
					case 14:
                        ci.Mask = SetupExp.StaticSettings["ADConfigPriority"].ToString();
                        ci.InterpretationType = ChannelInterpretationType.Unsigned;
                        break;
					case 15:
                        ci.Mask = SetupExp.StaticSettings["ADConfigPriority"].ToString();
                        ci.InterpretationType = ChannelInterpretationType.Unsigned;
                        break;
					case 23:
                        ci.Mask = SetupExp.StaticSettings["ADConfigPriority"].ToString();
                        ci.InterpretationType = ChannelInterpretationType.Signed;
                        break;
					default:
                        break;
				}
				// Every accepted record is appended in file order with no check for duplicate
				// names.
				ret.Add(ci);
			}
			return ret;
		}
		#endregion

        #region IItemsCollection Members
        /// <summary>
        /// Имя к7оллекции
        /// </summary>
        public string CollectionName
        {
            get { return "MeasurPoints"; }
        }

		/// <summary>
		/// Клонирование
		/// </summary>
		/// <returns></returns>
        public IItemsCollection Clone()
        {
            // The copy contains only what XmlSerializer writes and reads back, which is the public
            // read/write state of the collection and its items.
            System.Xml.Serialization.XmlSerializer _xs = new System.Xml.Serialization.XmlSerializer(typeof(ChanelInfoCollection));

            MemoryStream _ms = new MemoryStream();
            _xs.Serialize(_ms, this);
            // Rewinding is required, because otherwise Deserialize would start reading at the end
            // of the stream just written.
            _ms.Position = 0;
            return _xs.Deserialize(_ms) as ChanelInfoCollection;
        }


		/// <summary>
		/// Новый элемент
		/// </summary>
		/// <returns></returns>
        public object NewItem()
        {
            // With an empty list the new channel is numbered 1 and uses the default prefix as its
            // source base.
            int chNameIndex = 1;
            string basename = SetupExp.StaticSettings["ADConfigChannelPrefix"].ToString();

            if (this.Count > 0)
            {
                // Trim('k') strips 'k' from both ends of the last name, so "k7" gives 7 and the
                // new number is 8. If parsing fails, TryParse sets the index to 0, so the new
                // channel is numbered 0 rather than 1.
                if (int.TryParse(this[this.Count - 1].ChanelName.Trim('k'), out chNameIndex))
                {
                    chNameIndex++;
                }

                // The last entry's source base is reused only if it starts with one of the two
                // configured prefixes and becomes an integer once leading 'k', 'b' and 'a'
                // characters are trimmed. In that case its first two characters become the base.
                string src = this[this.Count - 1].ChanelSource;
                if (src.StartsWith(SetupExp.StaticSettings["ADConfigChannelPrefix"].ToString())
                    || src.StartsWith(SetupExp.StaticSettings["ADConfigPhysicalChannelPrefix"].ToString()))
                {
                    int n;

                    if (int.TryParse(src.TrimStart('k', 'b', 'a'), out n))
                    {
                        basename = src.Substring(0, 2);
                    }
                }
            }
            return new ChanelInfo(SetupExp.StaticSettings["ADConfigHardcodedSettings2"].ToString() + chNameIndex.ToString(), basename + GetFreeSourceIndex().ToString());
        }

        private int GetFreeSourceIndex()
        {
            // Passes repeat until a full pass finds no source ending with the current number. For
            // example, with sources "a1" and "a2", the first pass moves 1 to 2 and then to 3, and
            // the second pass confirms 3. The match is on trailing text, so "a11" also blocks 1.
            int index = 1;
            bool changed = true;
            while (changed)
            {
                changed = false;
                foreach (ChanelInfo chInfo in this)
                {
                    if (chInfo.ChanelSource.EndsWith(index.ToString()))
                    {
                        index += 1;
                        changed = true;
                    }
                }
            }
            return index;
        }
        #endregion
    }

	/// <summary>
	/// Параметры прибора-номера, способы декодирования
	/// </summary>
	[TypeConverter(typeof(PropertySorter))]
	public class DeviceNumberDecoder : GlobalizedObject
	{
		
        private string fk_name, fchanelNumber;
		private NumberDecodeType filterType;
		private bool fallowFract;
        private string fadditional;
        [Browsable(false)]
        public string Name
        {
            // Hidden alias of ModuleName, so ToString and Name give the same text.
            get { return this.ModuleName; }
        }

		/// <summary>
		/// Имя модуля
		/// </summary>
        [Description("Имя прибора, либо модуля в сборке. Должно соответствовать источнику констант кривых")]
        [GDisplayName("Имя модуля")]
		[PropertyOrder(10)]
        [TxtFormatter]
		[FileSearсh(Path = @"const\", Ext = ".constants")]
        public string ModuleName
        {
            get { return fk_name; }
            set
            {
                fk_name = value;
            }
        }
		/// <summary>
		/// Имя канала измернений
		/// </summary>
		[Description("Имя канала для канала данных или номер канала для DataB")]
		[PropertyOrder(20)]
		[TxtFormatter]
		[GDisplayName("Канал")]
		public string ChannelNumber
		{
			get { return fchanelNumber; }
			set
			{
				fchanelNumber = value;
			}
		}
		/// <summary>
		/// Тип обработки сигнала
		/// </summary>
		[PropertyOrder(30)]
		[TxtFormatter]
		[TypeConverter(typeof(EnumTypeConverter))]
		[GDisplayName("Тип обработки")]
		[Description("Способ извлечения номера прибора и источник получения (DataB или канал данных)")]
		public NumberDecodeType DecodeType
		{
			get
			{
				return filterType;
			}
			set
			{
				filterType = value;

			}
		}
		/// <summary>
		/// Допускать дробные решения
		/// </summary>
		[GDisplayName("Допускать дробное значение")]
		[PropertyOrder(31)]
		[Browsable(false)]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool AllowFract
		{
			get
			{
				return fallowFract;
			}
			set
			{
				fallowFract = value;
			}
		}
		/// <summary>
		/// Поле для дополнительных опций
		/// </summary>
		[GDisplayName("Дополнительно")]
		[PropertyOrder(40)]
		public string Additional
		{
			get
			{
				return fadditional;
			}
			set
			{
				fadditional = value;
			}
		}
        /// <summary>
        /// Поле мнемоники
        /// </summary>
        [PropertyOrder(50)]
        [GDisplayName("Мнемоника")]
        public string Mnemonic
        {
            get
            {
                return smnemonics;
            }
            set
            {
                if (smnemonics == value) return;
                smnemonics = value;
            }
        }
        private string smnemonics;

		/// <summary>
		/// Имя модуля
		/// </summary>
		/// <returns>имя</returns>
		public override string ToString()
		{
            return ModuleName;
		}
		/// <summary>
		/// Строчные параметры
		/// </summary>
		/// <returns>параметры</returns>
		public System.Collections.Generic.Dictionary<string, string> GetStringParams()
		{
            // Each call re-parses Additional, and a null Additional gives an empty result. For
            // example, "Base=10;Mode= Fast" yields {"base":"10","mode":" fast"}: the whole entry
            // is lower-cased, keys are trimmed and values are not. Because empty parts are
            // removed, "a==b" is kept as a/b, while "a=b=c" has three parts and is dropped. A
            // repeated key makes Dictionary.Add throw.
            Dictionary<string, string> ret = new Dictionary<string, string>();
			if (Additional != null)
			{
                foreach (String sub in Additional.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
				{
                    String[] kv = sub.ToLower().Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
					if (kv.Length == 2)
						ret.Add(kv[0].Trim(), kv[1]);
				}
			}
			return ret;
		}
		/// <summary>
		/// Числовые параметры
		/// </summary>
		/// <returns>параметры</returns>
        public System.Collections.Generic.Dictionary<string, int> GetIntParams()
		{
            Dictionary<string, int> ret = new Dictionary<string, int>();
			int x = 0;
            Dictionary<string, string> pars = GetStringParams();
			foreach (string k in pars.Keys)
			{
				// Int32.TryParse accepts surrounding whitespace, so " 10" becomes 10; values that
				// are not integers are left out.
				if (Int32.TryParse(pars[k], out x))
				{
					ret.Add(k, x);
				}
			}
			return ret;
		}
		/// <summary>
		/// An integer option by name as written (the options' names are kept in lower case).
		/// </summary>
		public int GetValue(string name, int def)
		{
			// Stored keys are lower-case, and GetIntParam compares the name exactly as passed.
			// This wrapper lower-cases first so that names with capitals still match.
			return GetIntParam(name.ToLower(), def);
		}
		/// <summary>
		/// Получение целочисленного параметра по имени
		/// </summary>
		/// <param name="name">имя</param>
		/// <param name="def">значение по умолчанию</param>
		/// <returns>значение</returns>
		public int GetIntParam(string name, int def)
		{
            // The options are parsed again on every lookup; a name containing capitals never
            // matches here, because all keys are lower-case.
            Dictionary<string, int> par = GetIntParams();
			if (par.ContainsKey(name))
				return par[name];
			else
				return def;
		}
		/// <summary>
		/// Получение строчного параметра по имени
		/// </summary>
		/// <param name="name">имя</param>
		/// <param name="def">значение по умолчанию</param>
		/// <returns>значение</returns>
        public string GetStringParam(string name, string def)
        {
            Dictionary<string, string> par = GetStringParams();
            // The comparison is exact and the stored keys are lower-case, so the name must be
            // passed in lower case to be found.
            if (par.ContainsKey(name))
                return par[name];
            else
                return def;
        }

		/// <summary>
		/// Конструктор
		/// </summary>
        public DeviceNumberDecoder(): base()
		{
			// The defaults are a fixed module name and a channel number taken from the shared
			// settings; decode type, options and mnemonic keep their type defaults.
			fk_name = "RENBEBEX-31101";
            fchanelNumber = SetupExp.StaticSettings["DeviceNumberDecoderProperty8"].ToString();
        }
	}
}
