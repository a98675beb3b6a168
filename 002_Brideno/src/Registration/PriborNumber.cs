/*
 * Holds a registration number, either as one value or as a set of numbers keyed by source name,
 * each with an optional date. With fewer than two InnerNumber entries, Default and Date carry the
 * value. With two or more, each entry carries its own number and date, and Default is only a
 * fallback when reading. SetPriborsList shapes the entry list, SetNumber fills it, and GetNumber
 * and the string methods read it back, with SearchDate reading the per-source constants file on
 * every set and read by source.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Brideno.Registration
{
    public class PriborNumber
    {
        private string defaultNumber;
        private DateTime? date;
        private List<InnerNumber> inners;

        public string Default { get => defaultNumber; set => defaultNumber = value; }
        public DateTime? Date { get => date; set => date = value; }
        public bool NeedExpand { get => (Inners.Count > 1); }
        public List<InnerNumber> Inners { get => inners; set => inners = value; }

        public PriborNumber()
        {
            defaultNumber = Strings.Null;
            this.inners = new List<InnerNumber>();
        }

        /// <summary>
        /// Looks in the constants file named after the source for an entry whose number matches,
        /// ignoring case. Returns null when the file is missing or no entry matches; a null number
        /// throws.
        /// </summary>
        private DateTime? SearchDate(string source, string number)
        {
            string fPath = RegPaths.ConstPath + source + ".xml";
            if (File.Exists(fPath))
            {
                ConstantsCollection col = ConstantsCollection.FromFile(fPath);
                foreach (var con in col.Collection)
                {
                    if (con.Number.ToLower() == number.ToLower())
                    {
                        return con.Date;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Sets only the number of the entry at that position; an out-of-range index is ignored and
        /// the entry's date is left as it was.
        /// </summary>
        public void SetNumber(int index, string num)
        {
            if (index < 0) { return; }
            if (index >= this.Inners.Count) { return; }
            this.Inners[index].Number = num;
        }
        /// <summary>
        /// Treats each key as a source name and passes it with its value to SetNumber(string,
        /// string), one pair at a time.
        /// </summary>
        public void SetNumber(Dictionary<string, string> numbers)
        {
            foreach (var source in numbers.Keys)
            {
                this.SetNumber(source, numbers[source]);
            }
        }
        public void SetNumber(string source, string num)
        {
            // The date is looked up before the mode is chosen, so both branches store it, or null
            // when the constants file has no matching entry.
            var date = this.SearchDate(source, num);
            if (this.Inners.Count >= 2)
            {
                bool Match = false;
                foreach (var inner in this.Inners)
                {
                    // Names compare ignoring case and surrounding spaces; every matching entry is
                    // updated, so duplicate names all receive the number.
                    if (inner.Name.ToLower().Trim() == source.ToLower().Trim())
                    {
                        inner.Number = num;
                        inner.Date = date;
                        Match = true;
                    }
                }
                // An unknown source is appended rather than dropped, so setting "B" on entries "A"
                // and "C" leaves three entries.
                if (!Match)
                {
                    InnerNumber newInner = new InnerNumber(source);
                    newInner.Number = num;
                    newInner.Date = date;
                    Inners.Add(newInner);
                }
                return;
            }
            // With exactly one entry, its number is kept in step with Default, but its own date is
            // not set; the looked-up date goes to Date.
            if (Inners.Count == 1)
            {
                this.Inners[0].Number = num;
            }
            Default = num;
            this.Date = date;
        }
        public string GetNumber(string source)
        {
            return GetNumber(source, false);
        }
        /// <summary>
        /// In per-source mode this returns the number of the last entry whose name matches
        /// (ignoring case, not trimmed), or Default when none matches; otherwise it returns Default
        /// whatever the source, with its date looked up under that source.
        /// </summary>
        public string GetNumber(string source, bool addDate)
        {
            DateTime? date = null;
            string Number;
            if (this.Inners.Count >= 2)
            {
                Number = defaultNumber;
                foreach (InnerNumber inner in this.Inners)
                {
                    if (inner.Name.ToLower() == source.ToLower())
                    {
                        Number = inner.Number;
                        // A date found in the constants file overwrites the stored one; when none
                        // is found, the date stored earlier is kept and used.
                        date = SearchDate(source, Number);
                        if (date != null)
                        {
                            inner.Date = date;
                        }
                        date = inner.Date;
                    }
                }
            }
            else
            {
                Number = defaultNumber;
                date = SearchDate(source, Number);
                if (date != null)
                {
                    Date = date;
                }
                date = Date;
            }
            // With a date, the result gains a space, the short date and a trailing space, so "A12"
            // becomes "A12 " + date + " ".
            if (addDate)
            {
                if (date != null)
                {
                    Number = Number + " "
                        + date.Value.ToShortDateString()
                        + " ";
                }
            }
            return Number;
        }
        /// <summary>
        /// Makes the entry list match the given names, ignoring case: entries with empty names or
        /// names absent from the list are removed, then each non-empty name not yet present is
        /// added with a default number.
        /// </summary>
        public void SetPriborsList(string[] list)
        {
            for (int i = 0; i < this.Inners.Count; i++)
            {
                if (this.Inners[i].Name.Length == 0)
                {
                    this.Inners.RemoveAt(i);
                    // Stepping the index back after RemoveAt re-examines the entry that shifted
                    // into this position, which would otherwise be skipped.
                    i--;
                    continue;
                }
                bool Match = false;
                foreach (string item in list)
                {
                    if (this.Inners[i].Name.ToLower() == item.ToLower())
                    {
                        Match = true;
                    }
                }
                if (!Match)
                {
                    this.Inners.RemoveAt(i);
                    i--;
                }
            }
            foreach (string item in list)
            {
                if (item.Length > 0)
                {
                    string newName = item;
                    // This check keeps a name repeated in the list from being added twice;
                    // duplicate entries already present are left in place.
                    bool exist = Inners.Find(x => x.Name.ToLower() == newName.ToLower()) != null;
                    if (!exist)
                    {
                        Inners.Add(new InnerNumber(item));
                    }
                }
            }
        }
        public override string ToString()
        {
            // Each entry is written as its upper-cased name, Strings.SetDevider, its number and ";
            // ", including after the last; Result starts null, which string concatenation treats
            // as empty.
            if (Inners.Count >= 2)
            {
                string Result = null;
                foreach (InnerNumber inner in Inners)
                {
                    Result += inner.Name.ToUpper() + Strings.SetDevider + inner.Number + "; ";
                }
                return Result;
            }
            return Default;
        }
        /// <summary>
        /// In single mode this returns Date as a short date or ""; in per-source mode it joins the
        /// entries' dates with sep, an unset date adding an empty string.
        /// </summary>
        public string GetClbDateString(string sep = "\r\n")
        {
            DateTime? date;
            date = Date;
            if (Inners.Count < 2)
            {
                if ( date == null)
                    return "";
                else
                    return date.Value.ToShortDateString();
            }
            else
            {
                String Result = "";
                foreach (var inner in Inners)
                {
                    if (Result.Length > 0)
                    {
                        Result += sep;
                    }
                    Result += inner.Date == null ? "" : inner.Date.Value.ToShortDateString();
                }
                return Result;
            }
        }
        public string ToNumsString()
        {
            if (Inners.Count >= 2)
            {
                string Result = "";
                foreach (InnerNumber inner in Inners)
                {
                    if (Result.Length > 0)
                    {
                        Result += Strings.SetDevider;
                    }
                    Result += inner.Number;
                }
                return Result;
            }
            return Default;
        }
        /// <summary>
        /// One source's number and date; the number starts as Strings.Null, and an entry left with
        /// an empty name is removed by SetPriborsList.
        /// </summary>
        public class InnerNumber
        {
            private DateTime? date;
            private string number;
            private string name;

            public DateTime? Date { get => date; set => date = value; }
            public string Number { get => number; set => number = value; }
            public string Name { get => name; set => name = value; }
            public override string ToString()
            {
                return Name;
            }

            public InnerNumber()
            {
                this.number = Strings.Null;
                this.name = "";
            }
            public InnerNumber(string name)
            {
                this.number = Strings.Null;
                this.name = "";
                Name = name;
            }
        }
    }
}
