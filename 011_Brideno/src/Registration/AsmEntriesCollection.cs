/*
 * Holds AsmEntry items as a list and exposes them through IItemsCollection. The collection reports
 * the largest entry length and the summed weight, and its description includes the item count. It
 * can make a deep copy, create a new entry from the item chosen in a selection dialog, and find an
 * entry by a serial number given as text.
 */
using System;
using System.Collections.Generic;
using Brideno.Dialogs.Registration;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

namespace Brideno.Registration
{
    public class AsmEntriesCollection : List<AsmEntry>, IItemsCollection
    {
        public decimal Length { get { return GetLength(); } }

        /// <summary>
        /// Length is the largest entry length, not a sum. For lengths 3 and 5 it returns 5, and an
        /// empty collection gives 0.
        /// </summary>
        decimal GetLength()
        {
            decimal d = 0;
            foreach (AsmEntry ae in this)
                d = Math.Max(d, ae.Length);
            return d;
        }

        public decimal Weight { get { return GetWeight(); } }

        /// <summary>
        /// Adds every entry's weight, so an empty collection gives 0.
        /// </summary>
        decimal GetWeight()
        {
            decimal d = 0;
            foreach (AsmEntry ae in this)
                d += ae.Weight;
            return d;
        }

        public string Description { get { return "Сборочные единицы: " + Count.ToString() + "шт"; } }


        public bool DataTypeSupported(Type type)
        {
            if (typeof(AsmEntry).IsAssignableFrom(type)) return true;

            return false;
        }

        public System.Collections.IList GetList()
        {
            return this;
        }

        /// <summary>
        /// Each entry is cloned individually, so the copy shares no AsmEntry instances with the
        /// original list.
        /// </summary>
        public IItemsCollection Clone()
        {
            AsmEntriesCollection col = new AsmEntriesCollection();
            foreach (AsmEntry ep in this)
                col.Add(ep.Clone() as AsmEntry);

            return col;
        }

        /// <summary>
        /// Returns null if the dialog is not confirmed with OK; otherwise it builds an entry from
        /// the selected item's Id with 1 as the second argument.
        /// </summary>
        public object NewItem()
        {
            ShowEnanbledOnlyDlg dlg = new ShowEnanbledOnlyDlg();
            if (dlg.ShowDialog() != DialogResult.OK) return null;
            AsmEntry ae = new AsmEntry(dlg.Nomenc.Id, 1);
            return ae;
        }

        public string CollectionName { get { return "Комплект поставки"; } }

        public void SomePropertyChanged(PropertyValueChangedEventArgs e) { }


        /// <summary>
        /// Text that is not an integer yields null. If several entries share the serial number, the
        /// first match is returned.
        /// </summary>
        public object GetItem(string name)
        {
            int sn = 0;
            if (int.TryParse(name, out sn) == false) return null;
            foreach (AsmEntry ae in this)
            {
                if (ae.Nomenc.SerialNum == sn) return ae;
            }

            return null;
        }
    }
}
