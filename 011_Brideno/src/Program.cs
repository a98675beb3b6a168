/*
 * Holds header lines of the form MNEM.UNITS DATA : DESCRIPTION as editable objects, groups them
 * into collections keyed by mnemonic, and bundles five such collections for display in a property
 * grid. LasInfo parses one line in its string constructor and writes it back with ToLine.
 * LasInfoCollection finds items by the first matching mnemonic, adds or updates them through
 * ChangeVal, and joins every line with ToList. The collections implement IItemsCollection so an
 * editor can create, clone and fetch items, while the attributes set the display names and order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MNITDataLib;

namespace Brideno
{
    [ExpandProperties()]
    [TypeConverter(typeof(LasInfoTypeConverter))]
    public class LasInfo
    {
        private string _MNEM = null;
        [DisplayName("Мнемоника")]
        [PropertyOrder(10)]
        public string MNEM
        {
            get { return _MNEM; }
            set { _MNEM = value; }
        }
        private string _UNITS = null;
        [PropertyOrder(20)]
        [DisplayName("Ед. измерения")]
        public string UNITS
        {
            get { return _UNITS; }
            set { _UNITS = value; }
        }
        private string _DATA = null;
        [PropertyOrder(30)]
        [DisplayName("Данные")]
        public string DATA
        {
            get { return _DATA; }
            set { _DATA = value; }
        }
        private string _DESCRIPTION = null;
        [DisplayName("Примечание")]
        [PropertyOrder(40)]
        public string DESCRIPTION
        {
            get { return _DESCRIPTION; }
            set { _DESCRIPTION = value; }
        }
        public void ApplyVrible(LasInfo info, Registration.VaribleCollection col)
        {
            // Acts on the passed info, not on this instance. It replaces the data only when both
            // MNEM and DATA equal "BOREHOLE", taking the value of the "BOREHOLE" entry in col.
            if (info.MNEM == "BOREHOLE")
            {
                if (info.DATA == "BOREHOLE")
                    info._DATA = col["BOREHOLE"].Value;
            }
        }
        public LasInfo GetCloneWithData(Registration.VaribleCollection col)
        {
            // MemberwiseClone copies the four string references, so later assignments to the
            // clone's fields leave this instance unchanged.
            LasInfo result = MemberwiseClone() as LasInfo;
            return result;
        }
        public LasInfo()
        { }

        public override string ToString()
        {
            return this.MNEM;
        }
        
        public LasInfo(string mnem, string data)
        {
            _MNEM = mnem;
            _DATA = data;
        }
        public LasInfo(string mnem, string units, string data, string desc)
        {
            _MNEM = mnem;
            _UNITS = units;
            _DATA = data;
            _DESCRIPTION = desc;
        }
        public string ToLine()
        {            
            // Data containing a newline is wrapped in double quotes, so "a\nb" is written as
            // "\"a\nb\"".
            string data = _DATA != null && _DATA.IndexOf('\n')>=0 
                ? "\""+_DATA+"\""
                : _DATA;

            // For example, STRT, M, 100 and Start give "STRT.M         100:   Start". Null fields
            // format as empty text.
            return string.Format("{0}.{1}         {2}:   {3}", _MNEM, _UNITS, data, _DESCRIPTION);
        }        
        public LasInfo(string line)
        {
            // Expects "MNEM.UNITS DATA : DESCRIPTION": units run up to the first whitespace or
            // colon, data is the shortest text up to the next colon, and the rest is the
            // description. A line that does not match leaves all four fields null rather than
            // throwing.
            Match m = Regex.Match(line, @"^\s*(\w+)[\.\:]([^\s\:]*)\s*(.*?)\:(.*)$");
            if (m.Success)
            {
                // For example, "  STRT.M   100.5 : Start depth" yields STRT, M, 100.5 and "Start
                // depth" after trimming. A colon right after the mnemonic is also accepted as the
                // separator.
                _MNEM = m.Groups[1].Value.Trim();
                _UNITS = m.Groups[2].Value.Trim();
                _DATA = m.Groups[3].Value.Trim();
                _DESCRIPTION = m.Groups[4].Value.Trim();
            }
        }
        public ListViewItem ToListViewItem()
        {
            // The columns are mnemonic, units, data and description, in that order. An image index
            // of -1 shows no image.
            return new ListViewItem(new string[] { this.MNEM, this.UNITS, this.DATA, this.DESCRIPTION }, -1);
        }
    }
    [TypeConverter(typeof(ItemsListArrayConvertor))]
    [ExpandProperties()]
    public class LasInfoCollection : List<LasInfo>, IItemsCollection
    {
        /// <summary>
        /// Matching is exact and case-sensitive and stops at the first hit, so later duplicates are
        /// never updated. A new item is appended with null units and description.
        /// </summary>
        public void ChangeVal(string name, string val)
        {
            var item = this.FirstOrDefault(_ => _.MNEM == name);
            if (item == null)
                Add(new LasInfo(name, val));
            else
                item.DATA = val;
        }
        /// <summary>
        /// An existing item has its units and description overwritten too, even with null.
        /// </summary>
        public void ChangeVal(string name, string val, string units, string desc)
        {
            var item = this.FirstOrDefault(_ => _.MNEM == name);
            if (item == null)
                Add(new LasInfo(name, units, val, desc));
            else
            {
                item.DATA = val;
                item.UNITS = units;
                item.DESCRIPTION = desc;
            }
        }
        public string GetVal(string name)
        {
            var item = this.FirstOrDefault(_ => _.MNEM == name);
            // A missing mnemonic gives an empty string, but an item whose DATA is null returns
            // null.
            return item == null ? string.Empty : item.DATA;
        }
        public double? GetDoubleVal(string name)
        {
            var item = this.FirstOrDefault(_ => _.MNEM == name);
            if (item == null)
                return null;

            double res;
            // Parsing uses the current culture. Null or unparsable data also gives null, so a
            // caller cannot tell a missing item from a bad value.
            return double.TryParse(item.DATA, out res) ? res : (double?)null;
        }
        public string ToList()
        {
            var sb = new StringBuilder();
            // AppendLine ends each line with Environment.NewLine. An empty collection yields an
            // empty string.
            foreach (LasInfo curve in this)
                sb.AppendLine(curve.ToLine());
            return sb.ToString();
        }
        public void SetData(LasInfoCollection col)
        {
            // Passing this same collection leaves it empty, because Clear runs before the copy.
            Clear();
            AddRange(col);
        }
        public bool DataTypeSupported(Type type)
        {
            // Accepts LasInfo and any type derived from it.
            return typeof(LasInfo).IsAssignableFrom(type);
        }
        public IList GetList()
        {
            // Returns the live list, so changes made through it alter this collection.
            return this;
        }
        public IItemsCollection Clone()
        {
            // The new list shares the same LasInfo objects, so an edit to an item shows in both
            // lists.
            var result = new LasInfoCollection();
            result.AddRange(this);
            return result;
        }

        public object NewItem()
        {
            return new LasInfo();
        }
        public string CollectionName
        {
            get { return "Параметр"; }
        }

        public void SomePropertyChanged(PropertyValueChangedEventArgs e)
        {
        }
        public object GetItem(string name)
        {
            // Returns null when no item has that mnemonic.
            return this.FirstOrDefault(_ => _.MNEM == name);
        }
    }
    /// <summary>
    /// Each of the five collections starts empty rather than null, and the setters can replace
    /// them. The PropertyOrder values place ParamsInfo at 35, between the curves and the additional
    /// group.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class LasParams
    {
        [DisplayName("Версия")]
        [PropertyOrder(10)]
        public LasInfoCollection VerInfo
        {
            get { return _verInfo; }
            set { _verInfo = value; }
        }
        private LasInfoCollection _verInfo = new LasInfoCollection();

        [DisplayName("Скважина")]
        [PropertyOrder(20)]
        public LasInfoCollection WellInfo
        {
            get { return _wellInfo; }
            set { _wellInfo = value; }
        }
        private LasInfoCollection _wellInfo = new LasInfoCollection();

        [DisplayName("Кривые")]
        [PropertyOrder(30)]
        public LasInfoCollection CurvesInfo
        {
            get { return _curvesInfo; }
            set { _curvesInfo = value; }
        }
        private LasInfoCollection _curvesInfo = new LasInfoCollection();

        [DisplayName("Параметры")]
        [PropertyOrder(35)]
        public LasInfoCollection ParamsInfo
        {
            get { return _paramsInfo; }
            set { _paramsInfo = value; }
        }
        private LasInfoCollection _paramsInfo = new LasInfoCollection();

        [DisplayName("Дополнительно")]
        [PropertyOrder(40)]
        public LasInfoCollection OtherInfo
        {
            get { return _otherInfo; }
            set { _otherInfo = value; }
        }
        private LasInfoCollection _otherInfo = new LasInfoCollection();
    }
}
