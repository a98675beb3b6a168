/*
 * Holds one depth entry as a decimal depth and a decimal difference, plus flags for whether it is
 * the first entry and whether it was entered manually. Each of these is a plain get/set pair with
 * no checks.
 */
namespace Brideno.Dialogs.Registration
{
    public class MMItem
    {
        private decimal depth;

        private decimal diff;

        private bool first;

        private bool isManual;

        public decimal Depth
        {
            get { return depth; }
            set { depth = value; }
        }
        public decimal Diff
        {
            get { return diff; }
            set { diff = value; }
        }
        /// <summary>
        /// Returns true on every call without reading any field. Missed and False below behave the
        /// same way.
        /// </summary>
        public bool Valid
        {
            get
            {
                return true;
            }
        }
        public bool First
        {
            get { return first; }
            set { first = value; }
        }
        public bool Missed
        {
            get
            {
                return true;
            }
        }
        public bool False
        {
            get
            {
                return true;
            }
        }
        public bool IsManual
        {
            get { return isManual; }
            set { isManual = value; }
        }
    }
}
