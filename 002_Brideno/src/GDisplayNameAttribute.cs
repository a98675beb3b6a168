/*
 * DisplayNameAttribute with English and Russian names plus an optional Az name. GetLocalized
 * chooses one by StringExtentions flags and falls back to the property name split at capitals. The
 * DisplayName override returns Localized, which passes only Eng and Rus to StringExtentions.Loc,
 * so it never uses Az or the split name.
 */
#nullable enable
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Brideno
{
    public class GDisplayNameAttribute : DisplayNameAttribute
    {
        string eng = "";
        string rus = "";
        string az;


        public string Eng { get => eng; set => eng = value; }
        public string Rus { get => rus; set => rus = value; }
        public string Az { get => az; set => az = value; }

        /// <summary>
        /// Leaves eng empty, so a GetLocalized call that neither returns Az nor sees IsRussian
        /// returns the split property name.
        /// </summary>
        public GDisplayNameAttribute(string rus) : base(rus)
        {
            this.rus = rus;
        }

        public GDisplayNameAttribute(string eng, string rus, string az = null) : base(rus)
        {
            this.rus = rus;
            this.eng = eng;
            Az = az;
        }

        public string GetLocalized(string propName)
        {


            if (StringExtentions.IsAzer)
            {
                if (Az != null)
                {
                    return Az;
                }
            }

            if (StringExtentions.IsRussian)
            {
                return rus;
            }
            else
            {
                if (Eng.Length > 0)
                {
                    return eng;
                }
                else return CamelCase(propName);


            }
        }

        /// <summary>
        /// Puts a space before every capital except the first character: "MaxValue" gives "Max
        /// Value", "ABC" gives "A B C", and an empty string stays empty.
        /// </summary>
        string CamelCase(string a)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < a.Length; i++)
            {
                char c = a[i];
                if (i != 0 && char.IsUpper(c))
                {
                    sb.Append(" ");
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        public string Localized => StringExtentions.Loc(Eng, Rus);

        public override string DisplayName => Localized;
    }

}
