using System;
using System.Collections.Generic;
using System.Collections;

namespace Brideno.Registration
{
    [Serializable]
    public class CurveClbFileCollection : List<CurveClbFile>, IItemsCollection
    {
        /// <summary>
        /// Always returns false, so no type is reported as supported.
        /// </summary>
        public bool DataTypeSupported(Type type)
        {
            return false;
        }

        public IList GetList()
        {
            return this;
        }

        /// <summary>
        /// Returns a new list holding the same items, so adding or removing items in the clone
        /// leaves the original intact.
        /// </summary>
        public IItemsCollection Clone()
        {
            CurveClbFileCollection copy = new CurveClbFileCollection();
            copy.AddRange(this);
            return copy;
        }

        public object NewItem()
        {
            return new CurveClbFile();
        }

        public string CollectionName
        {
            get { return "ФАЙЛЫ ТАРИРОВКИ"; }
        }

        public void SomePropertyChanged()
        {
        }

        /// <summary>
        /// Always returns null, so lookup by name never finds a file.
        /// </summary>
        public object GetItem(string name)
        {
            return null;
        }
    }
}
