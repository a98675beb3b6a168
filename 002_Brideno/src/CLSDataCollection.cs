/*
 * A list of CLSDataFrame objects that also serves the IItemsCollection members: the type check,
 * the list itself, cloning through XML, and new items copied from the last frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections;
using System.ComponentModel;

namespace Brideno
{
    [TypeConverter(typeof(ItemsListArrayConvertor))]
    public class CLSDataCollection : List<CLSDataFrame>, IItemsCollection
    {
        public CLSDataCollection()
        {

        }
        #region IItemsCollection Members

        public bool DataTypeSupported(Type type)
        {
            return type == typeof(CLSDataFrame);
        }

        public System.Collections.IList GetList()
        {
            return this;
        }

        public IItemsCollection Clone()
        {
            return ObjectExtensions.CloneXml(this) as IItemsCollection;
        }

        public object NewItem()
        {
            MemoryStream ms = new MemoryStream();
            // With no frame to copy, no item is made.
            if (Count <= 0)
            {
                return null;
            }
            var f = this[Count - 1];
            f.Write(ms);
            ms.Position = 0;
            // The last frame is written to memory and read back, using its own Data elements cast
            // to CLSElementHeader as the layout.
            return  new CLSDataFrame(ms, f.Data.Select(e=>(CLSElementHeader)e).ToList());
        }
        #endregion
        public string CollectionName
        {
            get { return "Dataframes"; }
        }

        public void SomePropertyChanged()
        {
        }

        public object GetItem(string name)
        {
            return null;
        }
    }
}
