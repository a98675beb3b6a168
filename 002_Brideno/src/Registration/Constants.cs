/*
 * Holds named numeric constants grouped by curve, and curves grouped by device, for a
 * property-grid style editor that reaches them through IItemsCollection and
 * ItemsListArrayConvertor. CurveConstants keeps an ordered list of Constant entries. It finds and
 * sets them by case-insensitive name and can write them to text and read them back line by line.
 * CurveConstantsCollection is a list of curves found by trimmed name. DeviceConstants wraps such a
 * collection, replaces curves by exact name, and asks subscribers of GetNewCurve to supply a new
 * curve when the editor requests one.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Linq;


namespace Brideno.Registration
{
    [Serializable]
    [TypeConverter(typeof(ItemsListArrayConvertor))]
    public class CurveConstants:IItemsCollection
    {
        CurveClb _Calibration;
        string _Name;
        AdditCurveInfo _AdditCurveInfo;
        /// <summary>
        /// Constants are kept in insertion order, and every lookup is a linear scan of this list.
        /// </summary>
        List<Constant> _Collection;

        /// <summary>
        /// Задать значение по имени, если параметра с таким имеменем нет - то он создается
        /// </summary>
        public void SetConstant(string name, double val)
        {
            // Both names are lower-cased, so "Gain" and "GAIN" match the same entry. Only the
            // first match is updated, because return ends the scan; any later duplicate keeps its
            // old value.
            foreach (Constant cc in Collection)
                if (cc.Name.ToLower() == name.ToLower())
                {
                    cc.Value = val;
                    return;
                }
            // This is reached only when no name matched, so the new constant is appended at the
            // end of the list.
            Collection.Add(new Constant(name, val));
        }
        public bool DataTypeSupported(Type type)
        {
            // Reports that no type is supported.
            return false;
        }
        public object NewItem()
        {
            return new Constant();
        }
        public IItemsCollection Clone()
        {
            // Returns the same instance rather than a copy, so edits made through the result
            // change this object.
            return this;
        }
        public System.Collections.IList GetList()
        {
            return Collection;
        }


        
        #region Constructors
        public CurveConstants()
        {
            _AdditCurveInfo = new AdditCurveInfo();
            _Calibration = new CurveClb(false);
            _Collection = new List<Constant>();
            _Name = "";
        }
        /// <summary>
        /// The fields are initialised as in the parameterless constructor, and then the given name
        /// is assigned through the property.
        /// </summary>
        public CurveConstants(string name)
        {
            _AdditCurveInfo = new AdditCurveInfo();
            _Calibration = new CurveClb(false);
            _Collection = new List<Constant>();
            _Name = "";
            Name = name;
        }
        #endregion

        #region Methods
        public Constant GetConstant(string name)
        {
            // Returns the first case-insensitive match, or null when none exists, so callers must
            // check the result.
            foreach (Constant ccs in Collection)
                if (ccs.Name.ToLower() == name.ToLower())
                    return ccs;
            return null;
        }
        public Dictionary<string, double> ToDictionary()
        {
            // Keys use the default case-sensitive comparison, unlike GetConstant, and a repeated
            // name keeps its first value. For example, a=1, A=2, a=3 gives {a:1, A:2}.
            Dictionary<string, double> dd = new Dictionary<string, double>(Collection.Count);
            foreach (Constant c in Collection)
            {
                if(!dd.ContainsKey(c.Name))
                    dd.Add(c.Name, c.Value);
            }
            return dd;
        }
        #endregion

        #region Properties ------------------------------------------------------
        /// <summary>
        /// Дополнительная информация
        /// </summary>
        public AdditCurveInfo AdditCurveInfo
        {
            get { return _AdditCurveInfo; }
            set { _AdditCurveInfo = value; }
        }
        #region Calibration
        public CurveClb Calibration
        {
            get { return _Calibration; }
            set { _Calibration = value; }
        }
        #endregion
        /// <summary>
        /// Коллекция расчетных констант
        /// </summary>
        public List<Constant> Collection
        {
            get { return _Collection; }
            set { _Collection = value; }
        }
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        #endregion
        public override string ToString()
        {
            
            return Name;
        }
        /// <summary>
        /// в строку
        /// </summary>
        public string ToOneString()
        {
            
            // Each constant adds "name = value; ". For example, k=2 and b=0.5 give "k = 2; b =
            // 0.5; ", with values formatted by the current culture.
            string s;
            s="";
            foreach(Constant c in Collection)
            {
               s=s+c.Name+ " = "+c.Value.ToString()+"; "; 
            }
            return s;

        }
        /// <summary>
        /// в многострочную строку
        /// </summary>
        public string ToStringList()
        {
            string s;
            s="";
            foreach(Constant c in Collection)
            {
               // Uses the same "name = value" form with one constant per line, which is the layout
               // FromStringList reads back.
               s=s+c.Name+ " = "+c.Value.ToString()+"\n"; 
            }
            return s;
        }
        /// <summary>
        /// распарсить когда из многострочной строки
        /// </summary>
        public static CurveConstants FromStringList(string str)
        {
            CurveConstants res;
            // Splitting on '\n' and then trimming '\r' and spaces from each line handles both LF
            // and CRLF text.
            string[] ls=str.Split('\n');
            res=new CurveConstants();
            for(int i=0;i<ls.Length;i++)
            {
                string[] sns=ls[i].Trim(' ', '\r').Split('=');
                // Lines with no '=' or with more than one '=' are skipped.
                if(sns.Length==2)
                {
                    string name=sns[0].Trim();
                    double val=0.0;
                    // If parsing fails, the line is dropped silently. Names are added directly
                    // rather than through SetConstant, so a repeated name produces two entries.
                    if(double.TryParse(sns[1].NormalizeDecimal(), out val))
                    res.Collection.Add(new Constant(name, val));
                }
                
            }
            return res;
        }

        #region IItemsCollection Members

        string IItemsCollection.CollectionName
        {
            get { return  "";}
        }

        void IItemsCollection.SomePropertyChanged()
        {
            
        }

        object IItemsCollection.GetItem(string name)
        {
            // Always throws, so a single constant of a curve can never be fetched by name through
            // the interface.
            throw new Exception("Порядок значений в кривой должен быть строго задан. Выбор произвольного параметра из списка недопустим.");
        }

        #endregion
    }
    [Serializable]
    public class CurveConstantsCollection:List<CurveConstants>,IItemsCollection
    {
        public bool DataTypeSupported(Type type)
        {
            // Only CurveConstants items are accepted.
            return type == typeof(CurveConstants);
        }

        public System.Collections.IList GetList()
        {
            return this;
        }
        public IItemsCollection Clone()
        {
            return this;
        }

        public object NewItem()
        {
            // Always returns null, so this collection never creates an item itself.
            return null;
        }

        public string CollectionName
        {
            get { return "Curves"; }
        }
        public void SomePropertyChanged()
        {
        }
        public object GetItem(string name)
        {
            // Names are compared after trimming but with case kept, and the first match wins. The
            // method returns null when nothing matches.
            foreach (CurveConstants cc in this)
            {
                if (cc.Name.Trim()==name.Trim())
                    return cc;
            }
            return null;
        }
        
    }
    [Serializable]
    [ExpandProperties()]
    [TypeConverter(typeof (ItemsListArrayConvertor))]
    public class DeviceConstants:IItemsCollection
    {
        public class NewCurveEventArgs:EventArgs
        {
            CurveConstants _Consts;
            public CurveConstants Consts 
            { 
                get { return _Consts; } 
                set { _Consts = value; } 
            }
        }
        /// <summary>
        /// Raised by NewItem; a handler supplies the new curve by setting Consts on the event
        /// arguments.
        /// </summary>
        public event EventHandler<NewCurveEventArgs> GetNewCurve;
        #region fields
        DateTime? _Date;
        CurveConstantsCollection _Collection;
        string _Number;
        decimal? _DeviceLength;
        List<LasInfo> _AdditionalInfo;
        #endregion
        #region Properties
        [GDisplayName("Дата калибровки")]
        public DateTime? Date
        {
            get { return _Date; }
            set { _Date = value; }
        }
        [GDisplayName("Curves", "Кривые", null)]
        [TypeConverter(typeof (ItemsListArrayConvertor))]
        [ExpandProperties]
        public CurveConstantsCollection Collection
        {
            get { return _Collection; }
            set { _Collection = value; }
        }
        [Browsable(false)]
        public string Number
        {
            get { return _Number; }
            set { _Number = value; }
        }
        public decimal? DeviceLength
        {
            get { return _DeviceLength; }
            set { _DeviceLength = value; }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Date, Number and DeviceLength stay null until they are set.
        /// </summary>
        public DeviceConstants()
        {
            _Collection = new CurveConstantsCollection();
            AdditionalInfo = new List<LasInfo>();
        }
        public DeviceConstants(string num)
        {
            _Collection = new CurveConstantsCollection();
            _Number = num;
            AdditionalInfo = new List<LasInfo>();
        }
        #endregion

        public override string ToString()
        {
            // Returns an empty string when no number has been assigned.
            return Number ?? "";
            }
        public void SetConstants(CurveConstants cc)
        {
            // Removes the first curve whose name is exactly equal, with case kept and no trimming.
            // The break is required because continuing the foreach after Remove would throw on the
            // changed list.
            foreach(CurveConstants c in Collection)
            {
                if (c.Name==cc.Name)
                {
                    Collection.Remove(c);
                    break;
                }
            }
            // The replacement is appended, so a replaced curve moves to the end of the collection.
            Collection.Add(cc);
        }
        #region IItemsCollection Members

        public string CollectionName
        {
            get { return "Curves"; }
        }

        public void SomePropertyChanged()
        {
        }

        public object GetItem(string name)
        {
            // Always returns null, unlike CurveConstantsCollection.GetItem, which searches by
            // name.
            return null;
        }

        #endregion

        #region IItemsCollection Members


        public bool DataTypeSupported(Type type)
        {
            return false;
        }

        public System.Collections.IList GetList()
        {
            // Returns the live curve collection, so edits made through this list change the device
            // directly.
            return Collection;
        }
        #endregion

        #region IItemsCollection Members

        public IItemsCollection Clone()
        {
            // Returns this same object rather than a copy.
            return this;
        }

        public object NewItem()
        {
            // Returns null when there are no subscribers or when the handler leaves Consts null.
            if (GetNewCurve != null)
            {
                NewCurveEventArgs ee = new NewCurveEventArgs();
                GetNewCurve(this, ee);
                if (ee.Consts != null)
                    return ee.Consts;
            }
            return null;
        }

        #endregion
        /// <summary>
        /// Дополнительная информация
        /// </summary>
        public List<LasInfo> AdditionalInfo
        {
            get { return _AdditionalInfo; }
            set { _AdditionalInfo = value; }
        }
    }
}
