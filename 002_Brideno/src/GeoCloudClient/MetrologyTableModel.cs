/*
 * Wraps the list of MetrologyTableItem rows for one table; the list starts empty and can be
 * replaced whole through Items.
 */
#region Using directives

using System.Collections.Generic;

#endregion

namespace Brideno.GeoCloudClient
{
    public class MetrologyTableModel
    {
        private List<MetrologyTableItem> _items;

        public List<MetrologyTableItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
               
            }
        }

        /// <summary>
        /// Creating the list here lets callers add rows at once, without a null check, unless Items
        /// is later set to null.
        /// </summary>
        public MetrologyTableModel()
        {
            _items = new List<MetrologyTableItem>();
        }
    }
}
