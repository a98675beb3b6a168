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
        /// Returns this same list, not a copy.
        /// </summary>
        public IItemsCollection Clone()
        {
            return this;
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
