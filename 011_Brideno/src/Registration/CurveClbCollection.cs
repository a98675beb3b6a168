/*
 * Holds the curves of one calibration for the collection editor through IItemsCollection. ToText
 * turns each curve into a range entry for display and ToString. The StepCount setter keeps the
 * length of each curve's data in line with the step count. Clone builds an independent copy of the
 * list with a copy of each curve, and GetItem finds a curve by name.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;


#endregion

namespace Brideno.Registration
{
    [Serializable]
    public partial class CurveClbCollection : IItemsCollection
    {
        private List<CurveClb> _Collection = new List<CurveClb>();

        private int _StepCount;

        #region IItemsCollection Members

        /// <summary>
        /// Builds "srcMin:tgtMin:srcMax:tgtMax:extrapolation:cyclic" for each curve and joins the
        /// entries with ';'. The first source and target values are scaled by 0.95 and the last by
        /// 1.05, so sources [10, 20] with targets [1, 2] give "9.5:0.95:21:2.1:...". Doubles are
        /// formatted in the current culture.
        /// </summary>
        public string ToText()
        {
            string res = "";
            foreach (CurveClb clb in Collection)
            {
                // The target count also indexes the last source value, so both lists must be the
                // same length.
                int cnt = clb.Target.Target.Count;
                // Тестируем первый и последний размер
                try
                {
                    // Any failure here, including GetLeft, an empty list or a non-numeric value,
                    // is replaced by one generic exception and the original is lost.
                    object Min = clb.GetLeft();
                    res = res + (res == "" ? @"" : @";") +
                          Convert.ToDouble(clb.Source.Source[0])*0.95 + @":" +
                          Convert.ToDouble(clb.Target.Target[0])*0.95 + @":" +
                          Convert.ToDouble(clb.Source.Source[cnt - 1])*1.05 + @":" +
                          Convert.ToDouble(clb.Target.Target[cnt - 1])*1.05 + @":" + clb.Extrapolationtype + @":" +
                          clb.CyclicRange;
                }
                catch
                {
                    throw new Exception("В наборе характеристик для калибровки содержатся не валидные данные");
                }
            }

            return res;
        }


        public override string ToString()
        {
            return ToText();
        }

        public bool DataTypeSupported(Type type)
        {
            return true;
        }

        public List<CurveClb> Collection
        {
            get { return _Collection; }
            set
            {
                _Collection = value;
            }
        }

        public int StepCount
        {
            get { return _StepCount; }
            // Assumes every curve's Source holds exactly the old count of items.
            set
            {
                int oldStepCount = _StepCount;
                _StepCount = value;
                foreach (CurveClb clb in Collection)
                {
                    // When shrinking, oldStepCount - value items are removed starting at index
                    // value - 1; for 5 to 3, the items at indexes 2 and 3 go.
                    if (value < oldStepCount)
                        clb.Source.Source.RemoveRange(value - 1, oldStepCount - value);
                    else if (value > oldStepCount)
                        clb.Source.AddMore(value - oldStepCount);
                    // The target is told the new count even when the count has not changed.
                    clb.Target.StepCount = _StepCount;
                }
            }
        }

        /// <summary>
        /// Returns the live list, so edits through it change this collection.
        /// </summary>
        public IList GetList()
        {
            return _Collection;
        }

        public IItemsCollection Clone()
        {
            CurveClbCollection NewColl = new CurveClbCollection();
            // Copies the writable public properties, Collection and StepCount, by reflection.
            foreach (var p in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                if (p.CanWrite)
                    p.SetValue(NewColl, p.GetValue(this, null), null);

            // Replaces the shared list, so adding or removing curves in the copy leaves the
            // original alone.
            NewColl.Collection = new List<CurveClb>();
            foreach (var c in Collection)
            {
                object c1 = MemberwiseCloneObject(c);
                NewColl.Add(null, c1);
            }

            return NewColl;
        }

        public object NewItem()
        {
            return new CurveClb();
        }

        public string CollectionName
        {
            get { return CIMetka.GIMetka + "." + GetType().Name; }
        }

        #endregion

        public void SomePropertyChanged(PropertyValueChangedEventArgs e)
        {
        }

        /// <summary>
        /// Linear search that returns the first curve with a matching name, or null.
        /// </summary>
        public object GetItem(string name)
        {
            foreach (CurveClb item in Collection)
                if (item.Name == name)
                    return item;
            return null;
        }
    }
}
