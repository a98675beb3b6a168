/*
 * DescriptionAttribute carrying English and Russian text plus an optional Az text; the base
 * Description gets the Russian one, and GetLocalized picks one at run time from StringExtentions
 * flags.
 */
#nullable enable
using System;
using System.ComponentModel;

namespace Brideno
{
    public class GDescriptionAttribute : DescriptionAttribute
    {
        string az;
        string rus;
        string eng;

        public string Az { get => az; set => az = value; }
        public string Rus { get => rus; set => rus = value; }
        public string Eng { get => eng; set => eng = value; }

        public GDescriptionAttribute(string eng, string rus, string az = null) : base(rus)
        {
            this.rus = "";
            this.eng = "";
            Rus = rus;
            Eng = eng;
            Az = az;
        }


        public String GetLocalized(string propName)
        {
            // Az wins only when IsAzer is set and Az is not null; otherwise the Russian check
            // follows, then a non-empty Eng, then propName returned unchanged.
            if (StringExtentions.IsAzer && Az != null)
            {
                return Az;
            }
            if (StringExtentions.IsRussian)
            {
                return Rus;
            }
            else if(Eng.Length>0)
            {
                return Eng;
            }
            return propName;
        }
    }
}
