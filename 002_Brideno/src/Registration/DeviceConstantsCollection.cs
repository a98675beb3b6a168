/*
 * Keeps device constants in a list that serves the generic item-collection interface, with
 * sorting, a type check, lookup by number and a new-item template. Sort swaps the contents for a
 * copy ordered by padded number.
 */
using Brideno.Standard;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#nullable enable
namespace Brideno.Registration
{
    [Serializable]
    public class DeviceConstantsCollection : List<DeviceConstants>, IItemsCollection
    {
        /// <summary>
        /// Numeric numbers are padded to three digits so text order follows number order: "7"
        /// becomes "007" and sorts before "12" ("012"). Other text is compared as it is.
        /// </summary>
        string GetNumForSort(string number)
        {
            int i;
            if (int.TryParse(number.Trim(), out i))
            {
                return i.ToString("D3");
            }
            return number;
        }
        public void Sort()
        {
            // ToArray builds the ordered copy before Clear, because OrderBy reads this list
            // lazily.
            DeviceConstants[]? cols = this.OrderBy(c => GetNumForSort(c.Number)).ToArray();
            if (cols != null)
            {
                Clear();
                AddRange(cols);
            }
        }
        public bool DataTypeSupported(Type type)
        {
            return type == typeof(DeviceConstants);
        }
        public IList GetList()
        {
            return this;
        }
        public IItemsCollection Clone()
        {
            return this;
        }
        public object? NewItem()
        {
            return NewItemUICommand.NewDeviceConstants;
        }
        public string CollectionName => "Константы устройств";
        public void SomePropertyChanged()
        {
        }
        /// <summary>
        /// Matches Number exactly, with no trimming, and returns the first match or null.
        /// </summary>
        public object? GetItem(string name)
        {
            foreach (DeviceConstants c in this)
            {
                if (name == c.Number)
                {
                    return c;
                }
            }
            return null;
        }
    }
}
