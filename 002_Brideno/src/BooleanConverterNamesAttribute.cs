/*
 * Attribute holding the text shown for a true or false value, as a local pair and an English pair;
 * GetValue picks a pair by the bool, and StringExtentions.Loc returns one of that pair's two
 * strings.
 */
#nullable enable
using System;

namespace Brideno
{
    public class BooleanConverterNamesAttribute : Attribute
    {
        string yes = "Да";
        string no = "Нет";
        string engYes = "Yes";
        string engNo = "No";

        public string GetValue(bool val)
        {
            if (val == true) { return StringExtentions.Loc(EngYes, Yes); } else { return StringExtentions.Loc(EngNo, No); }
        }

        public string Yes { get => yes; set => yes = value; }
        public string No { get => no; set => no = value; }
        public string EngYes { get => engYes; set => engYes = value; }
        public string EngNo { get => engNo; set => engNo = value; }

        /// <summary>
        /// Sets only the local pair, so the English pair keeps "Yes" and "No".
        /// </summary>
        public BooleanConverterNamesAttribute(string yes, string no)
        {
            this.yes = yes; this.no = no;
        }

        public BooleanConverterNamesAttribute(string yes, string no, string engYes, string engNo)
        {
            this.yes = yes; this.no = no; this.engYes = engYes; this.engNo = engNo;
        }
    }
}
