/*
 * Describes one planshet: its name, its category and the CurveInfo entries it holds. The curve
 * list is created empty at construction, and FullName is worked out from PlanshetName on each
 * read.
 */
#region Using directives

using System.Collections.Generic;

#endregion

namespace Brideno.GeoCloudClient
{
    public class PlanshetInfo
    {
        private List<CurveInfo> _curves;
        private string _category;
        private string _planshetName;

        public List<CurveInfo> Curves
        {
            get { return _curves; }
            set
            {
                _curves = value;
             
            }
        }

        public string Category
        {
            get { return _category; }
            set
            {
                _category = value;
              
            }
        }

        public string PlanshetName
        {
            get { return _planshetName; }
            set
            {
                _planshetName = value;
              
            }
        }

        /// <summary>
        /// Puts a dot before PlanshetName, so "Main" gives ".Main"; a null name gives just "."
        /// because string concatenation treats null as empty.
        /// </summary>
        public string FullName
        {
            get { return "." + PlanshetName; }
        }

        /// <summary>
        /// Starts with an empty curve list, so Curves is non-null until it is reassigned.
        /// </summary>
        public PlanshetInfo()
        {
            _curves = new List<CurveInfo>();
        }
    }
}
