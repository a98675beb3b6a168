/*
 * Holds the ordered list of assembly entries and exposes it through IItemsCollection. Length and
 * Weight are summed from the entries on every read. Description formats both totals with two
 * decimals under localized labels. DataTypeSupported names exactly two accepted entry types.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.CodeDom.Compiler;
using System.ComponentModel;
using Brideno.Standard;

namespace Brideno.Registration
{
    // Список компонентов сборки
    public class AsmEntriesCollection : List<AsmEntry>, IItemsCollection
    {
        public decimal Length => GetLength();
        public decimal Weight => GetWeight();
        /// <summary>
        /// Example: entries of 1.5 and 2.25 m give a total of 3.75 on the first line, and the
        /// weight total follows on a second line after the newline.
        /// </summary>
        public string Description => "" + StringExtentions.Loc("Длина: ", "Length: ", null) + Length.ToString("N2") + " м" + "\n" + StringExtentions.Loc("Вес: ", "Weight: ", null) + Weight.ToString("N2") + StringExtentions.Loc(" кг", " kg", null);

        /// <summary>
        /// An empty list gives 0; there is no caching, so edits to entries show up at once.
        /// </summary>
        private decimal GetLength()
        {
            decimal res = 0;

            foreach (var ent in this)
                res += ent.Length;

            return res;
        }

        private decimal GetWeight()
        {
            decimal res = 0;

            foreach (var ent in this)
                res += ent.Weight;

            return res;
        }


        public bool DataTypeSupported(Type type)
        {
            // Exact type comparison, so a subclass of either type is not accepted.
            if (type == typeof(PltAsmEntry))return true;
            if (type == typeof(AdapterAsmEntry)) return true;

            return false;
        }

        public IList GetList()
        {
            return this;
        }

        public IItemsCollection Clone()
        {
            return this;
        }

        public object NewItem()
        {
            // Returns the NewAsmEntry value of NewItemUICommand rather than an entry built here.
            return NewItemUICommand.NewAsmEntry;
        }

        public string CollectionName { get { return "Компоненты сборки"; } }

        public void SomePropertyChanged()
        {

        }

        public object GetItem(string name)
        {
            return null;
        }
    }
}
