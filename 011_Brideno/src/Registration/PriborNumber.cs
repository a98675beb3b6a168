/*
 * Holds a device number either as a plain Default string or as a list of InnerNumber entries, each
 * tied to a source name and a timestamp. SetNumber parses incoming "number;date" text, where the
 * date has the form InnerNumber.ToString writes, and keeps only entries from the most recently
 * received timestamp. GetNumber and ToString read the entries back, and ToNumsString lists them as
 * name:number pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Brideno.Registration
{
    [TypeConverter(typeof(PriborNumberTypeConverter)), Editor(typeof(PriborNumberTypeEditor), typeof(UITypeEditor))]
    public class PriborNumber
    {
        private bool needExpand = false;

        private string defNum;

        public string Default
        {
            get { return defNum; }
            set { defNum = value; }
        }

        private DateTime? dt;

        public DateTime? Date
        {
            get { return dt; }
            set { dt = value; }
        }

        public PriborNumber()
        {
        }

        /// <summary>
        /// Combines a date such as "12/03/2021" or "12.03.2021" with a time such as "14:05:09" into
        /// one value; any parse failure returns null, so SetNumber treats the number as undated.
        /// </summary>
        private DateTime? makeDT(string ds, string ts)
        {
            try
            {
                DateTime date = DateTime.ParseExact(ds.Replace("/", "."), "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture);
                DateTime time = DateTime.ParseExact(ts.Replace("h", ":"), "H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                return new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);
            }
            catch { return null; }
        }

        /// <summary>
        /// Resolves index to a source name through the list given to SetPriborsList; with no list,
        /// or an index at or past its end, nothing is stored.
        /// </summary>
        public void SetNumber(int index, string num)
        {
            if (sourceList != null && sourceList.Length > index)
            {
                SetNumber(sourceList[index], num);
            }
        }

        /// <summary>
        /// The dictionary's keys become the source list in enumeration order, so a later
        /// SetNumber(int, string) call maps index i to the i-th key.
        /// </summary>
        public void SetNumber(Dictionary<string, string> numbers)
        {
            string[] sourceList = new string[numbers.Count];
            numbers.Keys.CopyTo(sourceList, 0);
            SetPriborsList(sourceList);
            foreach (var pair in numbers)
            {
                SetNumber(pair.Key, pair.Value);
            }
        }

        public void SetNumber(string source, string num)
        {
            // For "123;05.06.2020h7:08:09" pNum becomes "123", and splitting the second part at
            // 'h' yields the date and time; text without ';' stays undated with pNum as the whole
            // input.
            var nums = num.Split(';');
            DateTime? newDT = null;
            string pNum = num;
            if (nums.Length > 1)
            {
                pNum = nums[0];
                string[] nsd = nums[1].Split('h');
                if (nsd.Length > 1)
                {
                    newDT = makeDT(nsd[0], nsd[1]);
                }
            }
            // A timestamp that differs from dt discards every stored entry; an equal one removes
            // only this source's entry before it is re-added below, so each source appears once
            // per timestamp.
            if (newDT != null && Inners != null)
            {
                if (newDT != dt)
                {
                    Inners.Clear();
                }
                else
                {
                    Inners.RemoveAll(n => n.Name == source);
                }
            }

            // The stored date is kept when the number is undated, so a later dated number is
            // compared against the last known timestamp.
            if (newDT != null)
                dt = newDT;
            if (newDT != null)
            {
                if (Inners == null)
                    Inners = new List<InnerNumber>();
                Inners.Add(new InnerNumber { Name = source, Date = dt, Number = pNum });
            }
            else
            {
                // Undated numbers change Default only for these two sources and are dropped for
                // any other.
                switch (source)
                {
                    case "Переч->дУспд":
                        Default = pNum;
                        break;
                    case "Interface->Интерфейс":
                        Default = pNum;
                        break;
                }
            }
        }

        public string GetNumber(string source)
        {
            return GetNumber(source, false);
        }

        /// <summary>
        /// With an empty source the first entry is returned. With addDate the ";date" suffix from
        /// InnerNumber.ToString is appended, with the leading number removed from that
        /// string.
        /// </summary>
        public string GetNumber(string source, bool addDate)
        {
            if (Inners == null || Inners.Count == 0)
                return null;
            if (string.IsNullOrEmpty(source))
                return Inners[0].Number;
            foreach (var inner in Inners)
            {
                if (inner.Name == source)
                    return inner.Number + (addDate ? inner.ToString().Substring((inner.Number ?? "").Length) : "");
            }
            return null;
        }


        private string[] sourceList;

        public void SetPriborsList(string[] list)
        {
            sourceList = list;
        }


        public bool NeedExpand
        {
            get
            {
                return true;
            }
        }

        private List<InnerNumber> inners;

        public List<InnerNumber> Inners
        {
            get
            {
                return inners;
            }
            set { inners = value; }
        }

        #region [ predefined number ]



        public class InnerNumber
        {
            public InnerNumber() { }
            public InnerNumber(string name)
            {
                Name = name;
            }
            public DateTime? Date { get; set; }
            public string Number { get; set; }
            public string Name { get; set; }
            public override string ToString()
            {
                DateTime time = DateTime.Now;
                if (Date != null)
                {
                    time = (DateTime)Date;
                }
                // Falls back to the current time when Date is null; the 'h' between date and time
                // is what SetNumber splits on.
                return string.Format("{0};{1}", Number, time.ToString("dd.MM.yyyy'h'H:mm:ss"));
            }
        }

        #endregion

        public override string ToString()
        {
            // With no Default but some entries, shows the entry for the source named by
            // log.Cfg["master"], which is null if no entry has that name.
            return string.IsNullOrEmpty(defNum) && Inners != null ? this.GetNumber(log.Cfg["master"]) : defNum;
        }

        public string ToNumsString()
        {

            // Produces, for example, "A:123;B:456", skipping entries without a number; this
            // differs from the "number;date" text SetNumber parses.
            if (Inners != null)
            {
                List<string> nums = new List<string>();
                foreach (var pair in Inners)
                {
                    if (pair.Number != null)
                        nums.Add(string.Format("{0}:{1}", pair.Name, pair.Number));
                }
                return string.Join(";", nums.ToArray());
            }
            return Default;
        }
    }
}
