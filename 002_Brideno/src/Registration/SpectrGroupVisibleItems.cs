/*
 * Stores per-name visibility flags as a list of name/flag pairs. Lookups scan the list in order.
 * Names that were never stored count as visible.
 */
using System.Collections.Generic;

namespace Brideno.Registration
{
    public class SpectrGroupVisibleItem
    {
        string name;
        bool visible;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
    }

    public class SpectrGroupVisibleItems : List<SpectrGroupVisibleItem>
    {
        /// <summary>
        /// Updates the first entry with a matching name and stops. Otherwise it appends a new
        /// entry, so repeated calls with one name never add duplicates.
        /// </summary>
        public void SetValue(string name, bool val)
        {
            foreach (SpectrGroupVisibleItem item in this)
                if (item.Name == name)
                {
                    item.Visible = val;
                    return;
                }

            this.Add(new SpectrGroupVisibleItem() { Name = name, Visible = val });
        }

        public bool GetValue( string name)
        {
            foreach (SpectrGroupVisibleItem item in this)
                if (item.Name == name)
                    return item.Visible;
            // Falls back to visible, so calling GetValue on an empty list returns true.
            return true;
        }
    }
}
