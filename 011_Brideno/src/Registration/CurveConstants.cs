/*
 * Holds a named set of numeric constants for one curve, along with its calibration and extra curve
 * info, and turns that set into plain text and back. ToStringList writes the name and then one
 * indented line per constant. FromStringList reads constant lines back, skips the first segment
 * and never sets Name. ToOneString flattens the same text onto one line, and ToDictionary gives
 * name-to-value pairs. The IItemsCollection members return fixed values and take no part in this
 * path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Brideno.Registration
{
    [TypeConverterAttribute(typeof(ItemsListArrayConvertor))]
    [Editor(typeof(ConstStringEditor),typeof(System.Drawing.Design.UITypeEditor))]
    [Serializable]
    public class CurveConstants: IItemsCollection
    {
        public AdditCurveInfo AdditCurveInfo { get; set; }
        public CurveClb Calibration { get; set; } 
        public List<Constant> Collection { get; set; }
        public string Name { get; set; }

        #region IItemsCollection Members

        public bool DataTypeSupported(Type type)
        {
            return true;
        }

        public object NewItem()
        {
            return null;
        }

        public IItemsCollection Clone()
        {
            return null;
        }

        public System.Collections.IList GetList()
        {
            return null;
        }

        #endregion

        public CurveConstants()
		{

		}

        public CurveConstants(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Gets the constant from collection
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Constant GetConstant(string name)
        {
           
            // Matching ignores case and surrounding whitespace on both sides, so " Gain " finds
            // "gain". The first match wins, and null comes back when nothing matches. Collection
            // must already be set.
            foreach (Constant cur in Collection)
            {
                if (((cur.Name.ToLower().Trim()).CompareTo(name.ToLower().Trim()) == 0))
                {
                    return cur;
                }
            }
            return null;
        }

        public Dictionary<string, double> ToDictionary()
        {
            Dictionary<string, double> res = new Dictionary<string, double>();

            // Constants whose Value is null are left out. A repeated name keeps its last value,
            // because the indexer overwrites instead of throwing.
            foreach (var c in Collection)
                if (c.Value != null)
                    res[c.Name] = (double)c.Value;
            return res;
         }

        public override string ToString()
        {
            return this.Name;
        }

        public string ToOneString()
        {
            // Record separators become spaces and every CR and LF is removed, so the whole text
            // fits on one line.
            string ret = ToStringList().Replace(BridenoPack.RecordSeparator, " ");
            ret = ret.Replace("\r", "");
            return ret.Replace("\n", "");
        }

        
        public string ToStringList()
        {
            string ret = "";
            ret = this.Name + BridenoPack.RecordSeparator;
            foreach (Constant c in Collection)
            {
                // Each constant goes on its own line, indented by two spaces and ended with CR LF.
                ret += "  " + c.ToStringList() + "\r\n";
            }
            return ret;
        }

        public static CurveConstants FromStringList(string str)
        {
           
            char [] SymNewString = {'\r','\n'};
            // Splitting on CR and LF separately turns each CRLF into an empty entry, which the
            // blank check below skips.
            string [] TempArr = str.Split(SymNewString);

            CurveConstants res = new CurveConstants();
            res.Collection = new List<Constant>();
            // Starts at 1, so the first segment, which begins with the curve name, is never read
            // as a constant.
            for (int i =1; i < TempArr.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(TempArr[i]))
                    continue;
                TempArr[i] = TempArr[i].Trim();
                // Old-format line: the name is the text before the first old separator, and the
                // value is the text up to the next one. For example, with S as the old separator,
                // "K S 1.5 S x" gives name "K" and value 1.5.
                int sepIndex = TempArr[i].IndexOfAny(BridenoPack.FieldSeparatorOld);
                string t = sepIndex >= 0 ? TempArr[i].Substring(sepIndex) : "";
                if (!string.IsNullOrWhiteSpace(t))
                {
                    t = t.Trim(BridenoPack.FieldSeparatorOld);
                    t = t.Substring(0, t.IndexOfAny(BridenoPack.FieldSeparatorOld));


                    res.Collection.Add(new Constant(TempArr[i].Substring(0, TempArr[i].IndexOfAny(BridenoPack.FieldSeparatorOld)).Trim(),
                      Convert.ToDouble(t.Trim())));
                }
                else
                {
                    // New-format line: fields are name, value and an optional Edited flag. Convert
                    // parses them, so the current culture's number format applies.
                    string[] sepsArr = TempArr[i].Split(BridenoPack.FieldSeparator);
                    
                    var TempVar = new Constant(sepsArr[0].Trim(), Convert.ToDouble(sepsArr[1].Trim()));

                    if (sepsArr.Length > 2)
                    {
                        TempVar.Edited = Convert.ToBoolean(sepsArr[2].Trim());
                    }                

                    res.Collection.Add(TempVar);


                }
            }
                       
            return res;
        }
        #region IItemsCollection Members

        string IItemsCollection.CollectionName
        {
            get { return null; ; }
        }

        void IItemsCollection.SomePropertyChanged(PropertyValueChangedEventArgs e)
        {
        }

        object IItemsCollection.GetItem(string name)
        {
            return null;
        }

        #endregion
    }
}
