/*
 * Keeps a list of calibration curves and serves it through IItemsCollection: list access, lookup
 * by name, creation of uniquely named new curves and a plain-text export. New curves take the
 * current StepCount, so changing it affects only curves made afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Brideno.Registration
{
    [Serializable]
    public class CurveClbCollection : IItemsCollection
    {
        public string ToText()
        {
            StringBuilder sb;
            int i;

            sb = new StringBuilder();
            // The output is a header block, then for each curve a "Name = ..." line followed by
            // one line per calibration entry holding the source value and the physical value
            // separated by a space.
            sb.AppendLine("[CurveClbCollection]");
            sb.AppendLine("StepCount = " + this.StepCount);
            sb.AppendLine("[Curves]");
            sb.AppendLine("[Data]");
            foreach (CurveClb crv in this.Collection)
            {
                sb.AppendLine("Name = " + crv.Name + "");
                ClbEntry[] entries = crv.CalibrationInfo;
                for (i = 0; i < entries.Length; i++)
                {
                    ClbEntry info = entries[i];
                    // Any comma from Lang.NumberFormat becomes a dot, so a value formatted as 1,5
                    // is written as 1.5 whatever the decimal separator.
                    sb.AppendLine(info.SourseValue.ToString(Lang.NumberFormat).Replace(",", ".") + " " + info.PhisValue.ToString(Lang.NumberFormat).Replace(",", "."));
                }
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            return "CurveClbCollection: " + Collection.Count.ToString();
        }

        public bool DataTypeSupported(Type type)
        {
            // Only an exact type match counts; a type derived from CurveClb returns false.
            if (type == typeof(CurveClb))
            {
                return true;
            }
            return false;
        }

        private List<CurveClb> _Collection = new List<CurveClb>();
        public List<CurveClb> Collection
        {
            get
            {
                return this._Collection;
            }
            set
            {
                this._Collection = value;
            }
        }

        /// <summary>
        /// This is the step count handed to each curve that NewItem creates.
        /// </summary>
        private int _StepCount = 2;
        public int StepCount
        {
            get
            {
                return this._StepCount;
            }
            set
            {
                this._StepCount = value;
            }
        }

        public IList GetList()
        {
            return this.Collection;
        }
        public IItemsCollection Clone()
        {
            return this;
        }

        public object NewItem()
        {
            string s = "[NewItem]";
            int i = 1;
            // Tries "[NewItem]", then "[NewItem]1", "[NewItem]2" and so on; if the first two names
            // are taken, the new curve is named "[NewItem]2".
            while (GetItem(s) != null)
            {
                s = "[NewItem]" + i.ToString();
                i++;
            }
            return new CurveClb(s, this.StepCount);
        }

        public string CollectionName 
        {
            get { return "ТАРИРОВКА"; }
        }

        public void SomePropertyChanged()
        {
        }

        public object GetItem(string name)
        {
            // A linear, case-sensitive search that returns the first curve with that name, or null
            // when none matches.
            foreach (CurveClb f in this.Collection)
            {
                if (f.Name == name)
                {
                    return f;
                }
            }
            return null;
        }
    }
}
