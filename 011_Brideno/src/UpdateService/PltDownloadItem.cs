/*
 * One row of a planshet download list, showing the planshet, device and driver texts. MatchSearch
 * filters rows by those texts.
 */
namespace Brideno.UpdateService {
    public class PltDownloadItem {
        /// <summary>
        /// A null or blank query matches every row. Otherwise the trimmed, lowercased query is a
        /// substring test against four fields, and the first hit returns true. Category is not
        /// searched.
        /// </summary>
        public bool MatchSearch(string s) {
            if (s == null || s.Trim().Length == 0)
                return true;
            s = s.Trim().ToLower();
            if (PlanshetName.ToLower().Contains(s))
                return true;
            if (V3Driver.ToLower().Contains(s))
                return true;
            if (GektorDriver.ToLower().Contains(s))
                return true;
            return DeviceName.ToLower().Contains(s);
        }
        public string Category { get; set; }
        public string PlanshetName { get; set; }
        public string DeviceName { get; set; }
        public string V3Driver { get; set; }
        public string GektorDriver { get; set; }
        public override string ToString() {
            return this.PlanshetName;
        }
    }
}
