/*
 * A serializable list of DeviceConstants with its own ordering and an IItemsCollection face for
 * editors. GetList exposes the list itself, NewItem supplies an empty device, and Clone builds a
 * new list over the same device objects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Registration
{
    [Serializable]
    public class DeviceConstantsCollection : List<DeviceConstants>, IItemsCollection
    {


        /// <summary>
        /// Replaces every "КЦ" in the number with a single other character, so those numbers sort
        /// by that character instead of the original letters. A null Number throws here.
        /// </summary>
        private string GetNumForSort(string num)
        {
            return num.Replace("КЦ", "굗");
        }

        /// <summary>
        /// сортирует коллекцию так, чтобы на первых местах были санкт-петербургские устройства
        /// </summary>
        public new void Sort()
        {
            // Sort is hidden with new rather than overridden, so this ordering applies only when
            // it is called through this type. A call through a List<DeviceConstants> reference
            // uses the default sort.
            base.Sort((x, y) => GetNumForSort(x.Number).CompareTo(GetNumForSort(y.Number)));          
            return;
        }

        #region IItemsCollection Members


        public bool DataTypeSupported(Type type)
        { return true; }

        public System.Collections.IList GetList()
        { return this; }

        public IItemsCollection Clone()
        {
            DeviceConstantsCollection ret = new DeviceConstantsCollection();
            // Only references are copied, so a change to a device in the clone also shows in the
            // original.
            foreach (DeviceConstants dc in this)
            {
                ret.Add(dc);
            }
            return ret;
        }

        public object NewItem()
        {
            return new DeviceConstants();
        }

        public string CollectionName
        {
            get { return null; }
        }

        public void SomePropertyChanged(PropertyValueChangedEventArgs e)
        {
        }

        public object GetItem(string name)
        {
            return null;
        }

        #endregion
    }
}
