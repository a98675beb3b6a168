/*
 * Holds the descriptive data of one well: a set of string fields, a bottom-hole depth, a ReferInfo
 * with extra named values and three LAS section collections. A single shared instance is created
 * in the static constructor and is reachable through CurrentWellInfo. GetParam resolves a
 * lowercase, trimmed mnemonic in a fixed order: four built-in properties first, then
 * ReferInfo.Data, then the LAS ~Well section. Persistence and Clone both serialize the whole
 * object with XmlSerializer, and both call ReferInfo.UpdateVaribles before writing.
 * GetWellInfoData and SetWellInfoData use reflection to move string properties carrying
 * PartOfWellInfoAttribute to and from a name-to-value dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Xml.Serialization;
using System.IO;
using Brideno.Registration;

namespace Brideno
{
    /// <summary>
    /// Информация о скважине
    /// </summary>
    [TypeConverter(typeof(WellInfoTypeConverter))]
    public class WellInfo : GlobalizedObject
    {
        /// <summary>
        /// Shared instance. It is assigned in the static constructor, so it is non-null on first
        /// read unless a caller later sets it to null.
        /// </summary>
        private static WellInfo _currentWellInfo;
        private string _description;
        private string _well;
        private string _kust;
        private string _fld;
        private string _mest;
        private string _operator;
        private decimal _zaboy;
        private ReferInfo _referInfo;
        private string _gisGoal;
        private string _gisGoalType;
        private WillInfoLASParams _lasParams;
        /// <summary>
        /// Конструктор
        /// </summary>
        public WellInfo()
        {
            // The string fields start as "" rather than null, so GetWellInfoData returns an entry
            // for each of them on a fresh object. GisGoal and GisGoalType are not initialised and
            // stay null.
            _description = "";
            _well = "";
            _kust = "";
            _fld = "";
            _mest = "";
            _operator = "";

            // Both helpers are created here so that GetParam can enumerate ReferInfo.Data and
            // LASParams.LasWellSection on a new object without null checks.
            _referInfo = new ReferInfo();

            LASParams = new WillInfoLASParams();
        }

        /// <summary>
        /// Файл, куда сохраняется эта информация
        /// </summary>
        public static string WellInfoFile
        {
            get {
                // The two parts are joined by plain concatenation, so any path separator must come
                // from one of them.
                return RegPaths.RegistrationDataPath + Strings.H7DTKPISTz;
            }
        }

        /// <summary>
        /// Текущая WellInfo
        /// </summary>
        public static WellInfo CurrentWellInfo
        {
            get {
                return _currentWellInfo;
            }
            set {
                _currentWellInfo = value;
            }
        }

        /// <summary>
        /// Возвращает краткую строку (скважину) для WellInfo.
        /// </summary>
        public override string ToString()
        {
            // Returns "" for a freshly constructed object, because Well is initialised to an empty
            // string.
            return Well;
        }

        /// <summary>
        /// Получает параметр по наименованию в WellInfo
        /// <param name="mnem">Наименование</param>
        /// <returns>Значение параметра или null</returns>
        /// </summary>
        public string GetParam(string mnem)
        {
            // Normalising the input once means the four constant comparisons below are exact and
            // case-sensitive. A constant matches only if it is already lowercase and trimmed. A
            // null mnem throws here.
            mnem = mnem.ToLower().Trim();

            // Built-in properties take priority. If a ReferInfo entry or LAS line has the same
            // name, it is never reached.
            if
            (mnem == Strings.dtrPN13C3) { return Well; }
            if
            (mnem == Strings.Ngvwodau6w) { return Description; }
            if
            (mnem == Strings.cnFfMDZJR0) { return Kust; }
            if
            (mnem == Strings.D9Med7uQvj) { return Mest; }

            // The first ReferInfo entry whose trimmed, lowercased name equals mnem wins. For
            // example, a Data entry named " Depth " matches the input "DEPTH".
            foreach
            (ReferInfoData data in ReferInfo.Data)
            {
                if
                ((data.Name.Trim().ToLower() == mnem))
                {
                    return data.Data;
                }
            }

            // Only the ~Well LAS section is searched. The ~Parameter and ~Other sections are not
            // consulted.
            foreach
            (LasInfo info in LASParams.LasWellSection)
            {
                if
                ((info.MNEM.ToLower().Trim() == mnem))
                {
                    return info.DATA;
                }
            }

            // Null is returned when no property, ReferInfo entry or ~Well line matches.
            return null;
        }

        /// <summary>
        /// Возвращает имя параметрта WellInfo по их Name
        /// </summary>
        /// <param name="name">Наименовае параметра</param>
        /// <returns>Наименование или null</returns>
        public string GetParamName(string name)
        {
            // Same normalisation as GetParam. The result is the display name, not the value.
            string s = name.ToLower().Trim();

            // For the four built-in keys, a different Strings constant is returned as the name.
            if
            (s == Strings.dtrPN13C3) { return Strings.CRV572Ui0; }
            if
            (s == Strings.Ngvwodau6w) { return Strings.AC2l5R3xks; }
            if
            (s == Strings.cnFfMDZJR0) { return Strings.QlGaeT6Gg5; }
            if
            (s == Strings.D9Med7uQvj) { return Strings.xw1u5fVVrN; }

            // The entry's name is returned with its stored casing and spacing, so "DEPTH" can
            // yield " Depth ".
            foreach
            (ReferInfoData data in ReferInfo.Data)
            {
                if
                (data.Name.Trim().ToLower() == name.Trim().ToLower())
                {
                    return data.Name;
                }
            }
            
            // Unlike GetParam, LAS sections are not searched, so a mnemonic found only in
            // LasWellSection gives null here.
            return null;
        }


        /// <summary>
        /// Клон
        /// </summary>
        public WellInfo Clone()
        {
            // This is the same step that Save(Stream) performs, so a clone and a saved file pass
            // through identical preparation before serialization.
            ReferInfo.UpdateVaribles();
            // Deep copy by an XML round trip. Only members that XmlSerializer writes are carried
            // over, and the static CurrentWellInfo is not part of the copy.
            XmlSerializer xs = new XmlSerializer(GetType());
            MemoryStream ms = new MemoryStream();
            xs.Serialize(ms, this);
            // The stream is rewound so that Deserialize reads the XML that was just written,
            // starting from its first byte.
            ms.Position = 0;
            return xs.Deserialize(ms) as WellInfo;
        }

        /// <summary>
        /// Сохранить в файл
        /// </summary>
        public void Save(string fileName)
        {
            // FileMode.Create truncates an existing file or creates a new one, so the previous
            // contents are replaced.
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Save(fs);
            }
        }

        /// <summary>
        /// Сохранить в поток
        /// </summary>
        public void Save(Stream s)
        {
            ReferInfo.UpdateVaribles();
            XmlSerializer xs = new XmlSerializer(GetType());
            // The serializer is built from GetType(), so a derived instance is written with its
            // own type as the root element.
            xs.Serialize(s, this);
        }

        /// <summary>
        /// Сохранить
        /// </summary>
        public void Save()
        {
            // Writes to the fixed WellInfoFile location.
            Save(WellInfoFile);
        }

        /// <summary>
        /// Загрузить из файла
        /// </summary>
        public static WellInfo Load(string fileName)
        {
            // The serializer is built for WellInfo itself. FileMode.Open throws if the file does
            // not exist.
            XmlSerializer xs = new XmlSerializer(typeof(WellInfo));

            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                return xs.Deserialize(fs) as WellInfo;
            }
        }

        /// <summary>
        /// Строки, используемые в WellInfo
        /// </summary>
        public static List<string> MainWellStrings
        {
            get {
                // Uses typeof(WellInfo), not the runtime type, so the list ignores properties that
                // derived classes add.
                Type t = typeof(WellInfo);
                List<string> ls = new List<string>();

                
                // GetProperties() returns public static properties as well as instance ones. The
                // static WellInfoFile is therefore listed next to Description, Well, Kust, Fld,
                // Mest, Operator, GisGoal and GisGoalType. The attribute is not checked, and the
                // order is not guaranteed.
                foreach
                (PropertyInfo pro in t.GetProperties())
                {
                    if
                    (pro.PropertyType == typeof(string))
                    {
                        ls.Add(pro.Name);
                    }
                }

                return ls;
            }
        }

        /// <summary>
        /// Возвращает словарь всех свойств в WellInfo, помеченных атрибутом PartOfWellInfoAttribute
        /// </summary>
        /// <returns>Словарь типа: имя свойства - значение свойства</returns>
        public Dictionary<string, string> GetWellInfoData()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();

            // The runtime type is used here, so string properties with the attribute on a derived
            // class are included too.
            Type t = GetType();
            PropertyInfo[] all = t.GetProperties();

            foreach (PropertyInfo pi in all)
            {
                // Both conditions are required. Zaboy carries PartOfWellInfoAttribute but is
                // decimal, so it is never exported. GisGoal is a string but lacks the attribute,
                // so it is skipped as well.
                if 
                ((pi.PropertyType == typeof(string)) && (pi.GetCustomAttributes(typeof(PartOfWellInfoAttribute), true).Length > 0))
                {
                    string str = pi.GetValue(this, null) as string;

                    // Null values are left out, so the dictionary can have fewer keys than there
                    // are marked properties.
                    if (str != null)
                        dic.Add(pi.Name, str);
                }
            }

            return dic;
        }

        /// <summary>
        /// Устанавливает свойства WellInfo по их названиям (здесь, в отличие от GetRefer, возможно установка только пометенных атрибутом PartOfWellInfoAttribute)
        /// </summary>
        public void SetWellInfoData(Dictionary<string, string> dic)
        {
            Type t = GetType();
            PropertyInfo[] all = t.GetProperties();

            foreach (PropertyInfo pi in all)
            {
                // Properties whose names are absent from dic keep their current values, and extra
                // keys in dic are ignored. A null dic throws here.
                if 
                ((pi.PropertyType == typeof(string)) && (pi.GetCustomAttributes(typeof(PartOfWellInfoAttribute), true).Length > 0) && dic.ContainsKey(pi.Name))
                {
                    // The value is assigned as given, so a null in the dictionary sets the
                    // property to null.
                    pi.SetValue(this, dic[pi.Name], null);
                }
            }
        }

        /// <summary>
        /// Примечание (COMM)
        /// </summary>
        [PropertyOrder(1)]
        [PartOfWellInfo()]
        [GDisplayName("Commentary", "Примечание (COMM)", null)]
        [GlobalizedCategory(" Main", " Основные")]
        [TypeConverter(typeof(WellEntryTypeConverter))]
        public string Description
        {
            get {
                return _description;
            }
            set {
                _description = value;
            }
        }
        /// <summary>
        /// Скважина
        /// </summary>
        [GDisplayName("Well", "Скважина (WELL)", "Quyu")]
        [GlobalizedCategory(" Main", " Основные")]
        [PropertyOrder(10)]
        [PartOfWellInfo()]
        [TypeConverter(typeof(WellEntryTypeConverter))]
        public string Well
        {
            get {
                return _well;
            }
            set {
                _well = value;
            }
        }
        /// <summary>
        /// Куст
        /// </summary>
        [GlobalizedCategory(" Main", " Основные")]
        [GDisplayName("Cluster", "Куст (KUST)", "Klaster")]
        [PropertyOrder(20)]
        [PartOfWellInfo()]
        [TypeConverter(typeof(WellEntryTypeConverter))]
        public string Kust
        {
            get {
                return _kust;
            }
            set {
                _kust = value;
            }
        }
        /// <summary>
        /// Площадь
        /// </summary>
        [PropertyOrder(30)]
        [PartOfWellInfo()]
        [GDisplayName("Field", "Площадь (FLD)", "Sahə")]
        [GlobalizedCategory(" Main", " Основные")]
        [TypeConverter(typeof(WellEntryTypeConverter))]
        public string Fld
        {
            get {
                return _fld;
            }
            set {
                _fld = value;
            }
        }
        /// <summary>
        /// Месторождение
        /// </summary>
        [PropertyOrder(40)]
        [PartOfWellInfo()]
        [GDisplayName("Deposit", "Месторождение (MEST)", "Depozit")]
        [GlobalizedCategory(" Main", " Основные")]
        [TypeConverter(typeof(WellEntryTypeConverter))]
        public string Mest
        {
            get {
                return _mest;
            }
            set {
                _mest = value;
            }
        }
        /// <summary>
        /// Оператор
        /// </summary>
        [PropertyOrder(50)]
        [PartOfWellInfo()]
        [GDisplayName("Operator", "Оператор (OPER)", null)]
        [GlobalizedCategory(" Main", " Основные")]
        [TypeConverter(typeof(WellEntryTypeConverter))]
        public string Operator
        {
            get {
                return _operator;
            }
            set {
                _operator = value;
            }
        }
        
        /// <summary>
        /// Забой (для программы "Забой скважины").
        /// </summary>
        [GDisplayName("Borehole bottom", "Глубина забоя (ZABOY)", "Quyu dibi")]
        [GlobalizedCategory(" Main", " Основные")]
        [TypeConverter(typeof(NormDecimalConverter))]
        [PropertyOrder(50)]
        [PartOfWellInfo()]
        public decimal Zaboy
        {
            // Defaults to 0. It is shown through NormDecimalConverter and uses the same
            // PropertyOrder value, 50, as Operator.
            get {
                return _zaboy;
            }
            set {
                _zaboy = value;
            }
        }
        /// <summary>
        /// Дополнительные параметры, используемые при регистрации
        /// </summary>
        [PropertyOrder(60)]
        [GlobalizedCategory(" Main", " Основные")]
        [GDisplayName("Additional", "Данные по исследованию", null)]
        [ReferSource(RefersPath = "Refer\\")]
        [Browsable(false)]
        public ReferInfo ReferInfo
        {
            // Hidden from the property grid by Browsable(false), but still serialized and still
            // searched by GetParam and GetParamName.
            get {
                return _referInfo;
            }
            set {
                _referInfo = value;
            }
        }

        /// <summary>
        /// Сохраняется в WellInfo для того, чтобы при пакетной регистрации решить WPIT-хвостовые проблемы
        /// </summary>
        [Browsable(false)]
        public string GisGoal
        {
            // Not marked PartOfWellInfo, so it is excluded from GetWellInfoData and
            // SetWellInfoData. It is still kept by Save and Clone through XML serialization.
            get {
                return _gisGoal;
            }
            set {
                _gisGoal = value;
            }
        }

        /// <summary>
        /// Сохраняется в WellInfo для того, чтобы при пакетной регистрации решить WPIT-хвостовые проблемы
        /// </summary>
        [Browsable(false)]
        public string GisGoalType
        {
            get {
                return _gisGoalType;
            }
            set {
                _gisGoalType = value;
            }
        }

        /// <summary>
        /// LAS-секции
        /// </summary>
        [Browsable(false)]
        public WillInfoLASParams LASParams
        {
            get {
                return _lasParams;
            }
            set {
                _lasParams = value;
            }
        }
        static WellInfo()
        {
            // Runs once, before the first use of the type, so CurrentWellInfo starts out as an
            // empty well with all of the defaults set by the instance constructor.
            _currentWellInfo = new WellInfo();
        }
    }

    /// <summary>
    /// LAS-параметры WellInfo
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class WillInfoLASParams
    {
        /// <summary>
        /// One collection per LAS section. Only _lasWellSection is read by WellInfo.GetParam.
        /// </summary>
        private LasInfoCollection _lasWellSection;
        private LasInfoCollection _lasParamSection;
        private LasInfoCollection _lasOtherSection;
        /// <summary>
        /// Секция V~Well
        /// <remarks>
        /// Достаточно непонятно, что делать с V~Well и LASInfo, но, пока я останвил выбор на работе с ними как со сторкой. А потом, видимо, сломаю себе голову. Но такая уж структурка LAS.
        /// </remarks>
        /// </summary>
        [PropertyOrder(70)]
        [GDisplayName("~Well")]
        [GlobalizedCategory("LAS", "LAS")]
        public LasInfoCollection LasWellSection
        {
            get {
                return _lasWellSection;
            }
            set {
                _lasWellSection = value;
            }
        }

        /// <summary>
        /// Секция V~Params
        /// <remarks>
        /// Достаточно непонятно, что делать с V~Well и LASInfo, но, пока я останвил выбор на работе с ними как со сторкой. А потом, видимо, сломаю себе голову. Но такая уж структурка LAS.
        /// </remarks>
        /// </summary>
        [PropertyOrder(71)]
        [GDisplayName("~Parameter")]
        [GlobalizedCategory("LAS", "LAS")]
        public LasInfoCollection LasParamSection
        {
            get {
                return _lasParamSection;
            }
            set {
                _lasParamSection = value;
            }
        }

        /// <summary>
        /// Секция V~Other
        /// </summary>
        [PropertyOrder(72)]
        [GDisplayName("~Other")]
        [GlobalizedCategory("LAS", "LAS")]
        public LasInfoCollection LasOtherSection
        {
            get {
                return _lasOtherSection;
            }
            set {
                _lasOtherSection = value;
            }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public WillInfoLASParams()
        {
            // All three collections start empty instead of null, so enumerating any section of a
            // new object is valid. The public setters can still replace them with null.
            _lasWellSection = new LasInfoCollection();
            _lasParamSection = new LasInfoCollection();
            _lasOtherSection = new LasInfoCollection();
        }
    }

}
